/*
 * Serves as the base for input controls that expose their content as Value_string and report
 * changes through INotifyPropertyChanged. Derived controls override Value_string and call
 * InvokePropertyChanged from their own setters.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace InterconnectMapper
{
    public class UserControl_input_base : UserControl, INotifyPropertyChanged
    {        
        private bool _isOK;

        public UserControl_input_base()
        {
            _isOK = true;
            
        }
        

        #region events
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public virtual string Value_string
        {
            get { return ""; }
            set { }
        }

        /// <summary>
        /// Raises the notification on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsOK { get => _isOK; set { _isOK = value; InvokePropertyChanged(nameof(IsOK)); } }

    }
}
