using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace InterconnectMapper
{
    public class dataElement
    {
        /// <summary>
        /// dataElement class
        /// An element of data such as a number, vector, file (name), directory, etc. 
        /// </summary>

        private static Regex rx_dir = new Regex(@"^.*[\/|\\]$");                         // any directory = ends in "/" or "\"
        private static Regex rx_file_path = new Regex(@"^.+[\/|\\].*\..+$");             // any file name, including directory and path
        private static Regex rx_file_name = new Regex(@"^.+\..+$");                      // a file name with an extension: "something.ext"
        private static Regex rx_data_type = new Regex(@"^TYPE=[A-Z]{2,10}$");            // e.g., "FLOAT", "MODEL",
        private static Regex rx_loose_integer = new Regex(@"^-?\d+$");                   // integer only
        /// <summary>
        /// The digit before the point is optional and one after it is required: ".5" passes, "5."
        /// fails, and so does an empty string.
        /// </summary>
        private static Regex rx_loose_unsigned_decimal = new Regex(@"^[0-9]*\.?[0-9]+$");// unsigned decimal value, like "3.14". Also allows unsigned integer
        private static Regex rx_loose_decimal = new Regex(@"^-?[0-9]*\.?[0-9]+$");       // decimal value, like "-3.14". Also allows integer
        private static Regex rx_ipv4 = new Regex(@"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$");  // IPv4 address like "203.0.113.10"

        private static Regex rx_h_type = new Regex(@"^(.*)(=>)(.*)$");                   // valid "H" type: "MASK=>TARGET"
        private static Regex rx_unsigned_integer = new Regex(@"^\d+$");
        private static Regex rx_number = new Regex(@"^[+-]?[0-9]*\.?[0-9]+([eE][+-]?[0-9]+)?$");
        private static Regex rx_timeout = new Regex(@"^\[LM\]\S+$");
        private static Regex rx_gamma2 = new Regex(@"^__[^_\s]{5}$");
        private static Regex rx_hexu16 = new Regex(@"^0x[0-9A-Fa-f]{1,4}$");
        private static Regex rx_index_writeable = new Regex(@"^\[W\]\S+$");
        private static Regex rx_errorvalue = new Regex(@"^(0x)?((0[0-9A-Fa-f])|([1-3][0-9A-Fa-f])){1,3}$");

        private string _value;                                                          // with setter and getter below, this is the value, like "host.example" or "99.2"
        private string _type_shortcut;
        public static string allDataElementTypes = "INT,DC,NDC,FILE_NAME,FILE_PATH,FILE,EXP,DIR,TYPE,NINT,BOOL,YN,NULL,ONOFF,IPV4,NET_ADDR,H";
        // The category keys of UserControl_Typeselect: each names the input category and, where
        // one exists, the type shortcut its input control checks values with. They are pairwise
        // distinct and none contains another, since the selector tests them with Contains.
        public static string allIndexDatatypes = "hexu16";
        public static string allIndexDatatypesWriteable = "index";
        public static string allDataElementTypesFloat = "float";
        public static string allDataElementTypesAM = "gamma2";
        public static string allDataElementTypesLM = "timeout";
        public static string allDataElementTypesBitfield = "bitfield";
        public static string allDataElementTypesBool = "bool_data";
        public static string allDataElementTypeDisabled = "disabled";
        public static string Grouplength = "grouplength";
        public static string Datatype = "datatype_data";
        public static string Endianness = "endianness_data";
        public static string FactorOffset = "factor_offset";
        public static string String = "string";
        public static string IPaddress = "ipaddress";
        public static string FunctionCodeRead = "function_code_read";
        public static string FunctionCodeWrite = "function_code_write";
        public static string Errorvalue = "errorvalue";
        public static string Hilobytesread = "hilobytes";

        public string value { get { return _value; } set { _value = value; } }  // value getter and setter. Value is 99 in: FLOAT=99.
        public int value_asInt {
            get {
                int i = 0;
                try
                {
                    // Any text that fails to parse, including null, reads as 0, so 0 cannot tell a
                    // real zero from bad input.
                    i = int.Parse(value);
                }
                catch (Exception)
                {
                }
                return i;
            }
        }                    // integer value of above

        public string type_shortcut { get { return _type_shortcut; } set { _type_shortcut = value; } }                     // string getter and setter for type_shortcut

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_value"></param>
        /// <param name="_type_shortcut"></param>
        public dataElement(string _value, string _type_shortcut)
        {
            value = _value;
            type_shortcut = _type_shortcut;
        }
        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="from"></param>
        public dataElement(dataElement from)
        {
            value = from.value;
            type_shortcut = from.type_shortcut;
        }

        public static bool is_valid(string _shortcut, string txt)
        {
            switch (_shortcut)
            {
                case ("INT"):
                    try
                    {
                        int.Parse(txt);
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                case ("DC"):
                    return rx_loose_unsigned_decimal.IsMatch(txt);
                case ("NDC"):
                    return rx_loose_decimal.IsMatch(txt);
                case ("FILE_NAME"):
                    // FILE_NAME uses the path pattern, so it needs a directory separator and an
                    // extension, while FILE needs only "name.ext".
                    return rx_file_path.IsMatch(txt);
                case ("FILE_PATH"):
                    return rx_file_path.IsMatch(txt);
                case ("FILE"):
                    return rx_file_name.IsMatch(txt);
                case ("EXP"):
                    // An empty value counts as a valid EXP; anything else must parse as a double
                    // in invariant culture, so "1e-3" passes and "1,5" fails.
                    if (txt == "")
                        return true;
                    try
                    {
                        double.Parse(txt, CultureInfo.InvariantCulture);
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                case ("DIR"):
                    return rx_dir.IsMatch(txt);
                case ("TYPE"):
                    return rx_data_type.IsMatch(txt);
                case ("NINT"):
                    return rx_loose_integer.IsMatch(txt);
                case ("BOOL"):
                    // Only these exact upper-case spellings are accepted; "true" or "yes" fail.
                    return (txt == "1" || txt == "0" || txt == "TRUE" || txt == "FALSE" || txt == "NA");
                case ("YN"):
                    return (txt == "Y" || txt == "N");
                case ("NULL"):
                    return (txt == "NULL");
                case ("ONOFF"):
                    return (txt == "ON" || txt == "OFF");
                case ("IPV4"):
                    return rx_ipv4.IsMatch(txt);
                case ("NET_ADDR"):
                    // Any non-null text counts as a network address, including an empty string.
                    return txt != null;
                case ("H"):
                    List<string> _m, _t;
                    return type_H_extract(txt, out _m, out _t);
                // The shortcuts below are the ones this program writes and checks.
                case ("%RW%"):
                    // sender address: an integer, read as a register offset by Value_show and Docmaker
                    return rx_unsigned_integer.IsMatch(txt ?? "");
                case ("float"):
                    // a number as the float input writes it, signed or not, or data_RECEIVER's
                    // factor/offset pair "1.000000/0.000000"
                    return txt != null && txt.Split('/').Length <= 2 && txt.Split('/').All(part => rx_number.IsMatch(part));
                case ("string"):
                    // free text the receiver line can carry: no quote (the comment's start) and no
                    // brackets (the error value's)
                    return txt != null && txt.IndexOfAny(new char[] { '"', '[', ']' }) < 0;
                case ("timeout"):
                    // "[LM]" and the LM key, as UserControl_input_LM stores a timeout flag
                    return rx_timeout.IsMatch(txt ?? "");
                case ("new_misc"):
                    // the flag UserControl_input_LM stores for no timeout
                    return txt == "0: ****";
                case ("gamma2"):
                    // "__" and the five-character AM key, the form UserControl_input_AM reads back
                    return rx_gamma2.IsMatch(txt ?? "");
                case ("hexu16"):
                    // "0x" and up to four hex digits, the 16-bit index of UserControl_input_index
                    return rx_hexu16.IsMatch(txt ?? "");
                case ("index"):
                    // "[W]" and the index word, as UserControl_input_indexWriteable writes it
                    return rx_index_writeable.IsMatch(txt ?? "");
                case ("timer_10_to_value"):
                    // a count of timer steps: a non-negative integer
                    return rx_unsigned_integer.IsMatch(txt ?? "");
                case ("bool_data"):
                    // the two values UserControl_input_bool switches between
                    return (txt == "TRUE" || txt == "FALSE");
                case ("datatype_data"):
                    // the cycle of UserControl_input_datatype
                    return (txt == "U8" || txt == "S8" || txt == "U16" || txt == "S16" || txt == "U32");
                case ("endianness_data"):
                    // the two values UserControl_input_endianness switches between
                    return (txt == "Little Endian" || txt == "Big Endian");
                case ("errorvalue"):
                    // one to three bytes 00..3F, optionally after "0x", the pattern of
                    // UserControl_input_errorvalue
                    return rx_errorvalue.IsMatch(txt ?? "");
                case ("factor_offset"):
                    // the factor or the offset without its sign, as UserControl_input_factoroffset
                    // takes it
                    return rx_loose_unsigned_decimal.IsMatch(txt ?? "");
                case ("%R%"):
                case ("%R8%"):
                case ("%R16%"):
                case ("%R32%"):
                case ("%R64%"):
                case ("uint8"):
                case ("UWORD"):
                case ("WORD"):
                case ("input"):
                case ("signal"):
                case ("output"):
                case ("channel_fallback"):
                    // a field of a map line: one non-empty word without the space the line is
                    // split on
                    return !string.IsNullOrEmpty(txt) && !txt.Contains(" ");
                // An unknown or null shortcut never validates.
                default:
                    return false;
            }
        }
        public bool is_valid()
        {
            return is_valid(type_shortcut, value);
        }

        public static bool type_H_extract(string txt, out List<string> masks, out List<string> targets)
        {
            masks = new List<string>();
            targets = new List<string>();
            // Empty entries are dropped, so an empty string or a string of only "&" yields no
            // pairs and counts as valid with both lists empty.
            string[] pairs = txt.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string pair in pairs)
            {
                if (!rx_h_type.IsMatch(pair))
                    return false;
                else
                {
                    // The pattern is greedy, so with more than one "=>" the mask takes everything
                    // up to the last one: "a=>b=>c/" gives mask "a=>b" and target "c/".
                    string m = rx_h_type.Replace(pair, "$1");
                    masks.Add(m);
                    string t = rx_h_type.Replace(pair, "$3");
                    // A target must be a file path with a directory and extension, or a directory
                    // ending in a slash; the failing target is still added so callers can report
                    // it.
                    if (!rx_file_path.IsMatch(t) && !rx_dir.IsMatch(t))
                    {
                        targets.Add(t);
                        return false;
                    }
                    else
                    {
                        targets.Add(t);
                    }
                }
            }
            return true;
        }
    }
}
