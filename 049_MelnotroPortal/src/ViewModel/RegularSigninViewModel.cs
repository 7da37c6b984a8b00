/*
 * Handles user-name and password sign-in. The form fields drive CanLogin, and SignIn posts them as
 * JSON to one of two login endpoints under the portal proxy URL. On success it stores the session
 * id, saves the options and raises the success event. Stored options are read once in the
 * constructor, and the saved name and password are loaded only when sign-in at startup is enabled.
 * LoginInProgress blocks CanLogin while a request runs and is reset in a finally block on every
 * exit path.
 */
using System;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Utils;
using Melnotro.Portal.Class;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RT_ClientServerInterface;

namespace Melnotro.Portal.ViewModel
{
    /// <summary>
    /// User name and password sign-in, either against the portal's own accounts or, with
    /// MelnotroLiveSignin, through the other login endpoint.
    /// </summary>
    public class RegularSigninViewModel : BaseViewModel
    {
        string userName;
        SecureString password;
        bool autoSignin;
        bool melnotroLiveSignin;
        bool loginInprogress;

        /// <summary>
        /// The key the aggregate dialog uses to register and select this option.
        /// </summary>
        public override string SigninOptionName { get; } = "Regular";

        public RegularSigninViewModel()
        {
            // Writes the backing fields directly, so no change notifications fire during
            // construction.
            ReadOptions();
            ForgetPasswordCommand = new SimpleCommand(DoForgetPassword);
            SigninCommand = new AsyncCommand(SignIn);
        }

        public string UserName
        {
            get => userName;
            set
            {
                userName = value;
                OnPropertyChanged(nameof(UserName));
                OnPropertyChanged(nameof(CanLogin));
            }
        }

        public SecureString Password
        {
            get => password;
            set
            {
                password = value;
                OnPropertyChanged(nameof(password));
                OnPropertyChanged(nameof(CanLogin));
            }
        }

        public bool AutoSignin
        {
            get => autoSignin;
            set
            {
                autoSignin = value;
                OnPropertyChanged(nameof(AutoSignin));
            }
        }

        public bool MelnotroLiveSignin
        {
            get => melnotroLiveSignin;
            set
            {
                melnotroLiveSignin = value;
                OnPropertyChanged(nameof(MelnotroLiveSignin));
                OnPropertyChanged(nameof(CanForgetPassword));
            }
        }

        public bool CanForgetPassword => !MelnotroLiveSignin;

        /// <summary>
        /// Private; its setter raises CanLogin so the sign-in command is disabled while a request
        /// is in flight.
        /// </summary>
        bool LoginInProgress
        {
            get => loginInprogress;
            set
            {
                loginInprogress = value;
                OnPropertyChanged(nameof(CanLogin));
            }
        }

        public ICommand ForgetPasswordCommand { get; }
        public ICommand SigninCommand { get; }

        /// <summary>
        /// Needs a non-empty user name, a password of at least one character and no request in
        /// flight. A null Password makes the lifted comparison false.
        /// </summary>
        public override bool CanLogin =>
            !string.IsNullOrEmpty(UserName)
            && Password?.Length > 0
            && !LoginInProgress;



        public override async Task SignIn()
        {
            LoginInProgress = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // The SecureString is turned into plain text only for the JSON body, whose
                    // fields are UserName and Password.
                    var param = new { UserName, Password = Password.ToPassword() };
                    var requestContent = new StringContent(JObject.FromObject(param).ToString(), Encoding.UTF8, "application/json");
                    // MelnotroLiveSignin picks the alternate login endpoint; otherwise the regular
                    // one is used.
                    var requestUrl = MelnotroLiveSignin ? PortalProxyUrl + "/api/ids/MelnotroLiveLogin" : PortalProxyUrl + "/api/ids/RegularLogin";

                    HttpResponseMessage response;
                    try
                    {
                        // The wait cursor is reset in finally, so a thrown post does not leave it
                        // stuck.
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                        response = await client.PostAsync(requestUrl, requestContent);
                    }
                    finally
                    {
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    }

                    // On failure, the body is parsed as JSON and its additionalInfo code selects
                    // the message; a body that fails to parse gets the generic error. The method
                    // then returns with SessionId unchanged.
                    if (!response.IsSuccessStatusCode)
                    {
                        string errorMsg = await response.Content.ReadAsStringAsync();
                        try
                        {
                            JObject jContent = JObject.Parse(errorMsg);
                            switch (jContent?["additionalInfo"]?.ToString())
                            {
                                case "Client.IDS.InvalidCredentials":
                                    MessageBox.ShowError("登录失败, 用户名密码不匹配", "登录失败");
                                    break;
                                case "Client.IDS.UserNotExists":
                                    // If the user confirms, opens the signup page with the escaped
                                    // user name as the email parameter.
                                    if (MessageBox.ConfirmNoYes($"登录失败, 该AltiumLive账户尚未在DigiPCBA注册。 {Environment.NewLine}是否现在注册DigiPCBA账号?", "登录失败"))
                                    {
                                        ProcessHelper.SafeStartProcess(PortalProxyUrl + "/signup?email=" + Uri.EscapeDataString(UserName ?? string.Empty));
                                    }
                                    break;
                                case "Client.IDS.TooManyInvalidLoginAttempts":
                                    MessageBox.ShowError("登录失败, 太多次失败的登录尝试，请稍后再试", "登录失败");
                                    break;
                                default:
                                    MessageBox.ShowError("登录失败, 请检查您的输入是否正确", "登录失败");
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.ShowError("登录失败, 请检查您的输入是否正确", "登录失败");
                        }

                        return;
                    }

                    // Reads the body synchronously through Result and strips every double quote,
                    // so a body of "abc123" is stored as abc123.
                    SessionId = response.Content.ReadAsStringAsync().Result.Replace("\"", "");

                    // Options are saved only after a successful response, and before listeners are
                    // told of the login.
                    WriteOptions();
                    HandleLoginSucceeded();
                }
            }
            finally
            {
                // Also runs on the early error return and when an exception propagates to the
                // caller.
                LoginInProgress = false;
            }
        }

        void ReadOptions()
        {
            var reader = DXP.GlobalVars.Client
               .GetOptionsManager()
               .GetOptionsReader("MelnotroPortal", "");

            autoSignin = reader.ReadBoolean("Account", "SigninAtStartup", false);
            

            //remember melnotro live login preference
            melnotroLiveSignin = reader.ReadBoolean("Account", "MelnotroLiveSignin", false);

            // Credentials are loaded only when auto sign-in is on. Otherwise the fields stay null
            // and CanLogin stays false until the user types.
            if (autoSignin)
            {
                //only loads saved credentials when need it.
                userName = reader.ReadString("Account", "Username", "");
                
                var encryptedPassword=reader.ReadString("Account", "Password", "");
                // The stored string is decrypted and wrapped in a SecureString for the Password
                // property.
                password= EncryptUtil.DecryptPassword(encryptedPassword).ToSecurePassword();
            }
        }

        void WriteOptions()
        {
            IOptionsWriter writer = DXP.GlobalVars.Client
               .GetOptionsManager()
               .GetOptionsWriter("MelnotroPortal");

            // All three flags follow AutoSignin, so remembering the name and remembering the
            // password cannot be set separately here.
            writer.WriteBoolean("Account", "SigninAtStartup", AutoSignin);
            writer.WriteBoolean("Account", "RememberUsername", AutoSignin);
            writer.WriteBoolean("Account", "RememberPassword", AutoSignin);


            //remember melnotro live login preference
            writer.WriteBoolean("Account", "MelnotroLiveSignin", MelnotroLiveSignin);

            // With AutoSignin off, empty strings overwrite any previously saved user name and
            // password.
            writer.WriteString("Account", "Username", AutoSignin ? UserName : string.Empty);
            writer.WriteString("Account", "Password", AutoSignin ? EncryptUtil.EncryptPassword(Password.ToPassword()) : string.Empty);
            // Written as true after every successful login.
            writer.WriteBoolean("Account", "IAgree", true);
        }

        void DoForgetPassword()
        {
            // Opens the forgot-password page with the escaped user name; a null name becomes an
            // empty email parameter.
            ProcessHelper.SafeStartProcess(PortalProxyUrl + "/forgot-password?email=" + Uri.EscapeDataString(UserName ?? string.Empty));
        }
    }
}
