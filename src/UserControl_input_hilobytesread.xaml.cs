/*
 * Edits a value made of two byte parts, masked by 0x00FF and 0xFF00, where each part comes either
 * from an AM combo or from a writeable index combo. One boolean per part, exposed as a pair of
 * opposite properties, chooses the source. Value_string joins both parts into one text. Its setter
 * splits that text and routes each part through _helper_setvalue, which sets the flag and fills
 * the matching combo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Text.RegularExpressions;

namespace InterconnectMapper
{
    /// <summary>
    /// Interaction logic for UserControl_input_hilobytesread.xaml
    /// </summary>
    public partial class UserControl_input_hilobytesread : UserControl_input_base
    {
        string _mask1 = "0x00FF";
        string _mask2 = "0xFF00";
        /// <summary>
        /// True means the part takes its value from the AM combo, false means from the index combo.
        /// </summary>
        bool _isAM1 = true;
        bool _isAM2 = true;



        public UserControl_input_hilobytesread()
        {
            InitializeComponent();
            theNumber.DataContext = this;
        }

        public string Part1_Mask { get { return _mask1; } set { _mask1 = value; } }
        public string Part2_Mask { get { return _mask2; } set { _mask2 = value; } }

        /// <summary>
        /// Each setter raises both names because Part1_isAM and Part1_isIndex read the same field,
        /// so both bound radio buttons must refresh together.
        /// </summary>
        public bool Part1_isAM { get { return _isAM1; } set { _isAM1 = value; InvokePropertyChanged("Part1_isAM"); InvokePropertyChanged("Part1_isIndex"); } }
        public bool Part1_isIndex { get { return !_isAM1; } set { _isAM1 = !value; InvokePropertyChanged("Part1_isAM"); InvokePropertyChanged("Part1_isIndex"); } }
        public bool Part2_isAM { get { return _isAM2; } set { _isAM2 = value; InvokePropertyChanged("Part2_isAM"); InvokePropertyChanged("Part2_isIndex"); } }
        public bool Part2_isIndex { get { return !_isAM2; } set { _isAM2 = !value; InvokePropertyChanged("Part2_isAM"); InvokePropertyChanged("Part2_isIndex"); } }



        /// <summary>
        /// Position 0 is the part under Part1_Mask, position 1 the part under Part2_Mask.
        /// </summary>
        public void _helper_setvalue(int position, string target)
        {
            // An index value is written "[W]..." by its combo; anything else is an AM value.
            bool isAM = !target.StartsWith("[W]");

            UserControl_input_AM tCombo = null;
            UserControl_input_indexWriteable tIndex = null;
            switch (position)
            {
                case 0:
                    tCombo = TheAMCombo_Part1;
                    tIndex = TheIndexCombo_Part1;
                    // Setting the flag here also switches the radio buttons, so the getter later
                    // reads from the combo that just received the value.
                    Part1_isAM = isAM;
                    break;
                case 1:
                    tCombo = TheAMCombo_Part2;
                    tIndex = TheIndexCombo_Part2;
                    Part2_isAM = isAM;
                    break;
                default:
                    break;
            }
            // Each combo picks its entry from the value it writes itself.
            if (isAM)
            {
                tCombo.Value_string = target;
            }
            else
            {
                tIndex.Value_string = target;
            }
        }

        /// <summary>
        /// Written as "mask=>value&amp;mask=>value", each value from whichever combo its radio
        /// button selects; the setter reads the same form.
        /// </summary>
        public override string Value_string
        {
            get
            {
                // Example: part 1 on its AM combo with value X and part 2 on its index combo with
                // [W]Y gives "0x00FF=>X&0xFF00=>[W]Y".
                string s = Part1_Mask + "=>";
                s += Part1_isIndex ? TheIndexCombo_Part1.Value_string : TheAMCombo_Part1.Value_string;
                s += "&";
                s += Part2_Mask + "=>";
                s += Part2_isIndex ? TheIndexCombo_Part2.Value_string : TheAMCombo_Part2.Value_string;
                return s;
            }
            set
            {
                // The masks are fixed; only the value after each "=>" is taken, one per byte.
                string[] pairs = value.Split('&');
                // Only the first two pairs are used; further pairs are ignored, and a pair without
                // "=>" leaves its part unchanged.
                for (int i = 0; i < 2 && i < pairs.Length; i++)
                {
                    int arrow = pairs[i].IndexOf("=>");
                    if (arrow >= 0) _helper_setvalue(i, pairs[i].Substring(arrow + 2));
                }
            }
        }
    }
}
