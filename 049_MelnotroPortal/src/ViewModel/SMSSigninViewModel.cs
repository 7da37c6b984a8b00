using System.Threading.Tasks;

namespace Melnotro.Portal.ViewModel
{
    /// <summary>
    /// Text message sign-in; it has no view to enter a number in, so it never signs in.
    /// </summary>
    public class SMSSigninViewModel : BaseViewModel
    {
        public override string SigninOptionName { get; } = "SMS";

        public override bool CanLogin => false;

        public override Task SignIn()
        {
            return Task.FromResult(0);
        }
    }
}
