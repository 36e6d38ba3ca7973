using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace InterconnectMapper
{
    public partial class UserControl_Editbuttons : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Receives the action of each clicked button; while it is null, clicks do nothing. Its
        /// return value is ignored.
        /// </summary>
        public Func<EditbuttonActions, int> callback = null;
        /// <summary>
        /// Each button is shown only if its name occurs in Selectors; otherwise it is collapsed and
        /// takes no space. "add" is looked up as a whole entry, since it also occurs in "addAtEnd".
        /// </summary>
        public Visibility replace_visibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (Selectors.Contains("replace")) return System.Windows.Visibility.Visible; else return System.Windows.Visibility.Collapsed;
            }
        }
        public Visibility add_visibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (Selectors.Split(',').Contains("add")) return System.Windows.Visibility.Visible; else return System.Windows.Visibility.Collapsed;
            }
        }
        public Visibility addatend_visibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (Selectors.Contains("addAtEnd")) return System.Windows.Visibility.Visible; else return System.Windows.Visibility.Collapsed;
            }
        }
        public Visibility check_visibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (Selectors.Contains("check")) return System.Windows.Visibility.Visible; else return System.Windows.Visibility.Collapsed;
            }
        }

        public string Selectors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                object value = GetValue(Selectors_Property);
                // The registered default is null, so an unset property reads as null, and the
                // control then shows Replace and Add.
                if (value == null) return "replace,add";
                return (string)value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(Selectors_Property, value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserControl_Editbuttons()
        {
            InitializeComponent();
            // Lets the bindings in the XAML resolve against this control's own visibility
            // properties.
            this.DataContext = this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _replace(object sender, RoutedEventArgs e)
        {
            if (callback != null) callback(EditbuttonActions.ACTION_replace);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _add(object sender, RoutedEventArgs e)
        {
            if (callback != null) callback(EditbuttonActions.ACTION_add);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _addAtEnd(object sender, RoutedEventArgs e)
        {
            if (callback != null) callback(EditbuttonActions.ACTION_addAtEnd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _check(object sender, RoutedEventArgs e)
        {
            if (callback != null) callback(EditbuttonActions.ACTION_check);
        }

        /// <summary>
        /// Holds button names such as "replace,add,check"; the visibility getters test whether
        /// each name occurs in the string.
        /// </summary>
        public static readonly DependencyProperty Selectors_Property = DependencyProperty.Register("Selectors", typeof(string), typeof(UserControl_Editbuttons),
            new PropertyMetadata(null, Selectors_Changed));

        /// <summary>
        /// A value set from markup bypasses the CLR setter; the visibility properties are raised
        /// here (an empty name stands for all of them), so the buttons follow every change.
        /// </summary>
        private static void Selectors_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UserControl_Editbuttons)d).OnPropertyChanged("");
        }


        public event PropertyChangedEventHandler PropertyChanged;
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
