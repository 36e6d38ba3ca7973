/*
 * An information window that binds to itself to show version, handoff and licensing state. Each
 * settable property stores its value and raises PropertyChanged, and the licensing text is derived
 * from IsLicensed rather than stored.
 */
using System.ComponentModel;
using System.Windows;

namespace InterconnectMapper
{
    public partial class Window_Info : Window, INotifyPropertyChanged
    {
        string _Version;
        public string Version { get { return _Version; } set { _Version = value; RaisePropertyChanged("Version"); } }
        
        string _Handoff;
        public string Handoff { get { return _Handoff; } set { _Handoff = value; RaisePropertyChanged("Handoff"); } }

        /// <summary>
        /// Computed on each read, so it depends on IsLicensed's setter to announce changes.
        /// </summary>
        public string Licensingstatus
        {
            get
            {
                if (IsLicensed == false) return "This installation of Interconnect Mapper has not been licensed";
                else return "This installation of Interconnect Mapper has been licensed";
            }
        }

        bool _IsLicensed;
        /// <summary>
        /// Also raising Licensingstatus makes bound views re-read the derived text, which would
        /// otherwise stay stale.
        /// </summary>
        public bool IsLicensed { get { return _IsLicensed; } set { _IsLicensed = value; RaisePropertyChanged("IsLicensed"); RaisePropertyChanged("Licensingstatus"); } }


        bool _LicensingAvailable;
        public bool LicensingAvailable { get { return _LicensingAvailable; } set { _LicensingAvailable = value; RaisePropertyChanged("LicensingAvailable"); } }

        public Window_Info()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this window's own properties.
            this.DataContext = this;
        }

        /// <summary>
        /// Event raised on PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        private void RaisePropertyChanged(string propertyName)
        {
            // The local copy ensures the null check and the call use the same delegate even if a
            // subscriber detaches in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
