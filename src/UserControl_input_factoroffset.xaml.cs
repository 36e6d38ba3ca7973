/*
 * Edits a linear scaling written as "Y=aX+b", kept as four parts: factor, offset and a sign for
 * each. Value_string builds the text from the parts and parses text back with a regex, resetting
 * all four to "0.0" and "+" when the text does not match. Factor and Offset read back "0.0" while
 * their stored text fails the "factor_offset" check, and clicking a sign label flips it between
 * "+" and "-".
 */
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace InterconnectMapper
{
    public partial class UserControl_input_factoroffset : UserControl_input_base
    {
        string _value_factor = "0.0";
        string _value_offset = "0.0";
        string _value_factorsign = "+";
        string _value_offsetsign = "+";

        public UserControl_input_factoroffset() : base()
        {
            _value_factor = "0.0";
            InitializeComponent();
            theNumber.DataContext = this;
        }

        public override string Value_string
        {
            get
            {
                // A "+" factor sign is omitted, so factor 2, offset 3 gives "Y=2X+3", the form the
                // setter reads.
                string ret = "";
                ret += "Y=";
                if (Factor_sign == "-") ret += Factor_sign;
                ret += Factor;
                ret += "X";
                // The offset sign is always written, so factor 2 with offset sign "-" and offset 3
                // gives "Y=2X-3".
                ret += Offset_sign;
                ret += Offset;

                return ret;
            }
            set
            {
                Regex regex = new Regex("^Y=([+-]?)([0-9.]*)X([+-]?)([0-9.]*)");
                if (regex.IsMatch(value))
                {
                    // Each Replace swaps the matched part for one group, so "Y=-2X+3" gives "-",
                    // "2", "+" and "3"; an empty sign group is read as "+".
                    Factor_sign = ((regex.Replace(value, "$1") == "-") ? "-" : "+");
                    Factor = regex.Replace(value, "$2");
                    Offset_sign = ((regex.Replace(value, "$3") == "-") ? "-" : "+");
                    Offset = regex.Replace(value, "$4");
                }
                else
                {
                    Factor = "0.0";
                    Factor_sign = "+";
                    Offset = "0.0";
                    Offset_sign = "+";
                }
            }
        }

        public string Factor
        {
            get
            {
                // The stored text is kept even when invalid; only the read falls back.
                if (!dataElement.is_valid("factor_offset", _value_factor))
                {
                    return "0.0";
                }

                return _value_factor;
            }
            set
            {
                _value_factor = value;
                InvokePropertyChanged("Factor");
            }
        }

        public string Offset
        {
            get
            {
                if (!dataElement.is_valid("factor_offset", _value_offset))
                {
                    return "0.0";
                }

                return _value_offset;
            }
            set
            {
                _value_offset = value;
                InvokePropertyChanged("Offset");
            }
        }

        public string Factor_sign
        {
            get
            {
                // Returned as stored; the Value_string setter and the click handlers here store
                // only "+" or "-".
                return _value_factorsign;
            }
            set
            {
                _value_factorsign = value;
                InvokePropertyChanged("Factor_sign");
            }
        }

        private void Factor_sign_Click(object sender, MouseButtonEventArgs e)
        {
            // Any sign other than "+" becomes "+", so a click always leaves "+" or "-".
            Factor_sign = (Factor_sign == "+") ? "-" : "+";
        }

        public string Offset_sign
        {
            get
            {
                return _value_offsetsign;
            }
            set
            {
                _value_offsetsign = value;
                InvokePropertyChanged("Offset_sign");
            }
        }

        private void Offset_sign_Click(object sender, MouseButtonEventArgs e)
        {
            Offset_sign = (Offset_sign == "+") ? "-" : "+";
        }
    }
}
