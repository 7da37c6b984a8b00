/*
 * Holds a password as a SecureString next to the Windows account name of the process's current
 * user, for a view to bind to.
 */
using System.Security;
using System.Security.Principal;
using Melnotro.Controls.Wpf;

namespace ComponentSync.Server.ViewModels
{
    public class AccountPasswordViewModel : NotifyPropertyChangedBase
    {
        public string UserName => WindowsIdentity.GetCurrent().Name;

        public SecureString Password { get; set; }
    }
}
