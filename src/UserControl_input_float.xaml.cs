/*
 * Edits a floating-point number as two bound parts: an unsigned digit text and a separate sign.
 * Value_string joins the two parts when read and splits them when written. A mouse click flips the
 * sign. Each setter raises a property notification, so the bound elements follow every change.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace InterconnectMapper
{
    /// <summary>
    /// Interaction logic for UserControl_input_float.xaml
    /// </summary>
    public partial class UserControl_input_float : UserControl_input_base
    {
        /// <summary>
        /// Raw digit text, kept even when it fails the float check; Inputfield then reads it as
        /// "0.0" instead.
        /// </summary>
        string _inputfield = "0.0";
        /// <summary>
        /// Holds "+" or "-"; a "+" is dropped again when Value_string is read.
        /// </summary>
        string _inputfield_sign = "+";

        public UserControl_input_float()
        {
            InitializeComponent();
            // Bindings inside the number element resolve Inputfield and Inputfield_sign against
            // this control.
            theNumber.DataContext = this;
        }

        public override string Value_string
        {
            get
            {
                string s = "";
                // Example: sign "-" and field "1.5" give "-1.5", while sign "+" gives just "1.5".
                if (Inputfield_sign == "-") s += Inputfield_sign;
                s += Inputfield;
                return s;
            }
            set
            {
                // A value without a sign character, such as "1.5", is positive; text that is no
                // number then reads as 0.0.
                Regex r = new Regex(@"[-+]");
                if (r.IsMatch(value))
                    {
                        // Example: "-2.5" sets the sign to "-" and the field to "2.5"; the first
                        // sign character decides the sign, and every sign character is removed
                        // from the digits.
                        Inputfield_sign = r.Match(value).Value == "-" ? "-" : "+";
                        Inputfield = r.Replace(value, "");
                    }
                else
                    {
                        Inputfield = value;
                        Inputfield_sign = "+";
                    }
            }
        }


        public string Inputfield
        {
            get {
                if (dataElement.is_valid("float", _inputfield) == false)
                    return "0.0";
                return _inputfield; 
            }
            set { _inputfield = value; InvokePropertyChanged("Inputfield"); }
        }

        public string Inputfield_sign
        {
            get { return _inputfield_sign; }
            set { _inputfield_sign = value; InvokePropertyChanged("Inputfield_sign"); }
        }

        private void theSwitch_Click(object sender, MouseButtonEventArgs e)
        {
                Inputfield_sign = Inputfield_sign == "+" ? "-" : "+";
        }
    }
}
