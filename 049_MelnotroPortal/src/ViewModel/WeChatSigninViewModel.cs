using System.Threading.Tasks;

namespace Melnotro.Portal.ViewModel
{
    /// <summary>
    /// QR code sign-in: the code the portal's QR page redirects to after a scan is exchanged at
    /// LoginUrl for a session.
    /// </summary>
    public class WeChatSigninViewModel : BaseViewModel
    {
        public override string SigninOptionName { get; } = "WeChat";

        /// <summary>
        /// The scan signs in, not the sign-in button.
        /// </summary>
        public override bool CanLogin => false;

        public string LoginUrl => PortalProxyUrl + "/api/ids/WeChatLogin";

        public override Task SignIn()
        {
            return Task.FromResult(0);
        }
    }
}
