/*
 * Gathers the three sign-in methods behind one dialog view model, keyed by each option's
 * SigninOptionName. Setting ActiveSigninOption swaps CurrentViewModel. SessionId, CanLogin and
 * both commands forward to whichever option is current. Login success and CanLogin changes from
 * every child are relayed upward, so the dialog needs to subscribe only here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Portal.Class;
using Newtonsoft.Json.Linq;

namespace Melnotro.Portal.ViewModel
{
    public class PortalSigninViewModel : NotifyPropertyChangedBase
    {
        IDictionary<string, BaseViewModel> supportedSigninOptions;
        string activeSigninOption;
        public event EventHandler OnLoginSucceeded;

        public PortalSigninViewModel()
        {
            supportedSigninOptions = new Dictionary<string, BaseViewModel>();
            WeChatSigninViewModel wechat = new WeChatSigninViewModel();
            // Dictionary.Add throws on a repeated key, so each option's SigninOptionName must be
            // unique.
            supportedSigninOptions.Add(wechat.SigninOptionName, wechat);
            RegularSigninViewModel regular = new RegularSigninViewModel();
            supportedSigninOptions.Add(regular.SigninOptionName, regular);
            SMSSigninViewModel sms = new SMSSigninViewModel();
            supportedSigninOptions.Add(sms.SigninOptionName, sms);

            foreach (var viewModel in supportedSigninOptions.Values)
            {
                // Relays with the child as sender, so handlers can tell which option succeeded.
                viewModel.OnLoginSucceeded += (o, e) => { OnLoginSucceeded?.Invoke(o, e); };
                viewModel.PropertyChanged += (sender, args) =>
                {
                    if (args?.PropertyName == nameof(CanLogin))
                    {
                        OnPropertyChanged(nameof(CanLogin));
                    }
                };
            }

            // Starts on the first option; the setter also fills CurrentViewModel and raises the
            // change notifications the view needs.
            ActiveSigninOption = wechat.SigninOptionName;
            SignupCommand = new SimpleCommand(DoSignUp);
            SigninCommand = new AsyncCommand(DoSignIn);
        }

        public BaseViewModel CurrentViewModel { get; set; }

        public string SessionId => CurrentViewModel?.SessionId;

        public bool CanLogin => CurrentViewModel?.CanLogin ?? false;

        public string ActiveSigninOption
        {
            get => activeSigninOption;
            set
            {
                activeSigninOption = value;
                // A name that matches no registered option throws KeyNotFoundException from the
                // indexer.
                CurrentViewModel = supportedSigninOptions[ActiveSigninOption];
                OnPropertyChanged(nameof(CurrentViewModel));
                OnPropertyChanged(nameof(CanLogin));
            }
        }

        public ICommand SignupCommand { get; }
        public ICommand SigninCommand { get; }

        void DoSignUp()
        {
            CurrentViewModel?.SignUp();
        }

        async Task DoSignIn()
        {
            await CurrentViewModel?.SignIn();
        }
    }
}
