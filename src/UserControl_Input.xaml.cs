using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace InterconnectMapper
{
    /// <summary>
    /// Edits one dataElement. The type selector picks the input category, and the input control
    /// of that category shows and takes the value; the element's type shortcut is kept.
    /// </summary>
    public partial class UserControl_Input : UserControl
    {
        /// <summary>
        /// Category key of UserControl_Typeselect -> the input control of that category.
        /// </summary>
        Dictionary<string, UserControl_input_base> categories;
        string _type = dataElement.String;
        string _category = dataElement.String;

        public UserControl_Input()
        {
            InitializeComponent();
            categories = new Dictionary<string, UserControl_input_base>
            {
                { dataElement.allDataElementTypes, input_I },
                { dataElement.allIndexDatatypes, input_X },
                { dataElement.allIndexDatatypesWriteable, input_W },
                { dataElement.allDataElementTypesFloat, input_F },
                { dataElement.allDataElementTypesAM, input_A },
                { dataElement.allDataElementTypesLM, input_L },
                { dataElement.allDataElementTypesBitfield, input_B },
                { dataElement.allDataElementTypesBool, input_O },
                { dataElement.allDataElementTypeDisabled, input_N },
                { dataElement.Grouplength, input_I },
                { dataElement.Datatype, input_D },
                { dataElement.Endianness, input_E },
                { dataElement.FactorOffset, input_Y },
                { dataElement.String, input_S },
                { dataElement.IPaddress, input_S },
                { dataElement.FunctionCodeRead, input_I },
                { dataElement.FunctionCodeWrite, input_I },
                { dataElement.Errorvalue, input_V },
                { dataElement.Hilobytesread, input_H }
            };
            theTypeselect.Selectors = string.Join(",", categories.Keys);
            theTypeselect.Clicked = (sender, e) => Show((string)sender);
            Show(_category);
        }

        /// <summary>
        /// The category whose key is the type shortcut; "H" and the shortcuts listed in
        /// allDataElementTypes have theirs, and every other shortcut is edited as a string. So is
        /// "float", the receiver's factor/offset pair, which the float input would not give back.
        /// </summary>
        private string CategoryOf(string type_shortcut)
        {
            if (type_shortcut == dataElement.allDataElementTypesFloat) return dataElement.String;
            if (type_shortcut == "H") return dataElement.Hilobytesread;
            if (type_shortcut != null && categories.ContainsKey(type_shortcut)) return type_shortcut;
            if (dataElement.allDataElementTypes.Split(',').Contains(type_shortcut)) return dataElement.allDataElementTypes;
            return dataElement.String;
        }

        private void Show(string category)
        {
            _category = category;
            theTypeselect.Selected = category;
            foreach (UserControl_input_base input in categories.Values.Distinct())
            {
                ((Border)input.Parent).Visibility = (input == categories[category]) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public void Set(dataElement element)
        {
            _type = element.type_shortcut;
            Show(CategoryOf(_type));
            categories[_category].Value_string = element.value ?? "";
        }

        public dataElement Get()
        {
            return new dataElement(categories[_category].Value_string, _type);
        }

        public void SetValidity(bool valid)
        {
            foreach (UserControl_input_base input in categories.Values.Distinct())
            {
                ((Border)input.Parent).BorderBrush = valid ? Brushes.Transparent : Brushes.Red;
            }
        }

        public void ShowInfo(string text)
        {
            theInfo.Text = text;
        }
    }
}
