/*
 * Code-behind for QR-code sign-in through an embedded WebBrowser control. After each page load, it
 * copies the QR image, found by its class attribute, into a native Image and updates the prompt. A
 * navigation to a URL that carries a code query parameter is cancelled, and the code is sent to
 * the view model's LoginUrl. A successful response becomes the session id and raises the
 * login-succeeded event. On each navigation, the browser's Silent property is turned on through
 * COM so that script error dialogs are suppressed.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using Melnotro.Portal.ViewModel;

namespace Melnotro.Portal.Views
{
    /// <summary>
    /// Interaction logic for WeChatSigninView.xaml
    /// </summary>
    public partial class WeChatSigninView : UserControl
    {
        public WeChatSigninView()
        {
            InitializeComponent();
        }

        private WeChatSigninViewModel ViewModel => DataContext as WeChatSigninViewModel;

        #region Event handlers

        private void WebBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Asks the document for the underlying browser object through the OLE service
            // provider; a null cast skips the step.
            IOleServiceProvider sp = webBrowser.Document as IOleServiceProvider;
            if (sp != null)
            {
                var IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                var IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                object webBrowser;
                sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                // Set by late-bound dispatch because the WPF control exposes no Silent property.
                webBrowser?.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.PutDispProperty, null, webBrowser, new object[] { true });
            }
        }



        private async void WebBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // Navigations without a code, such as loading the QR page itself, proceed normally.
            var code = HttpUtility.ParseQueryString(e.Uri.Query).Get("code");
            if (string.IsNullOrEmpty(code))
            {
                return;
            }

            // Cancelling stops the browser from loading the redirect target, so the view handles
            // the code itself.
            e.Cancel = true;

            //prepare wait ui
            SetLogcomplete();

            //signin
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // A thrown request error or timeout is handled in the catch below; a
                    // non-success status is handled in ValidateResponse.
                    HttpResponseMessage response = await client.GetAsync(ViewModel.LoginUrl + "?code=" + code);
                    ValidateResponse(response);
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                // Restores the scan prompt before showing the error, so the user can try scanning
                // again.
                labelDesc.Content = "请使用微信扫描二维码登录";
                Melnotro.Controls.Wpf.MessageBox.ShowError("登录失败", "登录失败");
            }
        }

        #endregion

        private void WebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            var test = ((mshtml.HTMLDocument)webBrowser.Document).getElementsByTagName("img");
            foreach (object elem in test)
            {
                var imgElem = elem as mshtml.IHTMLElement;
                if (imgElem != null)
                {
                    // Only img elements whose class attribute matches this string exactly are
                    // copied; if several match, the last one wins.
                    if (string.Equals(imgElem.getAttribute("className", 0), "qrcode lightBorder"))
                    {
                        var bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.UriSource = new Uri(imgElem.getAttribute("src", 0));
                        bitmap.EndInit();
                        qrImage.Source = bitmap;
                    }
                }
            }

            labelDesc.Content = "请使用微信扫描二维码登录";
            // Invoking an empty delegate at Render priority lets the label change draw before the
            // handler returns.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
        }

        #region Stuff

        /// <summary>
        /// COM declaration of the OLE service provider, used only to reach the browser object in
        /// WebBrowser_Navigated.
        /// </summary>
        [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        interface IOleServiceProvider
        {
            [return: MarshalAs(UnmanagedType.I4)]
            [PreserveSig]
            int QueryService([In] ref Guid guidService, [In] ref Guid riid, [MarshalAs(UnmanagedType.IDispatch)] out object ppvObject);
        }

        void SetLogcomplete()
        {
            labelDesc.Content = "正在为您登录, 请稍等...";
            // Same empty-delegate flush, so the waiting text appears before the request starts.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
        }

        void ValidateResponse(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                // A non-success status shows an error and leaves SessionId unchanged.
                Melnotro.Controls.Wpf.MessageBox.ShowError("登录失败, 请确保当前微信用户已绑定DigiPCBA账号", "登录失败");
                return;
            }

            // Every double quote is stripped from the body before it is stored. The event must
            // follow this assignment so that listeners read the new id.
            ViewModel.SessionId = response.Content.ReadAsStringAsync().Result.Replace("\"", "");
            ViewModel.HandleLoginSucceeded();
        }
        #endregion
    }
}
