using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace InterconnectMapper
{
    /// <summary>
    /// Lists the senders of the active sender member. The editor's actions change that list, and
    /// a selected sender can be dragged onto the receiver list.
    /// </summary>
    public partial class UserControl_List_SENDER : UserControl
    {
        public Func<string, dynamic, int> Callback_from_list = null;

        private plant Plant { get { return MainWindow.Plant; } }

        public UserControl_List_SENDER()
        {
            InitializeComponent();
        }

        public void Redraw()
        {
            theView.ItemsSource = null;
            theView.ItemsSource = Plant.activeMember_SENDER?.Senders;
            theErrors.ItemsSource = null;
        }

        public void MarkErrors(List<string> errors)
        {
            theErrors.ItemsSource = errors;
        }

        /// <summary>
        /// Replace takes the selected sender's place, add inserts before it (at the end when none
        /// is selected), addAtEnd appends, and check reports the dataset's errors.
        /// </summary>
        public void Action_FromEditor(Tuple<object, EditbuttonActions> data)
        {
            data_SENDER dataset = data.Item1 as data_SENDER;
            Member member = Plant.activeMember_SENDER;
            if (dataset == null || member == null) return;
            int index = theView.SelectedIndex;
            switch (data.Item2)
            {
                case EditbuttonActions.ACTION_replace:
                    if (index < 0) return;
                    member.Remove_Sender(index);
                    member.Add_Sender(dataset, index);
                    break;
                case EditbuttonActions.ACTION_add:
                    member.Add_Sender(dataset, index);
                    break;
                case EditbuttonActions.ACTION_addAtEnd:
                    member.Add_Sender(dataset, -1);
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

        private void theView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            data_SENDER dragged = theView.SelectedItem as data_SENDER;
            if (e.LeftButton == MouseButtonState.Pressed && dragged != null)
            {
                Dragdata_SenderToReceiver dd = new Dragdata_SenderToReceiver { dragged_sender = dragged, source = "SenderBox" };
                DragDrop.DoDragDrop(theView, dd, DragDropEffects.Copy);
            }
        }
    }
}
