/*
 * Binds the shared list base to the active receiver's active receive block. For replace, add,
 * addAtEnd and cut, the base calls ShownList, Insert and RemoveAt, and these pass the change to
 * the member's receive block methods. A dropped sender's drag data goes to the main window.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace InterconnectMapper
{
    /// <summary>
    /// Lists the receivers of the active receive block; a sender dropped on it is reported to the
    /// main window.
    /// </summary>
    public partial class UserControl_List_RECEIVER : UserControl_List_base
    {
        public UserControl_List_RECEIVER()
        {
            InitializeComponent();
        }

        protected override ListView View { get { return theView; } }
        protected override ItemsControl Errors { get { return theErrors; } }
        /// <summary>
        /// Null while no receive block is active, so the base ignores editor and navigator actions.
        /// </summary>
        protected override ObservableCollection<object> ShownList { get { return Plant.activeReceiveblock_RECEIVER?.Receivers; } }

        protected override void Insert(data_base dataset, int position)
        {
            // A position of -1 appends, as the base passes for addAtEnd or when nothing is
            // selected.
            Plant.activeMember_RECEIVER.AddToReceiveblock(Plant.activeReceiveblock_RECEIVER, (data_RECEIVER)dataset, position);
        }

        protected override void RemoveAt(int position)
        {
            Plant.activeMember_RECEIVER.RemoveInReceiveblock(Plant.activeReceiveblock_RECEIVER, position);
        }

        private void theView_Drop(object sender, DragEventArgs e)
        {
            Dragdata_SenderToReceiver dd = e.Data.GetData(typeof(Dragdata_SenderToReceiver)) as Dragdata_SenderToReceiver;
            // Other drag data gives null here and is dropped silently.
            if (dd != null) Report("MemberAction_dragdrop", dd);
        }
    }
}
