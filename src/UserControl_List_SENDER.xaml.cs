/*
 * Binds the shared list base to the Senders of the active sender member. Insert and RemoveAt go
 * through the member's Add_Sender and Remove_Sender. The base uses them for add, cut, and replace,
 * which removes and then inserts at the same index.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace InterconnectMapper
{
    /// <summary>
    /// Lists the senders of the active sender member; a selected sender can be dragged onto the
    /// receiver list.
    /// </summary>
    public partial class UserControl_List_SENDER : UserControl_List_base
    {
        public UserControl_List_SENDER()
        {
            InitializeComponent();
        }

        protected override ListView View { get { return theView; } }
        protected override ItemsControl Errors { get { return theErrors; } }
        /// <summary>
        /// Null while no sender member is active, which makes the base skip edits.
        /// </summary>
        protected override ObservableCollection<object> ShownList { get { return Plant.activeMember_SENDER?.Senders; } }

        protected override void Insert(data_base dataset, int position)
        {
            Plant.activeMember_SENDER.Add_Sender((data_SENDER)dataset, position);
        }

        protected override void RemoveAt(int position)
        {
            Plant.activeMember_SENDER.Remove_Sender(position);
        }

        private void theView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // This is the list's selected item, which may differ from the row under the pointer.
            data_SENDER dragged = theView.SelectedItem as data_SENDER;
            if (e.LeftButton == MouseButtonState.Pressed && dragged != null)
            {
                // The "SenderBox" source tells the receiver side where the drag began.
                Dragdata_SenderToReceiver dd = new Dragdata_SenderToReceiver { dragged_sender = dragged, source = "SenderBox" };
                // DoDragDrop returns only once the drop ends, so one drag is started per press.
                DragDrop.DoDragDrop(theView, dd, DragDropEffects.Copy);
            }
        }
    }
}
