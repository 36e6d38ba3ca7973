/*
 * Input for a field that takes no value: it always reads "-" and ignores anything written to
 * Value_string.
 */
using System.Windows.Controls;

namespace InterconnectMapper
{
    public partial class UserControl_input_disabled : UserControl_input_base
    {
        public UserControl_input_disabled() : base()
        {
            InitializeComponent();
        }

        public override string Value_string
        {
            get
            {
                return "-";
            }
            set
            {

            }
        }
    }
}
