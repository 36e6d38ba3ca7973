using System.Linq;
using System.Windows.Controls;

namespace InterconnectMapper
{
    /// <summary>
    /// Sixteen LM choices, one per bit. The value joins the five-character key of each bit's
    /// choice with "_", and "x" stands for a bit without one.
    /// </summary>
    public partial class UserControl_input_bitfield : UserControl_input_base
    {
        public UserControl_input_bitfield() : base()
        {
            InitializeComponent();
        }

        private ComboBox[] Combos
        {
            get { return theNumber.Children.OfType<ComboBox>().ToArray(); }
        }

        public override string Value_string
        {
            get
            {
                return string.Join("_", Combos.Select(c => c.SelectedItem == null ? "x" : (c.SelectedItem.ToString() + "     ").Substring(0, 5)));
            }
            set
            {
                string[] keys = value.Split('_');
                ComboBox[] combos = Combos;
                for (int i = 0; i < combos.Length; i++)
                {
                    combos[i].SelectedItem = i < keys.Length ? combos[i].Items.Cast<object>().FirstOrDefault(item => item.ToString().StartsWith(keys[i])) : null;
                }
            }
        }
    }
}
