using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace InterconnectMapper
{
    /// <summary>
    /// Lists the receivers of the active receive block. The editor's actions change that list, and
    /// a sender dropped on it is reported to the main window.
    /// </summary>
    public partial class UserControl_List_RECEIVER : UserControl
    {
        public Func<string, dynamic, int> Callback_from_list = null;

        private plant Plant { get { return MainWindow.Plant; } }

        public UserControl_List_RECEIVER()
        {
            InitializeComponent();
        }

        public void Redraw()
        {
            theView.ItemsSource = null;
            theView.ItemsSource = Plant.activeReceiveblock_RECEIVER?.Receivers;
            theErrors.ItemsSource = null;
        }

        public void MarkErrors(List<string> errors)
        {
            theErrors.ItemsSource = errors;
        }

        /// <summary>
        /// The same actions as on the sender list, on the active receive block.
        /// </summary>
        public void Action_FromEditor(Tuple<object, EditbuttonActions> data)
        {
            data_RECEIVER dataset = data.Item1 as data_RECEIVER;
            Member member = Plant.activeMember_RECEIVER;
            Receive_block block = Plant.activeReceiveblock_RECEIVER;
            if (dataset == null || member == null || block == null) return;
            int index = theView.SelectedIndex;
            switch (data.Item2)
            {
                case EditbuttonActions.ACTION_replace:
                    if (index < 0) return;
                    member.RemoveInReceiveblock(block, index);
                    member.AddToReceiveblock(block, dataset, index);
                    break;
                case EditbuttonActions.ACTION_add:
                    member.AddToReceiveblock(block, dataset, index);
                    break;
                case EditbuttonActions.ACTION_addAtEnd:
                    member.AddToReceiveblock(block, dataset, -1);
                    break;
                case EditbuttonActions.ACTION_check:
                    dataset.CheckValidity();
                    if (Callback_from_list != null) Callback_from_list("ErrorsFound", dataset.Errorlist);
                    return;
            }
            Redraw();
        }

        private void theView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (theView.SelectedItem != null && Callback_from_list != null) Callback_from_list("MemberAction_select", theView.SelectedItem);
        }

        private void theView_Drop(object sender, DragEventArgs e)
        {
            Dragdata_SenderToReceiver dd = e.Data.GetData(typeof(Dragdata_SenderToReceiver)) as Dragdata_SenderToReceiver;
            if (dd != null && Callback_from_list != null) Callback_from_list("MemberAction_dragdrop", dd);
        }
    }
}
