/*
 * Serves as the common base for editor controls that show one dataset, whose kind is set by
 * TypeInEditor. Subclasses override Set, Get and InitManagers; the base versions do nothing, and
 * Get returns null. Action_FromEditbuttons matches the edit buttons' Func<EditbuttonActions, int>
 * callback. A check action validates the current dataset locally and publishes its errors through
 * ErrorList with a change notification; every other action is forwarded, together with the current
 * Get() result, to Callback_from_editor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.ComponentModel;


namespace InterconnectMapper
{
    public class UserControl_Editor_base: UserControl, INotifyPropertyChanged // enables 2-way GUI communication
    {
        public Func<Tuple<object, EditbuttonActions>, int> Callback_from_editor = null;
        public Type TypeInEditor = null;
        public new event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Stays null until the first check has run.
        /// </summary>
        private List<string> _ErrorList = null;

        public plant Plant
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return MainWindow.Plant;
            }
        }

        public Member activeMember
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Any other type, or an unset TypeInEditor, yields null.
                if (TypeInEditor == typeof(data_SENDER)) return Plant.activeMember_SENDER;
                if (TypeInEditor == typeof(data_RECEIVER)) return Plant.activeMember_RECEIVER;
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserControl_Editor_base()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void InitManagers()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Set(object theDataset)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual object Get()
        {
            return null;
        }

        public List<string> ErrorList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ErrorList;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ErrorList = value;
                OnPropertyChanged("ErrorList");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Action_FromEditbuttons(EditbuttonActions action)
        {
            if (action == EditbuttonActions.ACTION_check)
            {
                // run the sanity check; its errors are shown as the list's "ErrorsFound" shows them
                data_base ds = Get() as data_base;
                // If Get() returns null or something other than data_base, the check does nothing
                // and ErrorList keeps its previous value.
                if (ds != null)
                {
                    ds.CheckValidity();
                    // Assigning through the property raises PropertyChanged even when the same
                    // list instance is set again.
                    ErrorList = ds.Errorlist;
                }
            }
            else
            {
                // connect with the manager of 'add' and 'replace' in the mother window
                if (Callback_from_editor != null) Callback_from_editor(new Tuple<object, EditbuttonActions>(Get(), action));
            }
            // The constant 0 serves only to fit the int-returning callback type.
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
