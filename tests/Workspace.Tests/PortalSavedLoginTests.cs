/*
 * Checks the saved-login helper against a portal served by an HttpListener on the loopback
 * address. The constructor scripts the options reader to return values from the account
 * dictionary, falling back to the caller's default. It also points the portal proxy service
 * address at that listener. Each theory case stores a remembered account, starts the listener and
 * serves exactly one request on a worker thread. It then compares the session the helper returns
 * and the path the request reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using DXP;
using Host;
using Interop;
using Melnotro.Portal.Class;
using Newtonsoft.Json.Linq;
using RT_ClientServerInterface;
using Xunit;

namespace Workspace.Tests
{
    public class PortalSavedLoginTests
    {
        /// <summary>
        /// Must match the prefix the listener registers, since the helper reaches the portal only
        /// through the proxy service address answered in the constructor.
        /// </summary>
        private const string Portal = "http://127.0.0.1:47821";
        private readonly PluginHost host = new PluginHost();
        private readonly Dictionary<string, object> account = new Dictionary<string, object>();

        public PortalSavedLoginTests()
        {
            var reader = HostObject.Create<IOptionsReader>();
            // args[1] is the option name and args[2] the caller's default, returned when the
            // account has no such key.
            HostObject.Answer(reader, "ReadBoolean", args => account.TryGetValue((string)args[1], out var value) ? value : args[2]);
            HostObject.Answer(reader, "ReadString", args => account.TryGetValue((string)args[1], out var value) ? value : args[2]);
            HostObject.Answer(host.Client.GetOptionsManager(), "GetOptionsReader", reader);
            // Any other service name gets an empty string.
            HostObject.Answer(GlobalVars.Portal, "GetPRT_GlobalServiceUrl", args => (string)args[0] == "PortalProxyServiceURL" ? Portal : "");
        }

        /// <summary>A portal on this machine that signs "ann" with password "pw" in.</summary>
        private static Task<string> ServeOneLogin(HttpListener listener)
        {
            // GetContext blocks until one request arrives, so it runs on a worker thread while the
            // test calls the helper.
            return Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                JObject login = JObject.Parse(body);
                bool known = (string)login["UserName"] == "ann" && (string)login["Password"] == "pw";
                context.Response.StatusCode = known ? 200 : 401;
                // A known login answers a JSON string holding the session. An unknown one answers
                // 401 with an error body, which the third case expects to turn into an empty
                // session.
                byte[] answer = Encoding.UTF8.GetBytes(known ? "\"S-42\"" : "{\"additionalInfo\":\"Client.IDS.InvalidCredentials\"}");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
                return context.Request.Url.AbsolutePath;
            });
        }

        [Theory]
        [InlineData("pw", false, "S-42", "/api/ids/RegularLogin")]
        [InlineData("pw", true, "S-42", "/api/ids/MelnotroLiveLogin")]
        [InlineData("wrong", false, "", "/api/ids/RegularLogin")]
        public void RememberedLoginSignsInWithTheStoredPassword(string password, bool liveAccount, string session, string path)
        {
            account["SigninAtStartup"] = true;
            account["MelnotroLiveSignin"] = liveAccount;
            account["Username"] = "ann";
            // Stored encrypted, since the helper reads the password back from options in that
            // form.
            account["Password"] = EncryptUtil.EncryptPassword(password);
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(Portal + "/");
                listener.Start();
                Task<string> served = ServeOneLogin(listener);

                Assert.Equal(session, new SavedLoginHelper().Login());
                // The live-account flag selects the endpoint path; a rejected password still
                // reaches the regular path.
                Assert.Equal(path, served.Result);
            }
        }

        [Fact]
        public void NothingRememberedMeansNoSessionAndNoRequest()
        {
            account["SigninAtStartup"] = false;
            account["Username"] = "ann";
            account["Password"] = EncryptUtil.EncryptPassword("pw");
            // No listener is started in this test, and the sign-at-startup flag being false gives
            // an empty session.
            Assert.Equal("", new SavedLoginHelper().Login());

            account["SigninAtStartup"] = true;
            // A stored password that is not in encrypted form also yields an empty session.
            account["Password"] = "not encrypted here";
            Assert.Equal("", new SavedLoginHelper().Login());
        }
    }
}
