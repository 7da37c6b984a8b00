using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Melnotro.Portal.Class
{
    /// <summary>
    /// Signs in with the login the user asked to remember, without a dialog.
    /// </summary>
    public class SavedLoginHelper
    {
        /// <summary>
        /// The session id of the remembered login; empty when no login is remembered or the portal
        /// refuses it.
        /// </summary>
        public string Login()
        {
            var reader = DXP.GlobalVars.Client
               .GetOptionsManager()
               .GetOptionsReader("MelnotroPortal", "");

            if (!reader.ReadBoolean("Account", "SigninAtStartup", false))
            {
                return string.Empty;
            }

            var userName = reader.ReadString("Account", "Username", "");
            var password = EncryptUtil.DecryptPassword(reader.ReadString("Account", "Password", ""));
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }

            var portalProxyUrl = DXP.GlobalVars.Portal.GetPRT_GlobalServiceUrl("PortalProxyServiceURL");
            var requestUrl = reader.ReadBoolean("Account", "MelnotroLiveSignin", false)
                ? portalProxyUrl + "/api/ids/MelnotroLiveLogin"
                : portalProxyUrl + "/api/ids/RegularLogin";

            using (HttpClient client = new HttpClient())
            {
                var param = new { UserName = userName, Password = password };
                var requestContent = new StringContent(JObject.FromObject(param).ToString(), Encoding.UTF8, "application/json");
                // Called on the UI thread, which waits for the answer.
                HttpResponseMessage response = client.PostAsync(requestUrl, requestContent).Result;
                if (!response.IsSuccessStatusCode)
                {
                    return string.Empty;
                }

                return response.Content.ReadAsStringAsync().Result.Replace("\"", "");
            }
        }
    }
}
