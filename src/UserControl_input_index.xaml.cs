/*
 * Edits a 16-bit hex index and shows its description from the database of the active package.
 * Typing an index looks up its description. Each change of the description box fills a list with
 * every entry whose description starts with that text, and double-clicking an entry writes its
 * index and description back. The package follows the active sender or receiver member, chosen on
 * load by walking up the visual tree to the enclosing editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace InterconnectMapper
{
    /// <summary>
    /// Interaction logic for UserControl_input_index.xaml
    /// </summary>
    public partial class UserControl_input_index : UserControl_input_base
    {
        /// <summary>
        /// Set in the Loaded handler; it decides whether lookups use the active sender or the
        /// active receiver member.
        /// </summary>
        bool _IsInSender = false;
        /// <summary>
        /// Hex digits only; Value_string adds and strips the "0x" prefix around it.
        /// </summary>
        string _index;

        private plant Plant { get { return MainWindow.Plant; } }
        private MainWindow mainWindow { get { return (MainWindow)System.Windows.Application.Current.MainWindow; } }
        private bool IsInSender { get { return _IsInSender; } set { _IsInSender = value; } }

        public UserControl_input_index()
        {
            InitializeComponent();
            theIndex.DataContext = this;
        }

        public string index { get { return _index; } set { _index = value; InvokePropertyChanged("index"); } }

        public override string Value_string
        {
            get
            {
                string s = "0x" + index;
                if (dataElement.is_valid("hexu16", s))
                {
                    return s;
                }
                else
                {
                    // Reading an invalid index resets the stored index to "0000", so the box then
                    // shows the value that was returned.
                    index = "0000";
                    return "0x0000"; ;
                }
            }
            set
            {
                if (dataElement.is_valid("hexu16", value))
                {
                    // Drops the first two characters, matching the "0x" the getter adds back; a
                    // value that fails the check leaves the index as it was.
                    index = value.Substring(2);
                }
            }
        }

        private string FormatIndexText(string[] texts, string indexText)
        {
            // Builds "index : name (part2part3)"; without an index the prefix is left out. texts
            // needs at least four entries.
            if (indexText != "") return indexText + " : " + texts[1] + " (" + texts[2] + texts[3] + ")";
            else return texts[1] + " (" + texts[2] + texts[3] + ")";
        }

        private void theIndex_TextChanged(object sender, TextChangedEventArgs e)
        {

            Database database = null;
            int handoff = -1;
            if (IsInSender)
            {
                if (Plant.activeMember_SENDER != null)
                    handoff = Plant.activeMember_SENDER.Handoff;
            }
            else
            {
                if (Plant.activeMember_RECEIVER != null)
                    handoff = Plant.activeMember_RECEIVER.Handoff;
            }

            // handoff stays -1 when no active member exists, and then no package is found and
            // the description stays unchanged.
            if (Plant.thePackages.AllPackages.Keys.Contains(handoff))
                database = Plant.thePackages.AllPackages[handoff].theDatabase;

            if (database != null)
            {
                string[] texts = database.findDescript(theIndex.Text);
                // Writing Descript.Text raises Descript_TextChanged, so a typed index also refills
                // the list of matching entries.
                Descript.Text = FormatIndexText(texts, "");
            }
        }

        private void Descript_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Cleared first, so the list stays empty when no package or database is found.
            indexTexts.Items.Clear();

            Database database = null;
            int handoff = -1;
            if (IsInSender)
            {
                if (Plant.activeMember_SENDER != null)
                    handoff = Plant.activeMember_SENDER.Handoff;
            }
            else
            {
                if (Plant.activeMember_RECEIVER != null)
                    handoff = Plant.activeMember_RECEIVER.Handoff;
            }
            Package package;
            // Same member choice as theIndex_TextChanged, but the package is looked up through
            // Available.
            if (Plant.thePackages.Available(handoff, out package))
                database = package.theDatabase;

            if (database != null)
            {
                List<IndexAndText> matches = database.find_per_Descript_start(Descript.Text);
                if (matches.Count > 0)
                    foreach (IndexAndText index_text in matches)
                    {
                        indexTexts.Items.Add(FormatIndexText(index_text.text, index_text.index));
                    }
            }
        }

        private void theList_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (indexTexts.SelectedItem != null)
            {
                // Splits on ':' so the index comes before the first colon; a colon inside the
                // description cuts it short. The spaces around " : " are trimmed off.
                string[] parts = (indexTexts.SelectedItem.ToString()).Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                // Example: "0012 : Pump (BC)" splits into "0012 " and " Pump (BC)". The
                // description is written before the index, so the index's own TextChanged then
                // replaces it with the database text for that index.
                if (parts.Count() > 1)
                {
                    Descript.Text = parts[1].Trim();
                    theIndex.Text = parts[0].Trim();
                }
            }
        }

        private void UserControl_input_base_Loaded(object sender, RoutedEventArgs e)
        {
            // Walks up a fixed chain of parents to the stack panel whose parent is the sender or
            // receiver editor; each step depends on the exact layout around this control.
            StackPanel sp = (((((((Grid)VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(this))).Parent as UserControl_Input)
                .Parent as StackPanel)          // G_Row beginnt hier
                .Parent as Border)
                .Parent as StackPanel)           // Richtiges G_Column!
                .Parent as StackPanel)           // G_Column_Stackspanel
                .Parent as StackPanel;      // Von hier aus kommt die Info, ob Sender oder Receiver 

            // Any other parent type leaves IsInSender at false, so the receiver member is used.
            if (sp.Parent.GetType() == typeof(UserControl_Editor_SENDER))
                IsInSender = true;
            else if (sp.Parent.GetType() == typeof(UserControl_Editor_RECEIVER))
                IsInSender = false;
        }
    }
}
