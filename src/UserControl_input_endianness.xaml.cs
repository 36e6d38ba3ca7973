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
                // Any value failing the "endianness_data" check is stored as "Little Endian",
                // though the label still shows the input.
                _value = (dataElement.is_valid("endianness_data", value)) ? value : "Little Endian";
                theNumber.Content = value;
            }
        }

        private void theNumber_Click(object sender, MouseButtonEventArgs e)
        {
            // The toggle state is independent of values set from outside, so the first click after
            // an outside "Big Endian" sets "Big Endian" again.
            _currentOption = !_currentOption;

            Value_string = (_currentOption) ? "Big Endian" : "Little Endian";
        }
    }
}
