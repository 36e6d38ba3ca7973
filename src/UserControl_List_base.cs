using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace InterconnectMapper
{
    /// <summary>
    /// Base of the dataset lists: shows the list a derived class names, applies the editor's
    /// actions to it and reports selections and checks through Callback_from_list.
    /// </summary>
    public abstract class UserControl_List_base : UserControl
    {
        public Func<string, dynamic, int> Callback_from_list = null;

        protected plant Plant { get { return MainWindow.Plant; } }

        protected abstract ListView View { get; }
        protected abstract ItemsControl Errors { get; }
        /// <summary>
        /// The shown list; null when nothing is active.
        /// </summary>
        protected abstract ObservableCollection<object> ShownList { get; }
        /// <summary>
        /// Inserts at position into the shown list; -1 appends.
        /// </summary>
        protected abstract void Insert(data_base dataset, int position);
        protected abstract void RemoveAt(int position);

        public void Redraw()
        {
            View.ItemsSource = null;
            View.ItemsSource = ShownList;
            Errors.ItemsSource = null;
        }

        public void MarkErrors(List<string> errors)
        {
            Errors.ItemsSource = errors;
        }

        /// <summary>
        /// Replace takes the selected entry's place, add inserts before it (at the end when none
        /// is selected), addAtEnd appends, and check reports the dataset's errors.
        /// </summary>
        public void Action_FromEditor(Tuple<object, EditbuttonActions> data)
        {
            data_base dataset = data.Item1 as data_base;
            if (dataset == null || ShownList == null) return;
            int index = View.SelectedIndex;
            switch (data.Item2)
            {
                case EditbuttonActions.ACTION_replace:
                    if (index < 0) return;
                    RemoveAt(index);
                    Insert(dataset, index);
                    break;
                case EditbuttonActions.ACTION_add:
                    Insert(dataset, index);
                    break;
                case EditbuttonActions.ACTION_addAtEnd:
                    Insert(dataset, -1);
                    break;
                case EditbuttonActions.ACTION_check:
                    dataset.CheckValidity();
                    Report("ErrorsFound", dataset.Errorlist);
                    return;
            }
            Redraw();
        }

        /// <summary>
        /// Up and down move the selected entry, which stays selected; cut removes it.
        /// </summary>
        public void Action_FromNavigator(NavigatorActions action)
        {
            int index = View.SelectedIndex;
            if (ShownList == null || index < 0) return;
            switch (action)
            {
                case NavigatorActions.ACTION_up:
                    index = Helpers.MoveMemberUp(ShownList, index);
                    break;
                case NavigatorActions.ACTION_down:
                    index = Helpers.MoveMemberDown(ShownList, index);
                    break;
                case NavigatorActions.ACTION_cut:
                    RemoveAt(index);
                    index = -1;
                    break;
            }
            Redraw();
            View.SelectedIndex = index;
        }

        /// <summary>
        /// The navigator buttons carry their action in Tag.
        /// </summary>
        protected void Navigator_Click(object sender, RoutedEventArgs e)
        {
            Action_FromNavigator((NavigatorActions)((Button)sender).Tag);
        }

        protected void Report(string command, dynamic data)
        {
            if (Callback_from_list != null) Callback_from_list(command, data);
        }

        protected void theView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (View.SelectedItem != null) Report("MemberAction_select", View.SelectedItem);
        }
    }
}
