/*
 * Loads records from a text file line by line, recognising each kind of line by its prefix and
 * cutting fixed numbers of characters from both ends to get the value. The values read last are
 * remembered across lines. A record line then stores its text together with those values, keyed by
 * the current origin, but only when the origin parses as an integer. The resulting dictionary
 * supports exact lookup by key and case-insensitive prefix search on the description.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MtTn43WiHZFsYMD38Ij;
using System.Runtime.CompilerServices;

namespace InterconnectMapper
{
    /// <summary>
    /// Pairs a dictionary key with its stored four-element array, as returned by the prefix search.
    /// </summary>
    public class IndexAndText
    {
        public string index;
        public string[] text;
    }
    public class Database
    {
        /// <summary>
        /// Maps each origin key to [text, descript_1, link, index].
        /// </summary>
        Dictionary<string, string[]> dict;
        [MethodImpl(MethodImplOptions.NoInlining)]

        public Database(string filename)
        {
            dict = new Dictionary<string, string[]>();
            // These values carry over between lines, so a record uses the most recent earlier
            // value of each field. A field that a record never set keeps the previous record's
            // value, or "".
            string origin = "";
            string index = "";
            string link = "";
            string descript_1 = "";

            using (var reader = new StreamReader(File.OpenRead(filename)))
            while (!reader.EndOfStream)
            {
                // Trimming lets the prefixes match even when a line is indented.
                string line = reader.ReadLine().Trim();
                if(line.StartsWith(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(48)))
                {
                    // Drops 7 leading and 8 trailing characters. For example, a 20-character line
                    // leaves 13 characters after Substring, and Remove then keeps 5. A line too
                    // short for both cuts throws ArgumentOutOfRangeException and stops the load.
                    origin = line.Substring(7);
                    int l = origin.Length;
                    origin = origin.Remove(l-8);
                }
                if (line.StartsWith(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(66)))
                {
                    string  descript_0 = line.Substring(6);
                    int l = descript_0.Length;
                    descript_0.Remove(l - 7);
                }
                if (line.StartsWith(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(82)))
                {
                    // The same cut with 9 leading and 10 trailing characters.
                    index = line.Substring(9);
                    int l = index.Length;
                    index = index.Remove(l - 10);
                }
                if (line.StartsWith(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(104)))
                {
                    // The same cut with 11 leading and 12 trailing characters.
                    link = line.Substring(11);
                    int l = link.Length;
                    link = link.Remove(l - 12);
                }
                if (line.StartsWith(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(130)))
                {
                    // The same cut with 13 leading and 14 trailing characters.
                    descript_1 = line.Substring(13);
                    int l = descript_1.Length;
                    descript_1 = descript_1.Remove(l - 14);
                }
                if (line.StartsWith(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(160)))
                {
                    // Record text is cut like descript_1 and then has three replacements applied
                    // in order. Each replacement sees the output of the one before it.
                    string s = line.Substring(13);
                    int l = s.Length;
                    s = s.Remove(l - 14);
                    s = s.Replace(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(190), mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(202)); 
                    s = s.Replace(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(208), mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(220));
                    s = s.Replace(mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(226), mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(240));
                    int n;
                    // Only origins that parse as an int become keys. Non-numeric or out-of-range
                    // origins drop the record silently.
                    bool isNumerical = int.TryParse(origin, out n);
                    if (isNumerical == true) 
                    {
                        // Dictionary.Add throws ArgumentException for an origin that is already
                        // stored, which ends the constructor.
                        dict.Add(origin, new string[] { s, descript_1, link, index });
                    }
                }
            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] findDescript(string index)
        {
            string[] el_arr = new string[] { "", "", "" , ""};
            // Every stored array has four elements, so callers can index slots 0 to 3 whether the
            // key is found or not.
            if (dict.TryGetValue(index, out el_arr) == true)
            {
                return el_arr;
            }
            // On a miss, the first two slots hold the same placeholder text and the link and index
            // slots are empty.
            return new string[]{ mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(246), mnlhSIWIQef5LS8ntxt.LDFOKeNyAv(246), "", ""};
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public List<IndexAndText> find_per_Descript_start(string stringstart)
        {
            List<IndexAndText> listAll = new List<IndexAndText>();
            string stringstart_lower = stringstart.ToLower();
            // A prefix shorter than two characters returns an empty list without searching.
            if(stringstart.Length>1)
            {
                foreach (KeyValuePair<string, string[]> entry in dict)
                {
                    // Matches against descript_1 (slot 1), with both sides lowercased under the
                    // current culture.
                    bool test = entry.Value[1].ToLower().StartsWith(stringstart_lower);
                    if (test == true)
                    {
                        // text is the stored array itself, not a copy, so a caller that changes it
                        // changes the dictionary entry. Results come in dictionary enumeration
                        // order.
                        IndexAndText ind = new IndexAndText { index = entry.Key, text = entry.Value };
                        listAll.Add(ind);
                        
                    }
                }
            }
            return listAll;
        }


    }

}
