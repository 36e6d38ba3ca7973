/*
 * Shows a "TRUE"/"FALSE" boolean input as a label that flips on each click. The click inverts
 * _currentOption and writes the matching text through Value_string, whose setter checks it with
 * "bool_data", stores it in _value, resyncs the toggle and shows it in theNumber.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace InterconnectMapper
{
    /// <summary>
    /// Interaction logic for UserControl_input_bool.xaml
    /// </summary>
    public partial class UserControl_input_bool : UserControl_input_base
    {
        string _value = "FALSE";
        bool _currentOption = false;

        public UserControl_input_bool() : base()
        {
            InitializeComponent();
            theNumber.DataContext = this;
        }

        public override string Value_string
        {
            get
            {
                if(!dataElement.is_valid("bool_data", _value))
                {
                    return "FALSE";
                }

                return _value;
            }
            set
            {
                // Any value failing the "bool_data" check is stored and shown as "FALSE".
                _value = (dataElement.is_valid("bool_data", value)) ? value : "FALSE";
                // The label shows the stored value, and the toggle follows it, so the next click
                // switches it.
                _currentOption = _value == "TRUE";
                theNumber.Content = _value;
            }
        }

        private void theNumber_Click(object sender, MouseButtonEventArgs e)
        {
            _currentOption = !_currentOption;

            // The setter recomputes _currentOption from the stored text, so a rejected value still
            // leaves the toggle matching the label.
            Value_string = (_currentOption) ? "TRUE" : "FALSE";
        }
    }
}
