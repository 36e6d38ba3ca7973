/*
 * Holds an optional error value as text, exposed as Replacement with theNumber's DataContext set
 * to this control, and passed through by Value_string. Text is stored as given but reads back
 * empty while it fails the "errorvalue" check, and the button clears it.
 */
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace InterconnectMapper
{
    public partial class UserControl_input_errorvalue : UserControl_input_base
    {
        string _value = "";

        public UserControl_input_errorvalue() : base()
        {
            _value = "";
            InitializeComponent();
            theNumber.DataContext = this;
        }

        public override string Value_string
        {
            get
            {
                if(Replacement == "")
                {
                    return "";
                }
                return Replacement;
            }
            set
            {
                // Empty input clears the text the same way the button does.
                if (value == "")
                {
                    Replacement = "";
                    return;
                }
                // Stored unchanged; Replacement's check decides whether it reads back.
                Replacement = value;
            }
        }

        public string Replacement
        {
            get
            {
                // Invalid text stays in _value, so it reads as "" yet is kept until overwritten.
                if (!dataElement.is_valid("errorvalue", _value))
                {
                    return "";
                }

                return _value;
            }
            set
            {
                _value = value;
                InvokePropertyChanged("Replacement");
            }
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Replacement = "";
        }
    }
}
