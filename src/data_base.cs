using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace InterconnectMapper
{
    /// <summary>
    /// data_base class
    /// A common ancestor of all data files in this code base, such as uplinks, downlinks, etc.
    /// 
    /// </summary>
    public class data_base
    {
        /// <summary>
        /// Error tracking and handling
        /// </summary>

        private bool _isOK;
        public static Func<int, int[]> Callback_from_data_base;


        private Dictionary<string, bool> _validity;                     // key: parameter name, value: true is valid, false (or null) if invalid.
        private List<string> _errorlist;                                // collect errors and warnings as we find them parsing. Helps user get all his errors at once.


        public plant Plant
        {
            get
            {
                return MainWindow.Plant;
            }
        }

        public bool IsOK
        {
            get
            {
                return _isOK;
            }
            set
            {
                _isOK = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public data_base()
        {
            IsOK = true;
            // Validity is not created here, so callers must set it before passing it to the
            // AddError methods.
            Errorlist = new List<string>();
        }

        public string Statusflag
        {
            get
            {
                if (IsOK)
                    return "OK";
                else
                    return "problem";
            }
        }

        public virtual string Write()
        {
            string filetext = "";
            return filetext;
        }

        public virtual void CheckValidity()
        {
        }

        public Dictionary<string, bool> Validity
        {
            get { return _validity; }
            set { _validity = value; }
        }
        public List<string> Errorlist
        {
            get { return _errorlist; }
            set { _errorlist = value; }
        }

        /// <summary>
        /// One text per field that CheckValidity checked: "" for a valid field, else the errors it
        /// recorded for that field ("Invalid entry" when none names it).
        /// </summary>
        public Dictionary<string, string> InfoText
        {
            get
            {
                Dictionary<string, string> info = new Dictionary<string, string>();
                if (Validity == null) return info;
                foreach (KeyValuePair<string, bool> checkedField in Validity)
                {
                    string errors = string.Join(" ", Errorlist.Where(e => e.Contains("parameter " + checkedField.Key + ":")));
                    info[checkedField.Key] = checkedField.Value ? "" : (errors != "" ? errors : "Invalid entry");
                }
                return info;
            }
        }



        public void AddError_generic(List<string> errorlist, ref Dictionary<string, bool> validity, dataElement element, string name)
        {
            if (element.is_valid() == true)
            {
                // Same rule as the range check: a passing check never clears a failure recorded
                // earlier for this name.
                if (!validity.ContainsKey(name))
                    validity[name] = true;
            }
            else
            {
                errorlist.Add("ERROR in parameter " + name + ": Invalid entry");
                validity[name] = false;
            }
        }

        /// <summary>
        /// Check if the input validity dictionary has the value for the specific key and return it
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool IsValid(string key)
        {
            // Return true if validity dictionary is null or doesn't contain a key.
            bool _isValid = true;
            // A missing dictionary or a missing key counts as valid, so parameters never checked
            // read as OK.
            if (Validity != null && Validity.ContainsKey(key))
            {
                _isValid = Validity[key];
            }

            return _isValid;
        }

        public void AddError_OutOfRange(List<string> errorlist, ref Dictionary<string, bool> validity, dataElement element, string name, double minimum, double maximum)
        {
            bool aproblem = false;
            switch (element.type_shortcut)
            {
                case ("DC"):
                    double d = 0.0;
                    try
                    {
                        // Unparsable DC text leaves d at 0.0 and is judged in range when 0 lies
                        // between minimum and maximum.
                        d = double.Parse(element.value, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }
                    aproblem = d < minimum || d > maximum;
                    break;
                case ("INT"):
                // the sender's register offset and the receiver's address are integers too
                case ("%RW%"):
                case ("uint8"):
                    // INT values that do not parse read as 0, so they pass whenever 0 lies within
                    // the range.
                    aproblem = element.value_asInt < minimum || element.value_asInt > maximum;
                    break;
                case ("IPV4"):
                    // Each of the four octets is checked against the same bounds; fewer than four
                    // parts throws and is reported out of range.
                    string[] ips = element.value.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        int i;
                        i = int.Parse(ips[0]);
                        aproblem = aproblem || i < minimum || i > maximum;
                        i = int.Parse(ips[1]);
                        aproblem = aproblem || i < minimum || i > maximum;
                        i = int.Parse(ips[2]);
                        aproblem = aproblem || i < minimum || i > maximum;
                        i = int.Parse(ips[3]);
                        aproblem = aproblem || i < minimum || i > maximum;
                    }
                    catch (Exception)
                    {
                        aproblem = true;
                    }
                    break;
            }
            if (aproblem)
            {
                errorlist.Add("ERROR in parameter " + name + ": value " + element.value + " is out of range (" + minimum.ToString() + " .. " + maximum.ToString() + ")");
                validity[name] = false;
            }
            else
            {
                // An earlier false for the same name is never overwritten with true, so a
                // parameter stays invalid once any check fails.
                if (!validity.ContainsKey(name))
                    validity[name] = true;
            }
        }
    }
}
