/*
 * Common base for each sign-in method: subclasses supply the option name, the CanLogin rule and
 * SignIn, and call HandleLoginSucceeded after storing SessionId so that listeners can read it.
 * PortalProxyUrl is looked up lazily and cached once it is non-empty; an empty result is looked up
 * again on the next read.
 */
using System;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Utils;

namespace Melnotro.Portal.ViewModel
{
    public abstract class BaseViewModel : NotifyPropertyChangedBase
    {
        private string portalProxyUrl;

        public abstract string SigninOptionName { get; }
        public abstract bool CanLogin { get; }
        public string SessionId { get; set; }
        public event EventHandler OnLoginSucceeded;

        public abstract Task SignIn();

        protected string PortalProxyUrl
        {
            get
            {
                if (string.IsNullOrEmpty(portalProxyUrl))
                {
                    portalProxyUrl = DXP.GlobalVars.Portal.GetPRT_GlobalServiceUrl("PortalProxyServiceURL");
                }
                return portalProxyUrl;
            }
        }

        public void HandleLoginSucceeded()
        {
            OnLoginSucceeded?.Invoke(this, EventArgs.Empty);
        }

        public void SignUp()
        {
            // Opens the portal's signup page through the process helper.
            ProcessHelper.SafeStartProcess(PortalProxyUrl + "/signup");
        }
    }
}
