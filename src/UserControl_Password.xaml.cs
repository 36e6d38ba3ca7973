using System.Windows;
using System.Windows.Controls;

namespace InterconnectMapper
{
    /// <summary>
    /// Takes the new login password, which "Store member settings" then makes the login password.
    /// </summary>
    public partial class UserControl_Password : UserControl
    {
        public UserControl_Password()
        {
            InitializeComponent();
        }

        private void thePassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            MainWindow.Plant.NewLoginpassword = thePassword.Password;
        }
    }
}
