/*
 * Builds one package entry for display: the constructor unpacks the zip through PackageExtractor,
 * then reads the unpacked texts, I/O ranges and DA lines, and fills the lists that the properties
 * expose. PackageExtractor keeps the unpacked paths in static state, so the constructor reads all
 * its files right after its own extraction call, before another package can be unpacked over them.
 * isValid becomes true only when unpacking and range reading both succeed; on failure some lists
 * stay null. Setting Handoff or Devicename notifies HandoffAndDevicename, and setting Marked
 * notifies Marked and its border brush; the other setters raise no change notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;


namespace InterconnectMapper
{
    public class  Package : INotifyPropertyChanged
    {
         /// <summary>
         /// Only the file name part of zipFilename is kept. Unpacking always overwrites the folder
         /// at MainWindow.PackageExtraction_path. A failed unpack leaves isValid false without
         /// throwing, but exceptions from reading the text files, the database or the DA lines are
         /// not caught here and propagate out of the constructor.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)] 
    public Package (string zipFilename,  int Handoff_, string Devicename_)
        {
            this.Devicename = "";
            this.Release = "";
            this.Handoff = Handoff_;
            this.Devicename = Devicename_;
            this.Packagefilename = System.IO.Path.GetFileName(zipFilename);
            {
                bool isOK = true;
                {
                    // An empty string means success; any other value is an error message, and the
                    // package then keeps isValid false and an empty Release.
                    string checkString = PackageExtractor.UnpackageAndGuts(zipFilename, MainWindow.PackageExtraction_path, true);
                    if (checkString == "") 
                    {
                        // Release comes from the ProjectRelease key, which can be empty because
                        // unpacking does not require it.
                        this.Release = PackageExtractor.Get_ProjectRelease();
                        this.theDatabase = new Database(System.IO.Path.Combine(PackageExtractor.Get_ConfigFiles_path(), "plant_database.sqlite"));
                        // Each non-blank line of ams.txt and lms.txt is replaced by its first
                        // database description, so both lists keep file order.
                        this.AMtexts = read_Texts(System.IO.Path.Combine(PackageExtractor.Get_Texts_path(), "ams.txt"), this.theDatabase);
                        this.LMtexts = read_Texts(System.IO.Path.Combine(PackageExtractor.Get_Texts_path(), "lms.txt"), this.theDatabase);
                        int ioHandoff;  List<int> lm_w, lm_cnt, am_w, am_cnt;
                        // Range reading fails when the config file has no line starting with
                        // "Package input file" or when reading or parsing throws.
                        isOK &= readIORanges(System.IO.Path.Combine(PackageExtractor.Get_ConfigFiles_path(), "Qualify_input.txt"), out ioHandoff, out lm_w, out lm_cnt, out am_w, out am_cnt);
                        if (isOK)
                        {
                            // Captures the run of digits at the very end of a text, which the
                            // filters below read as that text's output number.
                            Regex r_last_integer = new Regex(@"(\d+)$");
                            this.AMtexts_writeable = new List<string>();
                            // Starts and counts pair by position, am_w[p] with am_cnt[p], so
                            // am_cnt needs at least as many entries as am_w or the index throws.
                            // Example: start 123 with count 4 gives prefix "0012300", and a text
                            // with that prefix is kept when its trailing number is 1 to 4. A text
                            // matching several ranges is added once per range.
                            for (int p = 0;  p < am_w.Count;  p++)
                            {
                                int init = am_w[p];
                                int max_n = am_cnt[p];
                                string init_s = init.ToString("00000")+"00";
                                foreach (string s in this.AMtexts)
                                    if (s.StartsWith(init_s))
                                    {
                                        int n = int.Parse(r_last_integer.Match(s).Result("$1"));
                                        if ((0 < n) && (n <= max_n))
                                            this.AMtexts_writeable.Add(s);
                                    }
                            }
                            this.LMtexts_writeable = new List<string>();
                            // The same filter for LM texts, pairing lm_w[p] with lm_cnt[p].
                            for (int p = 0;  p < lm_w.Count;  p++)
                            {
                                int init = lm_w[p];
                                int max_n = lm_cnt[p];
                                string init_s = init.ToString("00000")+"00";
                                foreach (string s in this.LMtexts)
                                    if (s.StartsWith(init_s))
                                    {
                                        int n = int.Parse(r_last_integer.Match(s).Result("$1"));
                                        if ((0 < n) && (n <= max_n))
                                            this.LMtexts_writeable.Add(s);
                                    }
                            }
                            // Qualify_input.txt is read a second time, for its DA lines; each
                            // entry is shown as "<entry> / <first database description>".
                            List<string> qualifyada = read_QualifyDA(System.IO.Path.Combine(PackageExtractor.Get_ConfigFiles_path(), "Qualify_input.txt"));
                            this.Indices_M_W_withText = new List<string>();
                            foreach (string ada in qualifyada)
                                this.Indices_M_W_withText.Add(ada + " / " + theDatabase.findDescript(ada)[0]);
                            this.theAMEnum = new List<ManagerValuesInfo>();
                            // The key given to ManagerValuesInfo is the first five characters of
                            // each text, so a text shorter than five characters throws here.
                            foreach (string text in this.AMtexts)
                                this.theAMEnum.Add(new ManagerValuesInfo(text, text.Substring(0, 5)));
                            this.theLMEnum = new List<ManagerValuesInfo>();
                            foreach (string text in this.LMtexts)
                                this.theLMEnum.Add(new ManagerValuesInfo(text, text.Substring(0, 5)));
                            this.theAMEnum_writeable = new List<ManagerValuesInfo>();
                            foreach (string text in this.AMtexts_writeable)
                                this.theAMEnum_writeable.Add(new ManagerValuesInfo(text, text.Substring(0, 5)));
                            this.theLMEnum_writeable = new List<ManagerValuesInfo>();
                            foreach (string text in this.LMtexts_writeable)
                                this.theLMEnum_writeable.Add(new ManagerValuesInfo(text, text.Substring(0, 5)));
                            // Set only on this path; every failure above leaves it false.
                            this.isValid = true;
                        }
                    }
                }
            }
        }
            /// <summary>
            /// Trims each line, skips blank ones and keeps findDescript(line)[0] for the rest, so
            /// findDescript must return at least one entry per line. A missing file throws from
            /// File.OpenRead.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] 
        private List<string> read_Texts (string filename, Database database)
        {
            List<string> ret = new List<string>();
            using (System.IO.StreamReader file = new System.IO.StreamReader(System.IO.File.OpenRead(filename)))
                while (!file.EndOfStream)
                {
                    string line = file.ReadLine().Trim();
                    if (line != "")
                    {
                        string[] strs = database.findDescript(line);
                        ret.Add(strs[0]);
                    }
                }
            return ret;
        }
            /// <summary>
            /// Returns true when at least one line starting with "Package input file" was read;
            /// that line holds comma-separated items such as "AMS012-345", "AM outputs from 100 to
            /// 199" and "8 AMS outputs". Any exception, including a missing file or a number too
            /// large for int, makes it return false. The out values are always assigned, even on
            /// failure.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] 
        private bool readIORanges (string filename, out int handoff, out List<int> lm_w, out List<int> lm_cnt, out List<int> am_w, out List<int> am_cnt)
        {
            bool ret = false;
            handoff = 0;
            lm_w = new List<int>();
            lm_cnt = new List<int>();
            am_w = new List<int>();
            am_cnt = new List<int>();
            try
            {
                using (System.IO.StreamReader file = new System.IO.StreamReader(System.IO.File.OpenRead(filename)))
                    while (!file.EndOfStream)
                    {
                        string line = file.ReadLine().Trim();
                        if (line.StartsWith("Package input file"))
                        {
                            // Example: item "AMS012-345" joins both groups into "012345", so
                            // handoff becomes 12345.
                            Regex rHO = new Regex(@"^AMS(\d\d\d)-(\d\d\d)");
                            Regex rlm_w = new Regex(@"^LM outputs from (\d+) to \d+");
                            Regex rlm_cnt = new Regex(@"^[^0-9]*(\d+) LMS outputs.*$");
                            Regex ram_w = new Regex(@"^AM outputs from (\d+) to \d+");
                            Regex ram_cnt = new Regex(@"^[^0-9]*(\d+) AMS outputs.*$");
                            // Resetting here means a later matching line replaces, rather than
                            // extends, the ranges from an earlier one.
                            lm_w = new List<int>();
                            lm_cnt = new List<int>();
                            am_w = new List<int>();
                            am_cnt = new List<int>();
                            // Each item is tested against the patterns in this order and counted
                            // by the first that matches; items matching none are ignored. Starts
                            // and counts are appended in order of appearance, which is the order
                            // the constructor pairs them in.
                            foreach (string s in line.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries))
                            {
                                string item = s.Trim();
                                // Each branch parses the number its pattern captures: the digits of
                                // the AMS handoff number, the start value A of "from A to B", or the
                                // count N of "N LMS/AMS outputs".
                                if (rHO.IsMatch(item))
                                    handoff = int.Parse(rHO.Match(item).Result("$1$2"));
                                else if (rlm_w.IsMatch(item))
                                    lm_w.Add(int.Parse(rlm_w.Match(item).Result("$1")));
                                else if (rlm_cnt.IsMatch(item))
                                    lm_cnt.Add(int.Parse(rlm_cnt.Match(item).Result("$1")));
                                else if (ram_w.IsMatch(item))
                                    am_w.Add(int.Parse(ram_w.Match(item).Result("$1")));
                                else if (ram_cnt.IsMatch(item))
                                    am_cnt.Add(int.Parse(ram_cnt.Match(item).Result("$1")));
                            }
                            ret = true;
                        }
                    }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }
            /// <summary>
            /// Keeps lines starting with "DA" that also contain "transparency", "DA Bit" and "byte
            /// offset", and returns each with its leading "DA&lt;digits&gt;:" removed; the rest is
            /// not trimmed, so "DA7: x" yields " x". A qualifying line without a colon right after
            /// the digits is dropped.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] 
        private List<string> read_QualifyDA (string filename)
        {
            List<string> ret = new List<string>();
            using (System.IO.StreamReader file = new System.IO.StreamReader(System.IO.File.OpenRead(filename)))
                while (!file.EndOfStream)
                {
                    string s = file.ReadLine();
                    if (s.StartsWith("DA") && s.Contains("transparency") && s.Contains("DA Bit") && s.Contains("byte offset"))
                    {
                        Regex d = new Regex(@"^DA(\d+):");
                        if (d.IsMatch(s))
                            ret.Add(d.Replace(s, ""));
                    }
                }
            return ret;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns the plant shared through MainWindow, the same for every package.
        /// </summary>
        public plant Plant  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return MainWindow.Plant;
            }
        }

        public List<string> AMtexts  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.amTexts;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.amTexts = value;
}

        }

        public List<string> LMtexts  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.lmTexts;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.lmTexts = value;
}

        }

        public List<string> AMtexts_writeable  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.amTextsWriteable;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.amTextsWriteable = value;
}

        }

        public List<string> LMtexts_writeable  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.lmTextsWriteable;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.lmTextsWriteable = value;
}

        }

        public List<string> Indices_M_W_withText  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.indicesWithText;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.indicesWithText = value;
}

        }

        public Database theDatabase  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.database;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.database = value;
}

        }

        /// <summary>
        /// Each entry pairs a text with its first five characters; the _writeable lists hold only
        /// the texts that passed the range filter.
        /// </summary>
        public List<ManagerValuesInfo> theAMEnum;
        public List<ManagerValuesInfo> theLMEnum;
        public List<ManagerValuesInfo> theAMEnum_writeable;
        public List<ManagerValuesInfo> theLMEnum_writeable;
        public bool isValid  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.valid;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.valid = value;
}

        }

        public int Handoff  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.handoffNumber;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.handoffNumber = value;
            // Only the combined display string is notified; bindings to Handoff itself are not
            // told of the change.
            NotifyPropertyChanged("HandoffAndDevicename");   }
        }

        public string Devicename  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.devicename;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.devicename = value;
            NotifyPropertyChanged("HandoffAndDevicename");   }
        }

        public string Release  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.release;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.release = value;
}

        }

        /// <summary>
        /// Example: handoff 12345 and device name "Dev" give "12345 / Dev".
        /// </summary>
        public string HandoffAndDevicename  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.Handoff.ToString() + " / " + this.Devicename;
        }
        }

        public string Packagefilename  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.packagefilename;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.packagefilename = value;
}

        }

        public bool Marked  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            return this.marked;
        }
            [MethodImpl(MethodImplOptions.NoInlining)]
             set {
            this.marked = value;
            // Both names are raised because the border brush is derived from Marked.
            NotifyPropertyChanged("Marked"); 
            NotifyPropertyChanged("Marked_asBorderColor");   }
        }

        public SolidColorBrush Marked_asBorderColor  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
            // Unmarked packages get a light gray border, marked ones a black border.
            if (false == this.Marked)
            {
                return Brushes.LightGray;
            }
            else
            {
                return Brushes.Black;
            }
        }
        }

            [MethodImpl(MethodImplOptions.NoInlining)] 
        void NotifyPropertyChanged(string  info)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Backing fields for the properties above.
        /// </summary>
        List<string> amTexts;
        List<string> lmTexts;
        List<string> amTextsWriteable;
        List<string> lmTextsWriteable;
        List<string> indicesWithText;
        Database database;
        bool valid;
        int handoffNumber;
        string devicename;
        string release;
        string packagefilename;
        bool marked;
    }

}
