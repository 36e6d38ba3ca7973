/*
 * Shows a data type choice as a label that steps through "U8", "S8", "U16", "S16" and "U32" on
 * each click. Values are checked with "datatype_data" on both set and get, with "U8" as the
 * fallback, and each click writes the next name through Value_string.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace InterconnectMapper
{
    public partial class UserControl_input_datatype : UserControl_input_base
    {
        string _value = "U8";
        int currentOption = 0;

        public UserControl_input_datatype() : base()
        {
            InitializeComponent();
            theNumber.DataContext = this;
        }

        public override string Value_string
        {
            get
            {
                if (!dataElement.is_valid("datatype_data", _value))
                {
                    return "U8";
                }

                return _value;
            }
            set
            {
                // Any value failing the "datatype_data" check is stored and shown as "U8".
                _value = (dataElement.is_valid("datatype_data", value)) ? value : "U8";
                // The label shows the stored value.
                theNumber.Content = _value;
            }
        }

        private void theNumber_Click(object sender, MouseButtonEventArgs e)
        {
            // The cycle goes on from the value set last, also from outside, e.g. "U32" goes to "U8".
            currentOption = System.Array.IndexOf(new string[] { "U8", "S8", "U16", "S16", "U32" }, Value_string);
            // For example "S16" is index 3 and becomes "U32"; a value outside the list gives -1,
            // which no case matches, so the click leaves it unchanged.
            switch (currentOption)
            {
                case 0:
                    Value_string = "S8";
                    break;
                case 1:
                    Value_string = "U16";
                    break;
                case 2:
                    Value_string = "S16";
                    break;
                case 3:
                    Value_string = "U32";
                    break;
                case 4:
                    Value_string = "U8";
                    break;
            }

            currentOption++;
            if(currentOption > 4)
            {
                currentOption = 0;
            }
        }
    }
}
