/*
 * Code-behind that copies the password box contents to and from the view model's SecureString
 * Password property.
 */
using System.Windows.Controls;
using System.Windows;
using Melnotro.Portal.ViewModel;
using Melnotro.Portal.Class;

namespace Melnotro.Portal.Views
{
    /// <summary>
    /// Interaction logic for RegularSigninView.xaml
    /// </summary>
    public partial class RegularSigninView : UserControl
    {
        private RegularSigninViewModel ViewModel => DataContext as RegularSigninViewModel;

        /// <summary>
        /// Initializes a new instace of RegularSigninView.
        /// </summary>
        public RegularSigninView()
        {
            InitializeComponent();
        }

        void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Each edit replaces the view model's password with the box's current SecureString,
            // which also refreshes CanLogin.
            ViewModel.Password = passwordBox.SecurePassword;
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the data context is set, fills the box from any password already loaded, such
            // as one restored for auto sign-in.
            passwordBox.Password = ViewModel?.Password.ToPassword() ?? string.Empty;
        }
    }
}
