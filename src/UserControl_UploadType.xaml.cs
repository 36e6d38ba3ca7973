/*
 * A clickable label whose text cycles through four upload-type values; each mouse press on theType
 * advances it and raises PropertyChanged for UploadType.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;

namespace InterconnectMapper
{
    /// <summary>
    /// Interaction logic for UserControl_UploadType.xaml
    /// </summary>
    public partial class UserControl_UploadType : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty UploadType_Property = DependencyProperty.Register("UploadType", typeof(string), typeof(UserControl_UploadType));
        /// <summary>
        /// The value is kept in theType's Content rather than a backing field, and the getter gives
        /// null when Content holds something other than a string.
        /// </summary>
        public string UploadType { get { return theType.Content as string; } set { theType.Content = value; InvokePropertyChanged("UploadType"); } }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged
        public UserControl_UploadType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unmatched values, including null and UploadType4 itself, fall to default, so the cycle
        /// wraps: Stateless, Stateful, UploadType3, UploadType4, Stateless.
        /// </summary>
        private void theType_MouseDown(object sender, MouseButtonEventArgs e)
        {
            switch (UploadType)
            {
                case "Stateless": UploadType = "Stateful"; break;
                case "Stateful": UploadType = "UploadType3"; break;
                case "UploadType3": UploadType = "UploadType4"; break;
                default: UploadType = "Stateless"; break;
            }
        }
    }
}
