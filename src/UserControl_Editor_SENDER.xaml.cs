/*
 * Edits a single data_SENDER record through a set of input controls. The constructor hooks up the
 * edit buttons and binds the panel to the control itself. InitManagers fills the source selectors
 * from the package that matches the active member's handoff. Set copies a record's fields into the
 * inputs, then asks the record to check itself and shows the result beside each field. Get builds
 * a new record from whatever the inputs hold.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;

namespace InterconnectMapper
{
    public partial class UserControl_Editor_SENDER : UserControl_Editor_base
    {

        #region Main

        public UserControl_Editor_SENDER()
        {
            InitializeComponent();

            // Actions raised by the edit buttons are passed to Action_FromEditbuttons on this
            // control.
            theEditbuttons.callback = Action_FromEditbuttons;

            // This records data_SENDER as the record type the editor works on, which is the type
            // that Set casts its argument to.
            TypeInEditor = typeof(data_SENDER);
            // Bindings inside the panel resolve against this control's own properties.
            panel.DataContext = this;
        }

        public override void InitManagers()
        {
            // fitsHandoff stays false when there is no active member or no package is available
            // for its handoff. In that case package stays null, both fill loops are skipped and
            // every combo is left empty.
            Boolean fitsHandoff = false;
            Package package = null;
            if (activeMember != null) fitsHandoff = Plant.thePackages.Available(activeMember.Handoff, out package);
            // The combo is cleared before it is filled, so calling this method again replaces the
            // entries instead of adding duplicates.
            input_Source.input_A.theCombo.Items.Clear();
            if (fitsHandoff)
            {
                foreach (ManagerValuesInfo valuesInfo_a in package.theAMEnum)
                {
                    input_Source.input_A.theCombo.Items.Add(valuesInfo_a.nameForGUI);
                }
            }
            // When the list was filled, this selects its first entry.
            input_Source.input_A.theCombo.SelectedIndex = 0;

            // All sixteen B combos get the same list, in the same order, from theLMEnum, so a
            // given index means the same entry in every one of them. The A combo is filled from
            // theAMEnum instead.
            input_Source.input_B.theCombo_00.Items.Clear();
            input_Source.input_B.theCombo_01.Items.Clear();
            input_Source.input_B.theCombo_02.Items.Clear();
            input_Source.input_B.theCombo_03.Items.Clear();
            input_Source.input_B.theCombo_04.Items.Clear();
            input_Source.input_B.theCombo_05.Items.Clear();
            input_Source.input_B.theCombo_06.Items.Clear();
            input_Source.input_B.theCombo_07.Items.Clear();
            input_Source.input_B.theCombo_08.Items.Clear();
            input_Source.input_B.theCombo_09.Items.Clear();
            input_Source.input_B.theCombo_10.Items.Clear();
            input_Source.input_B.theCombo_11.Items.Clear();
            input_Source.input_B.theCombo_12.Items.Clear();
            input_Source.input_B.theCombo_13.Items.Clear();
            input_Source.input_B.theCombo_14.Items.Clear();
            input_Source.input_B.theCombo_15.Items.Clear();
            if (fitsHandoff)
            {
                // Each entry is added to all sixteen combos. For example, three entries in
                // theLMEnum lead to 48 additions in total.
                foreach (ManagerValuesInfo valuesInfo_b in package.theLMEnum)
                {
                    string text = valuesInfo_b.nameForGUI;
                    input_Source.input_B.theCombo_00.Items.Add(text);
                    input_Source.input_B.theCombo_01.Items.Add(text);
                    input_Source.input_B.theCombo_02.Items.Add(text);
                    input_Source.input_B.theCombo_03.Items.Add(text);
                    input_Source.input_B.theCombo_04.Items.Add(text);
                    input_Source.input_B.theCombo_05.Items.Add(text);
                    input_Source.input_B.theCombo_06.Items.Add(text);
                    input_Source.input_B.theCombo_07.Items.Add(text);
                    input_Source.input_B.theCombo_08.Items.Add(text);
                    input_Source.input_B.theCombo_09.Items.Add(text);
                    input_Source.input_B.theCombo_10.Items.Add(text);
                    input_Source.input_B.theCombo_11.Items.Add(text);
                    input_Source.input_B.theCombo_12.Items.Add(text);
                    input_Source.input_B.theCombo_13.Items.Add(text);
                    input_Source.input_B.theCombo_14.Items.Add(text);
                    input_Source.input_B.theCombo_15.Items.Add(text);
                }
            }
            // Each B combo starts on its first entry, the same way the A combo does.
            input_Source.input_B.theCombo_00.SelectedIndex = 0;
            input_Source.input_B.theCombo_01.SelectedIndex = 0;
            input_Source.input_B.theCombo_02.SelectedIndex = 0;
            input_Source.input_B.theCombo_03.SelectedIndex = 0;
            input_Source.input_B.theCombo_04.SelectedIndex = 0;
            input_Source.input_B.theCombo_05.SelectedIndex = 0;
            input_Source.input_B.theCombo_06.SelectedIndex = 0;
            input_Source.input_B.theCombo_07.SelectedIndex = 0;
            input_Source.input_B.theCombo_08.SelectedIndex = 0;
            input_Source.input_B.theCombo_09.SelectedIndex = 0;
            input_Source.input_B.theCombo_10.SelectedIndex = 0;
            input_Source.input_B.theCombo_11.SelectedIndex = 0;
            input_Source.input_B.theCombo_12.SelectedIndex = 0;
            input_Source.input_B.theCombo_13.SelectedIndex = 0;
            input_Source.input_B.theCombo_14.SelectedIndex = 0;
            input_Source.input_B.theCombo_15.SelectedIndex = 0;
        }

        public override void Set(object theDataset)
        {
            // The cast throws InvalidCastException if the argument is not a data_SENDER.
            data_SENDER lv_data = (data_SENDER)theDataset;

            input_Address.Set(lv_data.Address);
            input_Datatype.Set(lv_data.Datatype);
            input_Endianness.Set(lv_data.Endianness);
            input_FactorOffset.Set(lv_data.FactorOffset);
            input_Source.Set(lv_data.Source);
            input_Comment.Set(lv_data.Comment);

            // CheckValidity must run before Validity is read, so that the indicators reflect the
            // values just shown and not an earlier check.
            lv_data.CheckValidity();

            // The Validity keys must match the field names exactly, since a missing key only
            // fails at run time. Comment gets no validity indicator.
            input_Address.SetValidity(lv_data.Validity["Address"]);
            input_Datatype.SetValidity(lv_data.Validity["Datatype"]);
            input_Endianness.SetValidity(lv_data.Validity["Endianness"]);
            input_FactorOffset.SetValidity(lv_data.Validity["FactorOffset"]);
            input_Source.SetValidity(lv_data.Validity["Source"]);
        }

        public override object Get()
        {
            // Each call returns a new record. The object passed to Set is never changed, and
            // Validity is not computed here.
            data_SENDER theDataset = new data_SENDER();

            theDataset.Address = input_Address.Get();
            theDataset.Datatype = input_Datatype.Get();
            theDataset.Endianness = input_Endianness.Get();
            theDataset.FactorOffset = input_FactorOffset.Get();
            theDataset.Source = input_Source.Get();
            // Comment is read back with the other fields even though it has no validity indicator.
            theDataset.Comment = input_Comment.Get();

            return theDataset;
        }

        #endregion

    }
}
