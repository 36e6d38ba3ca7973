/*
 * A WPF selector control that shows one button per data-element category and tracks which category
 * is chosen. Which buttons appear comes from the Selectors string: each *_visibility getter checks
 * whether that category's string from dataElement occurs in it. Which button looks chosen comes
 * from Selected: each *_selected getter compares it for equality with the same string. A Clk_*
 * handler first sets Selected, whose setter raises change notices for every visibility and
 * selection property so the bound buttons refresh. It then calls the host-supplied Clicked
 * handler, passing the category string as sender. The control is its own DataContext, so its
 * markup binds straight to these properties.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace InterconnectMapper
{
    public partial class UserControl_Typeselect : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given property name. When nothing has subscribed, the
        /// call does nothing.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Backing store for Selected. It holds the category string of the chosen button, which the
        /// *_selected getters compare by ordinal string equality.
        /// </summary>
        string _Selected;
        /// <summary>
        /// The setter stores the value without comparing it to the old one, then raises both the
        /// visibility and the selected notice of every category. Each button therefore re-reads its
        /// state, even when the same category is clicked twice.
        /// </summary>
        public string Selected { get { return _Selected; } set { _Selected = value; 
                
                // A new category needs both of its names added to this list, and its visibility
                // name added to the Selectors setter. Otherwise its button will not refresh when
                // either value changes.
                NotifyPropertyChanged("Int_visibility"); 
                NotifyPropertyChanged("Int_selected");
                NotifyPropertyChanged("Float_visibility");
                NotifyPropertyChanged("Float_selected");
                NotifyPropertyChanged("AM_visibility");
                NotifyPropertyChanged("AM_selected");
                NotifyPropertyChanged("LM_visibility");
                NotifyPropertyChanged("LM_selected");
                NotifyPropertyChanged("Index_visibility");
                NotifyPropertyChanged("Index_selected");
                NotifyPropertyChanged("IndexWriteable_visibility");
                NotifyPropertyChanged("IndexWriteable_selected");
                NotifyPropertyChanged("Bitfield_visibility");
                NotifyPropertyChanged("Bitfield_selected");
                NotifyPropertyChanged("Bool_visibility");
                NotifyPropertyChanged("Bool_selected");
                NotifyPropertyChanged("Disabled_visibility");
                NotifyPropertyChanged("Disabled_selected");
                NotifyPropertyChanged("Grouplength_visibility");
                NotifyPropertyChanged("Grouplength_selected");
                NotifyPropertyChanged("Datatype_visibility");
                NotifyPropertyChanged("Datatype_selected");
                NotifyPropertyChanged("Endianness_visibility");
                NotifyPropertyChanged("Endianness_selected");
                NotifyPropertyChanged("FactorOffset_visibility");
                NotifyPropertyChanged("FactorOffset_selected");
                NotifyPropertyChanged("String_visibility");
                NotifyPropertyChanged("String_selected");
                NotifyPropertyChanged("IPaddress_visibility");
                NotifyPropertyChanged("IPaddress_selected");
                NotifyPropertyChanged("FunctionCodeRead_visibility");
                NotifyPropertyChanged("FunctionCodeRead_selected");
                NotifyPropertyChanged("FunctionCodeWrite_visibility");
                NotifyPropertyChanged("FunctionCodeWrite_selected");
                NotifyPropertyChanged("Errorvalue_visibility");
                NotifyPropertyChanged("Errorvalue_selected");
                NotifyPropertyChanged("Hilobytesread_visibility");
                NotifyPropertyChanged("Hilobytesread_selected");
            } 
        }

        /// <summary>
        /// Registered as a dependency property so a host can set the visible categories in XAML or
        /// through a binding. The default is null, which the getter maps to allDataElementTypes.
        /// </summary>
        public static readonly DependencyProperty Selectors_Property = DependencyProperty.Register("Selectors", typeof(string), typeof(UserControl_Typeselect),
            new PropertyMetadata(null, Selectors_Changed));

        /// <summary>
        /// A value set from markup or a binding bypasses the CLR setter; the properties are raised
        /// here (an empty name stands for all of them), so the buttons follow every change.
        /// </summary>
        private static void Selectors_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UserControl_Typeselect)d).NotifyPropertyChanged("");
        }
        public string Selectors
        {
            get
            {
                object value = GetValue(Selectors_Property);
                // Null is the metadata default and means no selector string has been given. Only
                // then is allDataElementTypes returned, so an unconfigured control shows the
                // buttons whose strings occur in that value, the Int button among them.
                if (value == null)
                    return dataElement.allDataElementTypes;
                else return (string)value;
                
            }
            set
            {
                // SetValue fires Selectors_Changed when the value differs from the current one. A
                // set through here therefore sends the all-properties notice first, then the
                // per-name visibility notices below. Selection state does not depend on Selectors,
                // so no *_selected names are raised.
                SetValue(Selectors_Property, value);
                NotifyPropertyChanged("Int_visibility");
                NotifyPropertyChanged("Float_visibility");
                NotifyPropertyChanged("AM_visibility");
                NotifyPropertyChanged("LM_visibility");
                NotifyPropertyChanged("Index_visibility");
                NotifyPropertyChanged("IndexWriteable_visibility");
                NotifyPropertyChanged("Bitfield_visibility");
                NotifyPropertyChanged("Bool_visibility");
                NotifyPropertyChanged("Disabled_visibility");
                NotifyPropertyChanged("Grouplength_visibility");
                NotifyPropertyChanged("Datatype_visibility");
                NotifyPropertyChanged("Endianness_visibility");
                NotifyPropertyChanged("FactorOffset_visibility");
                NotifyPropertyChanged("String_visibility");
                NotifyPropertyChanged("IPaddress_visibility");
                NotifyPropertyChanged("FunctionCodeRead_visibility");
                NotifyPropertyChanged("FunctionCodeWrite_visibility");
                NotifyPropertyChanged("Errorvalue_visibility");
                NotifyPropertyChanged("Hilobytesread_visibility");
            }
        }


        /// <summary>
        /// Holds the handler the host supplies; as a dependency property it can be bound in markup.
        /// The Clk_* methods call it directly with a string as sender and null event arguments, so
        /// a handler must read the category from sender and not use e.
        /// </summary>
        public static readonly DependencyProperty Clicked_Property = DependencyProperty.Register("Clicked", typeof(RoutedEventHandler), typeof(UserControl_Typeselect));
        public RoutedEventHandler Clicked
        {
            get
            {
                return (RoutedEventHandler)GetValue(Clicked_Property);

            }
            set
            {
                SetValue(Clicked_Property, value);
            }
        }

        public UserControl_Typeselect()
        {
            InitializeComponent();
            // DataContext is set to the control itself after InitializeComponent, so the bindings
            // in its markup resolve against the properties below.
            DataContext = this;
            // Starts with the allDataElementTypes category chosen. This runs the Selected setter,
            // which raises every notice now that the bindings exist.
            Selected = dataElement.allDataElementTypes;
        }

        /// <summary>
        /// Uses String.Contains, a case-sensitive ordinal substring test, so one Selectors string
        /// can name several categories. For example, a Selectors value made by joining
        /// allIndexDatatypes and Endianness makes Index_visibility and Endianness_visibility
        /// Visible. Any other button shows only if its string also occurs inside that joined text.
        /// Collapsed, unlike Hidden, removes the button from layout.
        /// </summary>
        public Visibility Int_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allDataElementTypes) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        /// <summary>
        /// True only for an exact match. The constructor sets this value, so this is the initial
        /// selection.
        /// </summary>
        public bool Int_selected
        {
            get
            {

                return Selected == dataElement.allDataElementTypes;

            }
        }
        /// <summary>
        /// Order matters here: Selected is updated first, so when Clicked runs the *_selected
        /// properties already report the new category.
        /// </summary>
        void Clk_int(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allDataElementTypes;
            Clicked(dataElement.allDataElementTypes, null);
        }

        /// <summary>
        /// allIndexDatatypes is tested independently of allIndexDatatypesWriteable. If one of these
        /// strings occurs inside the other, a Selectors value holding the longer one shows both
        /// buttons.
        /// </summary>
        public Visibility Index_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allIndexDatatypes) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Index_selected
        {
            get
            {

                return Selected == dataElement.allIndexDatatypes;

            }
        }
        void Clk_index(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allIndexDatatypes;
            Clicked(dataElement.allIndexDatatypes, null);
        }

        public Visibility IndexWriteable_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allIndexDatatypesWriteable) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        /// <summary>
        /// Equality is used here, unlike the visibility test. Holding the longer string therefore
        /// never marks a shorter, contained category as selected.
        /// </summary>
        public bool IndexWriteable_selected
        {
            get
            {

                return Selected == dataElement.allIndexDatatypesWriteable;

            }
        }
        /// <summary>
        /// Passes the same constant it stores, so the sender the host receives and the value of
        /// Selected agree.
        /// </summary>
        void Clk_indexWriteable(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allIndexDatatypesWriteable;
            Clicked(dataElement.allIndexDatatypesWriteable, null);
        }

        public Visibility Float_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allDataElementTypesFloat) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Float_selected
        {
            get
            {

                return Selected == dataElement.allDataElementTypesFloat;

            }
        }
        /// <summary>
        /// Same pattern as the other handlers: store the float category, then report it through
        /// Clicked.
        /// </summary>
        void Clk_float(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allDataElementTypesFloat;
            Clicked(dataElement.allDataElementTypesFloat, null);
        }

        public Visibility AM_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allDataElementTypesAM) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool AM_selected
        {
            get
            {

                return Selected == dataElement.allDataElementTypesAM;

            }
        }
        /// <summary>
        /// Clicking the button that is already selected sets the same value again. The setter still
        /// raises all notices, and Clicked is still invoked.
        /// </summary>
        void Clk_AM(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allDataElementTypesAM;
            Clicked(dataElement.allDataElementTypesAM, null);
        }

        public Visibility LM_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allDataElementTypesLM) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool LM_selected
        {
            get
            {

                return Selected == dataElement.allDataElementTypesLM;

            }
        }
        void Clk_LM(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allDataElementTypesLM;
            Clicked(dataElement.allDataElementTypesLM, null);
        }

        /// <summary>
        /// Bitfield buttons appear only when allDataElementTypesBitfield occurs somewhere in
        /// Selectors, whatever other text surrounds it.
        /// </summary>
        public Visibility Bitfield_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allDataElementTypesBitfield) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Bitfield_selected
        {
            get
            {

                return Selected == dataElement.allDataElementTypesBitfield;

            }
        }
        void Clk_bitfield(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allDataElementTypesBitfield;
            Clicked(dataElement.allDataElementTypesBitfield, null);
        }

        public Visibility Bool_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allDataElementTypesBool) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Bool_selected
        {
            get
            {

                return Selected == dataElement.allDataElementTypesBool;

            }
        }
        void Clk_bool(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allDataElementTypesBool;
            Clicked(dataElement.allDataElementTypesBool, null);
        }

        /// <summary>
        /// The disabled category is an ordinary button here. Whether it appears depends only on
        /// Selectors containing allDataElementTypeDisabled.
        /// </summary>
        public Visibility Disabled_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.allDataElementTypeDisabled) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Disabled_selected
        {
            get
            {

                return Selected == dataElement.allDataElementTypeDisabled;

            }
        }
        /// <summary>
        /// Reports allDataElementTypeDisabled through Clicked like any other category, leaving its
        /// meaning to the host.
        /// </summary>
        void Clk_Disabled(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.allDataElementTypeDisabled;
            Clicked(dataElement.allDataElementTypeDisabled, null);
        }

        /// <summary>
        /// From here on, the categories use dataElement members other than the all* type lists, but
        /// the same substring test applies. A Selectors string may mix both kinds.
        /// </summary>
        public Visibility Grouplength_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.Grouplength) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Grouplength_selected
        {
            get
            {

                return Selected == dataElement.Grouplength;

            }
        }
        void Clk_Grouplength(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.Grouplength;
            Clicked(dataElement.Grouplength, null);
        }

        public Visibility Datatype_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.Datatype) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Datatype_selected
        {
            get
            {

                return Selected == dataElement.Datatype;

            }
        }
        void Clk_Datatype(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.Datatype;
            Clicked(dataElement.Datatype, null);
        }

        /// <summary>
        /// Shown when the Endianness string occurs in Selectors. Its selected state below is
        /// independent of which data-type category was chosen before.
        /// </summary>
        public Visibility Endianness_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.Endianness) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Endianness_selected
        {
            get
            {

                return Selected == dataElement.Endianness;

            }
        }
        void Clk_Endianness(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.Endianness;
            Clicked(dataElement.Endianness, null);
        }

        public Visibility FactorOffset_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.FactorOffset) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool FactorOffset_selected
        {
            get
            {

                return Selected == dataElement.FactorOffset;

            }
        }
        void Clk_FactorOffset(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.FactorOffset;
            Clicked(dataElement.FactorOffset, null);
        }

        /// <summary>
        /// dataElement.String is a member of dataElement, not System.String. The Contains call is
        /// the instance method on the Selectors text.
        /// </summary>
        public Visibility String_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.String) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool String_selected
        {
            get
            {

                return Selected == dataElement.String;

            }
        }
        void Clk_String(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.String;
            Clicked(dataElement.String, null);
        }

        /// <summary>
        /// Shown when the IPaddress string occurs in Selectors, by the same substring test as the
        /// other categories.
        /// </summary>
        public Visibility IPaddress_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.IPaddress) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool IPaddress_selected
        {
            get
            {

                return Selected == dataElement.IPaddress;

            }
        }
        void Clk_IPaddress(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.IPaddress;
            Clicked(dataElement.IPaddress, null);
        }

        /// <summary>
        /// Read and write function codes are separate categories with separate buttons. Each is
        /// tested against Selectors and Selected on its own.
        /// </summary>
        public Visibility FunctionCodeRead_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.FunctionCodeRead) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool FunctionCodeRead_selected
        {
            get
            {

                return Selected == dataElement.FunctionCodeRead;

            }
        }
        void Clk_FunctionCodeRead(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.FunctionCodeRead;
            Clicked(dataElement.FunctionCodeRead, null);
        }

        /// <summary>
        /// Visible independently of the read variant above: a Selectors string may contain either
        /// one, both, or neither.
        /// </summary>
        public Visibility FunctionCodeWrite_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.FunctionCodeWrite) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool FunctionCodeWrite_selected
        {
            get
            {

                return Selected == dataElement.FunctionCodeWrite;

            }
        }
        void Clk_FunctionCodeWrite(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.FunctionCodeWrite;
            Clicked(dataElement.FunctionCodeWrite, null);
        }

        /// <summary>
        /// Error value buttons follow the same rule: visible when dataElement.Errorvalue occurs in
        /// Selectors.
        /// </summary>
        public Visibility Errorvalue_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.Errorvalue) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Errorvalue_selected
        {
            get
            {

                return Selected == dataElement.Errorvalue;

            }
        }
        void Clk_Errorvalue(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.Errorvalue;
            Clicked(dataElement.Errorvalue, null);
        }

        /// <summary>
        /// The last category. Its names are also the last raised in the Selected and Selectors
        /// setters, so a category added after it needs entries in both of those lists.
        /// </summary>
        public Visibility Hilobytesread_visibility
        {
            get
            {

                return Selectors.Contains(dataElement.Hilobytesread) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public bool Hilobytesread_selected
        {
            get
            {

                return Selected == dataElement.Hilobytesread;

            }
        }
        /// <summary>
        /// Sets Selected before calling Clicked, like every handler above, so the host sees the
        /// updated selection.
        /// </summary>
        void Clk_Hilobytesread(object sender, System.Windows.RoutedEventArgs e)
        {
            Selected = dataElement.Hilobytesread;
            Clicked(dataElement.Hilobytesread, null);
        }
    }
}
