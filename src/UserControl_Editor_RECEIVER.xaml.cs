/*
 * Edits one data_RECEIVER record through a set of input controls, with the choices offered for its
 * target taken from the package that matches the active member's handoff. InitManagers clears and
 * refills the target's combo boxes from that package, Set loads a record into the inputs and then
 * shows per-field info text from the dataset, and Get reads every input back into a new record.
 * The combos should be filled by InitManagers before Set, so the target input can select from the
 * current lists.
 */
using System.Windows;
using System.Windows.Controls;

namespace InterconnectMapper
{
    /// <summary>
    /// Interaction logic for UserControl_Editor_RECEIVER.xaml
    /// </summary>
    public partial class UserControl_Editor_RECEIVER : UserControl_Editor_base
    {
        /// <summary>
        /// Constant true; because panel's DataContext is this control, bindings inside the panel
        /// can read it.
        /// </summary>
        public bool support_Errorvalue { get { return true; } }

        public UserControl_Editor_RECEIVER()
        {
            InitializeComponent();

            // Presses on the edit buttons reach Action_FromEditbuttons through this callback.
            theEditbuttons.callback = Action_FromEditbuttons;

            // Records data_RECEIVER as the record type this editor handles.
            TypeInEditor = typeof(data_RECEIVER);

            // Bindings in the panel resolve against this control rather than against a data
            // record.
            panel.DataContext = this;
        }


        /// <summary>
        /// Rebuilds every target combo from the package whose handoff fits the active member, so
        /// the lists follow a change of member.
        /// </summary>
        public override void InitManagers()
        {
            // Both stay at these defaults when there is no active member, so all combos below are
            // cleared and stay empty.
            bool fitsHandoff = false;
            Package package = null;

            // Available reports whether a package fits the handoff and hands it back through
            // package, which is only used when fitsHandoff is true.
            if (activeMember != null)
                fitsHandoff = Plant.thePackages.Available(activeMember.Handoff, out package);


            /***************************   INPUT   ******************************/
            input_Target.input_A.theCombo.Items.Clear();
            // The A combo and both H part combos get the same writable AM names in the same order,
            // so one index means the same entry in all three.
            input_Target.input_H.TheAMCombo_Part1.theCombo.Items.Clear();
            input_Target.input_H.TheAMCombo_Part2.theCombo.Items.Clear();

            if (fitsHandoff)
                foreach (ManagerValuesInfo item_AMs in package.theAMEnum_writeable)
                {
                    input_Target.input_A.theCombo.Items.Add(item_AMs.nameForGUI);
                    input_Target.input_H.TheAMCombo_Part1.theCombo.Items.Add(item_AMs.nameForGUI);
                    input_Target.input_H.TheAMCombo_Part2.theCombo.Items.Add(item_AMs.nameForGUI);
                }

            // Each refill restarts the selection at the first entry instead of keeping a position
            // from the previous list.
            input_Target.input_A.theCombo.SelectedIndex = 0;
            input_Target.input_H.TheAMCombo_Part1.theCombo.SelectedIndex = 0;
            input_Target.input_H.TheAMCombo_Part2.theCombo.SelectedIndex = 0;


            //--------------------------------------------

            input_Target.input_W.theCombo.Items.Clear();
            // W and both H index parts share one list of index strings, added as they are without
            // further formatting.
            input_Target.input_H.TheIndexCombo_Part1.theCombo.Items.Clear();
            input_Target.input_H.TheIndexCombo_Part2.theCombo.Items.Clear();

            if (fitsHandoff)
            {
                // The index strings come straight from the package, so their order and text are
                // what the combos show.
                foreach (string item_Index in package.Indices_M_W_withText)
                {
                    input_Target.input_W.theCombo.Items.Add(item_Index);
                    input_Target.input_H.TheIndexCombo_Part1.theCombo.Items.Add(item_Index);
                    input_Target.input_H.TheIndexCombo_Part2.theCombo.Items.Add(item_Index);
                }
            }

            input_Target.input_W.theCombo.SelectedIndex = 0;
            input_Target.input_H.TheIndexCombo_Part1.theCombo.SelectedIndex = 0;
            input_Target.input_H.TheIndexCombo_Part2.theCombo.SelectedIndex = 0;

            //--------------------------------------------

            input_Target.input_B.theCombo_00.Items.Clear();
            // All sixteen B combos hold the same full list of writable LM names, so each one can
            // pick any entry independently.
            input_Target.input_B.theCombo_01.Items.Clear();
            input_Target.input_B.theCombo_02.Items.Clear();
            input_Target.input_B.theCombo_03.Items.Clear();
            input_Target.input_B.theCombo_04.Items.Clear();
            input_Target.input_B.theCombo_05.Items.Clear();
            input_Target.input_B.theCombo_06.Items.Clear();
            input_Target.input_B.theCombo_07.Items.Clear();
            input_Target.input_B.theCombo_08.Items.Clear();
            input_Target.input_B.theCombo_09.Items.Clear();
            input_Target.input_B.theCombo_10.Items.Clear();
            input_Target.input_B.theCombo_11.Items.Clear();
            input_Target.input_B.theCombo_12.Items.Clear();
            input_Target.input_B.theCombo_13.Items.Clear();
            input_Target.input_B.theCombo_14.Items.Clear();
            input_Target.input_B.theCombo_15.Items.Clear();

            if (fitsHandoff)
            {
                foreach (ManagerValuesInfo item_LMs in package.theLMEnum_writeable)
                {
                    // The name is read once and reused for all sixteen combos.
                    string txt = item_LMs.nameForGUI;

                    input_Target.input_B.theCombo_00.Items.Add(txt);
                    input_Target.input_B.theCombo_01.Items.Add(txt);
                    input_Target.input_B.theCombo_02.Items.Add(txt);
                    input_Target.input_B.theCombo_03.Items.Add(txt);
                    input_Target.input_B.theCombo_04.Items.Add(txt);
                    input_Target.input_B.theCombo_05.Items.Add(txt);
                    input_Target.input_B.theCombo_06.Items.Add(txt);
                    input_Target.input_B.theCombo_07.Items.Add(txt);
                    input_Target.input_B.theCombo_08.Items.Add(txt);
                    input_Target.input_B.theCombo_09.Items.Add(txt);
                    input_Target.input_B.theCombo_10.Items.Add(txt);
                    input_Target.input_B.theCombo_11.Items.Add(txt);
                    input_Target.input_B.theCombo_12.Items.Add(txt);
                    input_Target.input_B.theCombo_13.Items.Add(txt);
                    input_Target.input_B.theCombo_14.Items.Add(txt);
                    input_Target.input_B.theCombo_15.Items.Add(txt);
                }
            }

            // As with the other groups, every B combo starts at the first entry after a refill.
            input_Target.input_B.theCombo_00.SelectedIndex = 0;
            input_Target.input_B.theCombo_01.SelectedIndex = 0;
            input_Target.input_B.theCombo_02.SelectedIndex = 0;
            input_Target.input_B.theCombo_03.SelectedIndex = 0;
            input_Target.input_B.theCombo_04.SelectedIndex = 0;
            input_Target.input_B.theCombo_05.SelectedIndex = 0;
            input_Target.input_B.theCombo_06.SelectedIndex = 0;
            input_Target.input_B.theCombo_07.SelectedIndex = 0;
            input_Target.input_B.theCombo_08.SelectedIndex = 0;
            input_Target.input_B.theCombo_09.SelectedIndex = 0;
            input_Target.input_B.theCombo_10.SelectedIndex = 0;
            input_Target.input_B.theCombo_11.SelectedIndex = 0;
            input_Target.input_B.theCombo_12.SelectedIndex = 0;
            input_Target.input_B.theCombo_13.SelectedIndex = 0;
            input_Target.input_B.theCombo_14.SelectedIndex = 0;
            input_Target.input_B.theCombo_15.SelectedIndex = 0;
        }

        /// <summary>
        /// Copies one record into the inputs, then shows the info text for five fields. The dynamic
        /// argument is converted to data_RECEIVER at run time, and that conversion throws if the
        /// object is not one.
        /// </summary>
        public override void Set(dynamic theDataset)
        {
            data_RECEIVER data = theDataset;

            input_Address.Set(data.Address);
            input_Datatype.Set(data.Datatype);
            input_Endianness.Set(data.Endianness);
            input_FactorOffset.Set(data.FactorOffset);
            // A shortcut of "c" is replaced by "channel_fallback" on the record's target before
            // the target input receives it.
            if (data.Target.type_shortcut == "c")
                data.Target.type_shortcut = "channel_fallback";
            input_Target.Set(data.Target);
            input_Errorvalue.Set(data.ErrorValue);
            input_Comment.Set(data.Comment);

            // Runs only after all inputs are loaded and before the info texts below are read.
            data.CheckValidity();

            // InfoText is looked up by field name on the dataset as passed in. Errorvalue and
            // Comment get no info text.
            input_Address.ShowInfo(theDataset.InfoText["Address"]);
            input_Datatype.ShowInfo(theDataset.InfoText["Datatype"]);
            input_Endianness.ShowInfo(theDataset.InfoText["Endianness"]);
            input_FactorOffset.ShowInfo(theDataset.InfoText["FactorOffset"]);
            input_Target.ShowInfo(theDataset.InfoText["Target"]);
        }

        /// <summary>
        /// Builds a new record from the current inputs instead of changing the one given to Set, so
        /// only these seven fields carry edited values.
        /// </summary>
        public override dynamic Get()
        {
            return new data_RECEIVER()
            {
                Address = input_Address.Get(),
                Datatype = input_Datatype.Get(),
                Endianness = input_Endianness.Get(),
                FactorOffset = input_FactorOffset.Get(),
                Target = input_Target.Get(),
                ErrorValue = input_Errorvalue.Get(),
                Comment = input_Comment.Get()
            };
        }
    }
}
