using System.Windows.Controls;
using System.Windows.Input;

namespace InterconnectMapper
{
    public partial class UserControl_input_endianness : UserControl_input_base
    {
        string _value = "Little Endian";
        bool _currentOption = false;

        public UserControl_input_endianness() : base()
        {
            InitializeComponent();
            theNumber.DataContext = this;
        }

        public override string Value_string
        {
            get
            {
                if (!dataElement.is_valid("endianness_data", _value))
                {
                    return "Little Endian";
                }

                return _value;
            }
            set
            {
                // Any value failing the "endianness_data" check is stored and shown as "Little
                // Endian". The toggle follows the stored value, so the next click switches it.
                _value = (dataElement.is_valid("endianness_data", value)) ? value : "Little Endian";
                _currentOption = _value == "Big Endian";
                theNumber.Content = _value;
            }
        }

        private void theNumber_Click(object sender, MouseButtonEventArgs e)
        {
            _currentOption = !_currentOption;

            Value_string = (_currentOption) ? "Big Endian" : "Little Endian";
        }
    }
}
