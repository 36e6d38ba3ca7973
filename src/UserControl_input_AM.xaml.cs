/*
 * Lets the user choose an entry from theCombo and converts that choice to and from a
 * seven-character code. The Value_string getter builds the code as "__" plus the entry's first
 * five characters. The setter selects the first combo item whose text starts with the code's last
 * five characters. Entry holds the choice and notifies bindings when it changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace InterconnectMapper
{
    /// <summary>
    /// Interaction logic for UserControl_input_AM.xaml
    /// </summary>
    public partial class UserControl_input_AM : UserControl_input_base
    {

        private string _entry=null;

        public UserControl_input_AM() : base()
        {
            InitializeComponent();
            // Bindings on theNumber then resolve against this control's properties, such as Entry.
            theNumber.DataContext = this;
        }
        public string Entry
        {
            // A null backing field reads as an empty string.
            get => _entry ?? "";
            set
            {
                if (_entry != value)
                {
                    _entry = value;
                    InvokePropertyChanged(nameof(Entry));
                }
            }
        }
        public override string Value_string
        {
            get 
            {
                // "__" and the first five characters of Entry, where the setter reads the key:
                // Entry "12345 text" gives "__12345", and an empty Entry gives "_______".
                string s = ("__" + Entry + "_____" ).Substring(0, 7);                

                // A code that is_valid rejects under "gamma2" is returned as an empty string
                // instead of the padded code.
                if (!dataElement.is_valid("gamma2", s))
                    return "";

                return s;
            }
            set
            {
                if (dataElement.is_valid("gamma2", value))
                {
                    // These are the five characters after the "__" prefix, matching what the
                    // getter took from Entry.
                    string s = value.Substring(2, 5);
                    foreach (var i in theCombo.Items)
                        if (i.ToString().StartsWith(s))
                        {
                            Entry = i.ToString();
                            // Only the first matching item is used, and with no match Entry keeps
                            // its old value.
                            return;
                        }
                       
                }
            }
        }
    }
}
