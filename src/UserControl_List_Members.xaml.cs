using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace InterconnectMapper
{
    /// <summary>
    /// Lists the plant's members, or with ShowsReceiveblocks the active receiver's receive blocks,
    /// and reports selections, button commands and drops through Callback_from_list.
    /// </summary>
    public partial class UserControl_List_Members : UserControl
    {
        public Func<string, dynamic, dynamic, int> Callback_from_list = null;

        /// <summary>
        /// Button names such as "up,down"; a button shows only if its name occurs here.
        /// </summary>
        public string Selectors { get; set; } = "";
        public bool ShowsReceiveblocks { get; set; }

        public Visibility add_visibility { get { return Selectors.Contains("add") ? Visibility.Visible : Visibility.Collapsed; } }
        public Visibility remove_visibility { get { return Selectors.Contains("remove") ? Visibility.Visible : Visibility.Collapsed; } }
        public Visibility up_visibility { get { return Selectors.Contains("up") ? Visibility.Visible : Visibility.Collapsed; } }
        public Visibility down_visibility { get { return Selectors.Contains("down") ? Visibility.Visible : Visibility.Collapsed; } }
        public Visibility copy_visibility { get { return Selectors.Contains("copy") ? Visibility.Visible : Visibility.Collapsed; } }

        private plant Plant { get { return MainWindow.Plant; } }

        /// <summary>
        /// Set while the selection is changed by code, so only the user's choices are reported.
        /// </summary>
        bool selectingByCode = false;
        /// <summary>
        /// The selection the plant reads. A row the user picks becomes it only after the pick is
        /// reported, so the handler still sees the previous one.
        /// </summary>
        int selectedIndex = -1;

        public UserControl_List_Members()
        {
            InitializeComponent();
            // The buttons' bindings are resolved once Selectors is set from the markup.
            Loaded += (sender, e) => { this.DataContext = this; Refresh(); };
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                selectingByCode = true;
                theList.SelectedIndex = value;
                selectingByCode = false;
            }
        }

        /// <summary>
        /// Shows the list anew; the selection the old list drops is no pick, so it is kept.
        /// </summary>
        public void Refresh()
        {
            selectingByCode = true;
            theList.ItemsSource = null;
            theList.ItemsSource = ShowsReceiveblocks ? Plant.activeMember_RECEIVER?.Receiveblocks : Plant.Members;
            selectingByCode = false;
            SelectedIndex = (selectedIndex < theList.Items.Count) ? selectedIndex : -1;
        }

        public void MoveSelection(int index)
        {
            SelectedIndex = index;
            if (theList.SelectedItem != null) theList.ScrollIntoView(theList.SelectedItem);
        }

        /// <summary>
        /// The member a row stands for: the member itself, or for a receive block the member
        /// whose Id is the block's Id (null if there is none).
        /// </summary>
        private Member MemberOf(object item)
        {
            if (item is Receive_block)
            {
                int index;
                return Helpers.GetElementWithCertainId(Plant.Members, ((Receive_block)item).Id, out index) as Member;
            }
            return item as Member;
        }

        private void Report(string command, dynamic data1)
        {
            if (Callback_from_list != null) Callback_from_list(command, data1, null);
        }

        private void theList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (selectingByCode) return;
            Member member = MemberOf(theList.SelectedItem);
            if (member != null) Report("MemberAction_select", member);
            selectedIndex = theList.SelectedIndex;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            Report("add", null);
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            Receive_block block = theList.SelectedItem as Receive_block;
            if (block != null) Report("remove", block.Id);
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            Report("up", SelectedIndex);
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            Report("down", SelectedIndex);
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            Report("copy", null);
        }

        private void theList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Member member = MemberOf(theList.SelectedItem);
            if (e.LeftButton == MouseButtonState.Pressed && member != null)
            {
                DragdataMemberToMember dd = new DragdataMemberToMember {
                    dragged_member = member,
                    source = ShowsReceiveblocks ? "ReceiveblockSelector" : Name
                };
                DragDrop.DoDragDrop(theList, dd, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// A member dragged onto a row is reported with that row's member Id as target.
        /// </summary>
        private void theList_Drop(object sender, DragEventArgs e)
        {
            DragdataMemberToMember dd = e.Data.GetData(typeof(DragdataMemberToMember)) as DragdataMemberToMember;
            // The row holding the hit element, which may be a Run of its text.
            ListBoxItem row = ItemsControl.ContainerFromElement(theList, (DependencyObject)e.OriginalSource) as ListBoxItem;
            Member target = MemberOf(row?.DataContext);
            if (dd != null && target != null)
            {
                dd.target_id = target.Id;
                Report("MemberAction_dragdrop", dd);
            }
        }
    }
}
