/*
 * Wraps every remote call the application makes behind one shared RestClient: the main API reached
 * through resource-defined endpoints, a drive service reached through KENESTO_BASE_URL, a local
 * adapter on localhost, and external hub and OAuth endpoints. Each call builds a RestRequest and
 * funnels it through ExecuteRequest, which logs with secrets masked, maps HTTP status codes to
 * typed exceptions, and optionally deserializes JSON into models. Main API calls carry the access
 * token held in _token as a query parameter. That token is set by Autorize or
 * ExchangeCodeForTokens, which also cache it per login, or is reloaded from that cache by
 * GetToken. Drive calls instead need the session token that LoginSelsaRixDrive stores, and they
 * swallow failures into null results. Methods that target another host change the client's base
 * URL and put the old one back in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using SelsaRix.InternalLogger;
using SelsaRix.GarmeTia.Models;
using SelsaRix.GarmeTia.Models.SelsaRixDrive;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.GarmeTia.Models.SelsaRixGraph;
using SelsaRix.GarmeTia.Models.SelsaRixPartNumber;
using SelsaRix.GarmeTia.Models.Property;
using SelsaRix.GarmeTia.Models.View;
using RestSharp;

namespace SelsaRix.GarmeTia
{
    public class SelsaRixWebService
    {
        /// <summary>
        /// Sets process-wide Json.NET defaults when the type is first used: null members are left
        /// out of the JSON, and enums are written as camel-cased strings. These settings apply to
        /// every JsonConvert call in the process that passes no explicit settings, including the
        /// deserialization in ExecuteRequest&lt;T&gt;.
        /// </summary>
        static SelsaRixWebService()
        {
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                Converters = { new StringEnumConverter() { CamelCaseText = true } }

            };
        }

        private string _login;
        private string _password;
        /// <summary>
        /// Main API access token. Every endpoint method reads this field directly and puts it in
        /// the query string. Only Autorize, ExchangeCodeForTokens and GetToken assign it, through
        /// the Token property.
        /// </summary>
        private string _token;

        /// <summary>
        /// Host for every drive-service call. LoginSelsaRixDrive overwrites it, and the new value
        /// stays in effect for all later check-in, check-out, version and download calls on this
        /// instance.
        /// </summary>
        private string KENESTO_BASE_URL = "https://app.kenesto.com/";

        #region Web Service API Controller URL Definitions
        /// <summary>
        /// Relative drive-service routes resolved against KENESTO_BASE_URL. In each format, {0}
        /// takes the URL-escaped session token, and the later slots take ids and user data in the
        /// order listed in the query string. The first two routes have no placeholders because they
        /// carry their data in a JSON body.
        /// </summary>
        private readonly string Kenesto_API_Auth = @"Kenesto.Web.API/Access.svc/AuthenticateUser/YOUR_KENESTO_APP_ID";
        private readonly string Kenesto_API_Login = @"Kenesto.Web.API/Access.svc/LoginToOrganization";
        private readonly string Kenesto_API_ListVersions = @"Kenesto.Web.API/KDocuments.svc/RetrieveFileVersions?t={0}&fid={1}&ud={2}";
        private readonly string Kenesto_API_CheckIn = @"Kenesto.Web.API/KDocuments.svc/CheckIn?t={0}";
        private readonly string Kenesto_API_CheckOut = @"Kenesto.Web.API/KDocuments.svc/CheckOut?t={0}&did={1}&ud={2}";
        private readonly string Kenesto_API_CheckOutMultiple = @"Kenesto.Web.API/KDocuments.svc/CheckOutMultiple?t={0}&ud={1}";
        private readonly string Kenesto_API_CheckInMultiple = @"Kenesto.Web.API/KDocuments.svc/CheckInMultiple?t={0}";
        /// <summary>
        /// Slots are t, oi, fc and ud. RetrieveObjectInfo passes the object id for oi, the fixed
        /// text "DOCUMENT" for fc, and the caller's userData for ud.
        /// </summary>
        private readonly string Kenesto_API_RetrieveObject = @"Kenesto.Web.API/KDocuments.svc/RetrieveObjectInfo?t={0}&oi={1}&fc={2}&ud={3}";
        private readonly string Kenesto_API_DownloadFile = @"Kenesto.Web.API/KDocuments.svc/DownloadFile?t={0}&fid={1}";
        #endregion

        /// <summary>
        /// Builds the one RestClient that every method in this class shares. A null or empty
        /// baseURL falls back to the configured default. The value goes straight into the
        /// RestClient constructor, so it is not checked by the BaseURL setter.
        /// </summary>
        public SelsaRixWebService(string login, string password, string baseURL)
        {
            Log.Debug($"SelsaRixWebService. ctor(). baseURL:'{baseURL}'");
            //Use this to make sure we can communicate with Service Endpoints configured in TLS 1.2
            ServicePointManager.Expect100Continue = true;
            // ServicePointManager settings are static, so this switches the whole process to TLS
            // 1.2, not just this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            Login = login;
            Password = password;
            // An empty string is treated like null here, so both select the resource default.
            baseURL = !string.IsNullOrEmpty(baseURL) ? baseURL : Properties.Resources.API_v1_BaseUrl;
            var proxy = WebRequest.GetSystemWebProxy();
            _restClient = new RestClient(baseURL);
            // 20 * 60 * 1000 = 1,200,000 ms, so one request may run for up to twenty minutes
            // before RestSharp gives up.
            _restClient.Timeout = 20 * 60 * 1000;
            _restClient.Proxy = proxy;
        }

        /// <summary>
        /// Copies the user login, user password and API URL from a configuration model into the
        /// main constructor, including its base-URL fallback.
        /// </summary>
        public SelsaRixWebService(ConfigurationStore.Models.ConfigurationModel cfg) : this(cfg.UserLogin, cfg.UserPassword, cfg.UrlApi)
        {

        }

        public string Login
        {
            get { return _login; }
            set { _login = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Reads and writes the base URL of the shared client. Many methods save this value, point
        /// it at another host, and restore it in a finally block, so any call made in between goes
        /// to the temporary host.
        /// </summary>
        public string BaseURL
        {
            get
            {
                return _restClient?.BaseUrl.ToString();
            }
            set
            {
                // Accepts a value only if one of the two Utils checks passes; otherwise it throws
                // ArgumentException before the client changes. A null or malformed value therefore
                // never reaches new Uri.
                if (!Utils.CheckHTTPURL(value) && !Utils.CheckHTTPSURL(value))
                    throw new ArgumentException("Invalid argument", "baseURL");
                _restClient.BaseUrl = new Uri(value);
            }
        }

        /// <summary>
        /// Setter is protected, so outside callers can only obtain a token through Autorize,
        /// ExchangeCodeForTokens or GetToken.
        /// </summary>
        public string Token
        {
            get { return _token; }
            protected set
            {
                _token = value;
            }
        }

        /// <summary>
        /// Local expiry time of the current token. Until a token is loaded it stays at
        /// DateTime.MinValue, which IsTokenValid always reports as expired.
        /// </summary>
        public DateTime TokenExparationTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Readonly, so the client instance is fixed for the object's lifetime, but its BaseUrl is
        /// changed by the BaseURL property.
        /// </summary>
        protected readonly RestClient _restClient;

        /// <summary>
        /// Standard JSON request used by most endpoint methods. Methods that need other headers,
        /// such as form-encoded, XML, multipart or bearer-auth requests, build their RestRequest
        /// directly instead.
        /// </summary>
        protected RestRequest InitRequest(string url, Method method = Method.GET)
        {
            var request = new RestRequest(url, method);
            request.RequestFormat = DataFormat.Json; // XML, JSON
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            return request;
        }

        /// <summary>
        /// Central executor. It logs the request with secrets masked, runs it synchronously, and
        /// returns the raw body for 200 or 201. For any other status it throws:
        /// APIUnauthorizedException for 401 and for credential messages, APILicenseException for
        /// license messages, and APIException otherwise. It is virtual, and ExecuteRequest&lt;T&gt;
        /// calls it, so an override changes the behavior of every typed call too.
        /// </summary>
        protected virtual string ExecuteRequest(RestRequest request)
        {
            // Masks the token query value for the log only, up to the next & or space. For
            // example, "x?token=abc&y=1" is logged as "x?token=...&y=1". The request that is sent
            // is unchanged.
            var url = $"{request.Method}:{_restClient.BaseUrl}{Regex.Replace(request.Resource, "token=[^& ]*", "token=...")}";
            // Only a RequestBody parameter is logged. Form fields such as the username and
            // password that Autorize adds with AddParameter are not request bodies, so they never
            // reach this log line.
            var body = request.Parameters.Where(p => p.Type == ParameterType.RequestBody).FirstOrDefault()?.Value ?? string.Empty;
            // Case-insensitive mask of a JSON "password" member, so {"Password":"p"} is logged as
            // "password":"...".
            var loggedBody = Regex.Replace(body.ToString(), "(?i)\"password\"\\s*:\\s*\"[^\"]*\"", "\"password\":\"...\"");
            IRestResponse response;
            try
            {
                Log.Info("SelsaRixWebService. ExecuteRequest(). Execution. url:'{0}'. body:'{1}'.", url, loggedBody);
                response = _restClient.Execute(request);
                // Masks any JSON member whose name ends in token. For example,
                // "access_token":"abc" becomes "access_token":"...". The mask matches only when no
                // spaces surround the colon.
                var content = Regex.Replace(response.Content, "token\"\\:\"[^\",]*\"", "token\":\"...\"");
                Log.Info("Log.Info SelsaRixWebService. ExecuteRequest(). Response:'{0}'. status:'{1}'. content:'{2}'. message:'{3}'",
                    url, response.StatusCode, content, response.ErrorMessage);
            }
            catch (Exception ex)
            {
                // Exceptions thrown while sending or logging are logged and rethrown as
                // APIException, so callers only have to handle the API exception types.
                Log.Error(ex, "SelsaRixWebService. ExecuteRequest(). Execution Error:'{0}'. url:'{1}'", ex.Message, url);
                throw new APIException(ex, "Execution Error:'{0}'. url:'{1}'", ex.Message, url);
            }

            var exceptionMessage = "Request execution error";
            // Only 200 and 201 count as success. Any other status, including 204, ends in an
            // exception.
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.Created:
                    return response.Content;
                // Builds the 401 message from the transport exception text if there is one,
                // otherwise from the server's error body. The body's message field wins over its
                // error field. When neither source has text, the message stays "Authorization
                // error".
                case HttpStatusCode.Unauthorized:
                    {
                        exceptionMessage = "Authorization error";
                        string errMessage = "";
                        if (response.ErrorException != null && !string.IsNullOrEmpty(response.ErrorException.Message))
                        {
                            errMessage = response.ErrorException.Message;
                        }
                        else
                        {
                            var err = JSONSerializaer.Deserialize<ResponseImportError>(response.Content);
                            if (err != null)
                            {
                                errMessage = !string.IsNullOrEmpty(err.message) ? err.message : err.error;
                            }
                        }
                        if (!string.IsNullOrEmpty(errMessage))
                        {
                            exceptionMessage = $"{exceptionMessage}:\n'{errMessage}'";
                        }
                        Log.Error($"Unauthorized request. url:'{url}'. exception:'{exceptionMessage}'");
                        throw new APIUnauthorizedException(exceptionMessage);
                    }
                default:
                    // Placeholder order differs from argument order: {0} is the URL, {1} the
                    // status, {2} the body and {3} the RestSharp error. This full text is only
                    // logged, because the lines below replace it.
                    exceptionMessage = @"Request execution error. status:'{1}'. message:'{3}'. url:'{0}'. content:'{2}'.";
                    exceptionMessage = string.Format(exceptionMessage, url, response.StatusCode, response.Content, response.ErrorMessage);
                    Log.Warn(exceptionMessage);
                    // The thrown message is the transport exception text if present, otherwise the
                    // server's message or error field. The detailed logged text is kept only when
                    // the body yields neither.
                    if (response.ErrorException != null && !string.IsNullOrEmpty(response.ErrorException.Message))
                    {
                        exceptionMessage = response.ErrorException.Message;
                    }
                    else
                    {
                        var err = JSONSerializaer.Deserialize<ResponseImportError>(response.Content);
                        if (err != null)
                        {
                            exceptionMessage = !string.IsNullOrEmpty(err.message) ? err.message : err.error ?? exceptionMessage;
                        }
                    }
                    // Keyword checks are case-sensitive. "The credentials are invalid" maps to the
                    // resource credential message, but "Invalid credentials" has no lower-case
                    // "invalid" and falls through to a plain APIException.
                    if (exceptionMessage.Contains("credentials") && exceptionMessage.Contains("invalid"))
                    {
                        throw new APIUnauthorizedException(Properties.Resources.msg_AuthDetailsWrong);
                    }
                    // Both phrases must appear with this exact casing for the response to be
                    // reported as a license problem.
                    if (exceptionMessage.Contains("Access Denied") && exceptionMessage.Contains("requires license"))
                    {
                        throw new APILicenseException(Properties.Resources.msg_LicenseRequired);
                    }
                    Log.Error(exceptionMessage);
                    throw new APIException(exceptionMessage);
            }
        }

        /// <summary>
        /// Adds JSON deserialization to ExecuteRequest using the process-wide defaults from the
        /// static constructor. Status handling and exceptions are the same as in the untyped
        /// version.
        /// </summary>
        protected T ExecuteRequest<T>(RestRequest request)
        {
            string response = ExecuteRequest(request);
            // An empty or whitespace-only body yields default(T), which is null for the model and
            // list types used here. Callers then receive null instead of an exception.
            if (string.IsNullOrWhiteSpace(response))
            {
                return default(T);
            }

            T result;
            try
            {
                // A body that is not valid JSON for T, such as an HTML error page returned with
                // status 200, surfaces as an APIException that wraps the Json.NET error.
                result = JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SelsaRixWebService. ExecuteRequest(). Serialization Error:'{0}'", ex.Message);
                throw new APIException(ex, "Serialization Error:'{0}'.", ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Checks the expiry of the token currently loaded in this instance.
        /// </summary>
        public bool IsTokenValid()
        {
            return IsTokenValid(TokenExparationTime);
        }

        public bool IsTokenValid(DateTime tokenExpirationTime)
        {
            // Counts as valid only when more than five minutes remain. An expiry 6 minutes away
            // gives 6 > 5, which is true; exactly 5 minutes or less gives false. The comparison
            // uses local DateTime.Now, matching how expiry times are stored in this class.
            var timeSpan = (tokenExpirationTime - DateTime.Now).TotalMinutes;
            return 5 < timeSpan;
        }

        /// <summary>
        /// Loads the access token cached for _login into Token and TokenExparationTime and returns
        /// it. It makes no network call and requires Autorize or ExchangeCodeForTokens to have
        /// cached a token earlier. With triggerException set to false, an expired or near-expired
        /// token is returned instead of rejected.
        /// </summary>
        public string GetToken(bool triggerException = true)
        {
            Log.Debug($"SelsaRixWebService. GetToken(). Start");

            // A login and password must be set, through a constructor, the properties or Autorize,
            // even though this path only reads the cache.
            if (string.IsNullOrEmpty(_login) || string.IsNullOrEmpty(_password))
            {
                Log.Error($"SelsaRixWebService. GetToken(). Failed to obtain access token. Login {_login}. Message {Properties.Resources.msg_AuthDetailsNotFulfilled}");
                throw new APIUnauthorizedException(Properties.Resources.msg_AuthDetailsNotFulfilled);
            }

            Log.Info($@"SelsaRixWebService. GetToken(). Getting access token from file, for login {_login}");
            // The pair's key is the token and its value is the expiry time. Both overwrite the
            // instance state before validation, so a rejected token still stays loaded.
            var tokenPair = Utils.GetTokenFromMem(_login);
            Token = tokenPair.Key;
            TokenExparationTime = tokenPair.Value;

            // Uses the same five-minute margin as IsTokenValid, so a cached token with four
            // minutes left is rejected here.
            if (triggerException && !IsTokenValid())
            {
                Log.Error($"SelsaRixWebService. GetToken(). Invalid token received. Login {_login}. Message {Properties.Resources.msg_AuthDetailsWrong}");
                throw new APIUnauthorizedException(Properties.Resources.msg_AuthDetailsWrong);
            }

            Log.Info($"SelsaRixWebService. GetToken(). Token obtained successfully. Login {_login}.");
            return Token;
        }

        /// <summary>
        /// Password-grant login against the configured token endpoint. It clears Token first, so a
        /// failed call leaves no old token behind. On success it stores and caches the new token
        /// and returns true.
        /// </summary>
        public bool Autorize(string login, string password, string baseURL = null)
        {
            Token = null;
            Login = login;
            Password = password;
            if (baseURL != null)
            {
                //Only set Base URL if custom Base URL provided. Otherwise use one from config file
                BaseURL = baseURL;
            }
            // The grant is sent as form fields, not JSON, so InitRequest's JSON headers are not
            // used here.
            var request = new RestRequest(Properties.Resources.API_v1_Token_EndPoint, Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Accept", "application/json");
            request.AddParameter("grant_type", "password");
            request.AddParameter("username", _login);
            request.AddParameter("password", _password);
            Log.Debug($@"SelsaRixWebService. GetToken(). URL:'{request.Resource}'. Login:'{_login}'");
            // Transport and status errors throw from ExecuteRequest. A 200 response without
            // access_token just leaves Token null, and the method returns false.
            AccessTokenInfo response = ExecuteRequest<AccessTokenInfo>(request);
            if (response.access_token != null)
            {
                Token = response.access_token;
                // expires_in is in seconds. For example, 3600 sets the expiry one hour from now;
                // GetToken and IsTokenValid later compare against this time.
                TokenExparationTime = DateTime.Now.AddSeconds(response.expires_in);
                // The cache is keyed by login, which is how a later GetToken for the same login
                // finds this token.
                Utils.SaveTokenInTemp(_login, response.access_token, TokenExparationTime);
            }

            return !string.IsNullOrEmpty(Token);
        }

        /// <summary>
        /// Calls authn endpoint with username &amp; password, obtains a session token
        /// </summary>
        public SessionTokenInfo Authenticate(string login, string password, string baseUrl = null)
        {
            // Unlike Autorize, this path does not set Token or the cache. The caller receives the
            // session token object and decides what to do with it.
            Log.Info("Authenticating into selsarix");

            //allow base URL override
            string oldBaseURL = BaseURL;
            // Passing null keeps the current base URL. The previous URL is restored in the finally
            // block even when the call throws.
            if (baseUrl != null)
            {
                BaseURL = baseUrl;
            }

            // prepare object with credentials
            var credentialsRequest = new CredentialsRequest
            {
                Login = login,
                Password = password
            };

            //prepare the REST call
            var request = InitRequest("api/v1/authn", Method.POST);
            // Credentials go in a JSON body. ExecuteRequest masks a "password" member in its log
            // line, case-insensitively.
            request.AddParameter("application/json", Utils.ToJSON(credentialsRequest), ParameterType.RequestBody);

            //make the call
            try
            {
                var result = ExecuteRequest<SessionTokenInfo>(request);

                // return back the descritized token
                return result;
            }
            finally
            {
                // return back to original base URL
                BaseURL = oldBaseURL;
            }
        }

        /// <summary>
        /// Sends an authorization code and PKCE verifier to the code-exchange endpoint. It stores
        /// the returned access token and caches it under _login, so set Login first if GetToken
        /// will read it later. Passing baseUrl changes the client's base URL for this instance, and
        /// this method does not restore it.
        /// </summary>
        public TokenInfo ExchangeCodeForTokens(string code, string codeVerifier, string redirectUri, string clientId, string baseUrl = null)
        {
            Log.Info("Exchanging code for tokens...");

            if (baseUrl != null)
            {
                // Only set Base URL if custom Base URL provided. Otherwise use one from config file
                BaseURL = baseUrl;
            }

            // Create the request body
            var codeExchangeRequest = new CodeExchangeRequest
            {
                Code = code,
                CodeVerifier = codeVerifier,
                RedirectURI = redirectUri
            };
            // This serialized body is also written to the log below as it is, because the logged
            // text does not pass through ExecuteRequest's password masking.
            string body = Utils.ToJSON(codeExchangeRequest);

            // Create the request
            var request = new RestRequest("code-exchange", Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "*/*");
            request.AddParameter("application/json", body, ParameterType.RequestBody);

            // Execute the request
            Log.Info($"SelsaRixWebService.ExchangeCodeForTokens(). Sending code exchnage request. Body: {body}.");
            // If the body is empty, the result is null and the access_token check below throws
            // NullReferenceException.
            TokenInfo response = ExecuteRequest<TokenInfo>(request);

            // Save the received tokens
            if (response.access_token != null)
            {
                Token = response.access_token;
                TokenExparationTime = DateTime.Now.AddSeconds(response.expires_in);
                Utils.SaveTokenInTemp(_login, response.access_token, TokenExparationTime);
            }

            return response;
        }

        /// <summary>
        /// Takes a Base64-encoded JSON config holding a refresh token and expiry. It returns a new
        /// Base64 config with fresh access_token, expires_in and expires_at, or null. Null means
        /// either that the current token still has more than five minutes left or that any step
        /// failed. The base URL is switched to the OAuth endpoint and always restored in the
        /// finally block.
        /// </summary>
        public string RefreshGoogleDriveToken(string cloudConfig)
        {
            string oldBaseUrl = BaseURL;
            BaseURL = "https://www.googleapis.com/oauth2/v4/";

            try
            {
                // Deserialized as dynamic, so missing members surface as runtime binder errors.
                // The catch block below turns those into a null result.
                dynamic googleConfigObject = Utils.DeserializeJSON<dynamic>(Utils.Base64Decode(cloudConfig));
                var refreshToken = googleConfigObject.refresh_token;

                // No refresh while the token is still valid for more than 5 minutes
                if (googleConfigObject.expires_at != null)
                {
                    // Reuses IsTokenValid's five-minute margin, so a config expiring in ten
                    // minutes is returned unchanged as null and no request is sent.
                    DateTime expiresAt = (DateTime)googleConfigObject.expires_at;
                    if (IsTokenValid(expiresAt))
                    {
                        BaseURL = oldBaseUrl;
                        return null;
                    }
                }

                // The refresh request carries a fixed client identity, grant_type refresh_token,
                // and the refresh token taken from the config.
                var body = Utils.ToJSON(new
                {
                    client_id = "YOUR_GOOGLE_CLIENT_ID",
                    client_secret = "YOUR_GOOGLE_CLIENT_SECRET",
                    grant_type = "refresh_token",
                    refresh_token = refreshToken
                });

                var request = new RestRequest("token", Method.POST);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("application/json", body, ParameterType.RequestBody);

                // Parsed as dynamic, so the access_token and expires_in read below come straight
                // from the token endpoint's JSON reply.
                dynamic response = ExecuteRequest<dynamic>(request);

                googleConfigObject.access_token = response.access_token;
                googleConfigObject.expires_in = response.expires_in;
                // expires_in is in seconds. A reply of 3599 sets expires_at just under an hour
                // ahead, so the next call within roughly 55 minutes returns null without a
                // request.
                googleConfigObject.expires_at = DateTime.Now.AddSeconds((int)response.expires_in);

                // Re-encodes the whole config object, so any other members it held survive the
                // refresh.
                return Utils.Base64Encode(Utils.ToJSON(googleConfigObject));
            }
            catch (Exception ex)
            {
                // Every failure, including HTTP errors thrown by ExecuteRequest, is logged and
                // reported only as null. Callers cannot tell this apart from "still valid".
                Log.Error($"SelsaRixWebService. RefreshGoogleDriveToken(). Message: {ex}");
                return null;
            }
            finally
            {
                BaseURL = oldBaseUrl;
            }
        }

        /// <summary>
        /// Asks the main API for storage space, using the token already loaded.
        /// </summary>
        public StorageSizeToken GetCloudFreeSpace()
        {
            Log.Debug($"SelsaRixWebService. GetCloudFreeSpace().");

            // Both a missing token and one within five minutes of expiry throw
            // ArgumentNullException named "token". This method does not refresh or reload the
            // token.
            if (string.IsNullOrEmpty(_token) || !IsTokenValid())
            {
                throw new ArgumentNullException("token");
            }

            // With an endpoint E and token t, the resource becomes "E?token=t".
            var url = string.Format(@"{0}?token={1}", Properties.Resources.API_v1_GetStorageFreeSpace_EndPoint, _token);
            var request = new RestRequest(url, Method.GET);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "*/*");

            return ExecuteRequest<StorageSizeToken>(request);
        }

        /// <summary>
        /// Posts a caller-built BOM JSON to the import endpoint and returns the documents the
        /// server reports. queryParams is appended after the token without encoding, so it must
        /// already be a valid query fragment.
        /// </summary>
        public List<SelsaRixDocument> ImportBOM(string json, string queryParams = null)
        {
            Log.Debug($"SelsaRixWebService. ImportBOM(). Start");

            if (string.IsNullOrEmpty(json))
            {
                throw new ArgumentNullException(nameof(json));
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }

            // Arguments are swapped in the format: {1} is the endpoint and {0} the token. With
            // endpoint E, token t and queryParams "a=1", the URL becomes "E?token=t&a=1". Without
            // queryParams it ends in a bare "&".
            var url = string.Format(@"{1}?token={0}&", _token, Properties.Resources.API_v1_ImportBOM_EndPoint);
            if (!string.IsNullOrWhiteSpace(queryParams)) url += queryParams;
            Log.Debug("SelsaRixWebService. ImportBOM(). JSON:'{0}'", json);

            var request = InitRequest(url, Method.POST);
            request.AddParameter("application/json", json, ParameterType.RequestBody);
            // ExecuteRequest<T> returns null on an empty body, and the Count in the next log line
            // then throws NullReferenceException.
            var result = ExecuteRequest<List<SelsaRixDocument>>(request);
            Log.Debug("SelsaRixWebService. ImportBOM(). Response list count:'{0}'", result.Count);
            return result;
        }

        /// <summary>
        /// Same flow as ImportBOM, posted to the part catalog import endpoint with the same URL
        /// layout and the same null-result behavior.
        /// </summary>
        public List<SelsaRixDocument> ImportPartCatalog(string json, string queryParams = null)
        {
            Log.Debug($"SelsaRixWebService. ImportPartCatalog(). Start");

            if (string.IsNullOrEmpty(json))
            {
                throw new ArgumentNullException(nameof(json));
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }

            var url = string.Format(@"{1}?token={0}&", _token, Properties.Resources.API_v1_ImportPartCatalog_EndPoint);
            if (!string.IsNullOrWhiteSpace(queryParams)) url += queryParams;

            Log.Debug("SelsaRixWebService. ImportPartCatalog(). JSON:'{0}'", json);

            var request = InitRequest(url, Method.POST);
            request.AddParameter("application/json", json, ParameterType.RequestBody);
            var result = ExecuteRequest<List<SelsaRixDocument>>(request);
            Log.Debug("SelsaRixWebService. ImportPartCatalog(). Response list count:'{0}'", result.Count);
            return result;
        }

        /// <summary>
        /// Posts a search body and returns the matching documents. Unlike its neighbours it does
        /// not check _token, so an empty token is sent as "token=&amp;".
        /// </summary>
        public List<SelsaRixDocument> GetBOMDocumentsByParams(string searchBodyJson)
        {
            Log.Debug($"SelsaRixWebService. SearchBOMDocumentsByParams(). Start");

            if (string.IsNullOrEmpty(searchBodyJson))
            {
                throw new ArgumentNullException(nameof(searchBodyJson));
            }

            var url = string.Format(@"{1}?token={0}&", _token, Properties.Resources.API_v1_SearchByParams_EndPoint);
            Log.Debug("SelsaRixWebService. SearchBOMDocumentsByParams(). Search Body JSON:'{0}'", searchBodyJson);

            var request = InitRequest(url, Method.POST);
            request.AddParameter("application/json", searchBodyJson, ParameterType.RequestBody);
            var result = ExecuteRequest<List<SelsaRixDocument>>(request);
            Log.Debug("SelsaRixWebService. SearchBOMDocumentsByParams(). Response list count:'{0}'", result.Count);
            return result;
        }

        /// <summary>
        /// Wraps the value in a one-member JSON object. "P-1" becomes {"bomPartNumber": "P-1"}. A
        /// null value becomes "bomPartNumber": null, which still passes the empty-body check in
        /// GetBOMDocumentsByParams.
        /// </summary>
        public List<SelsaRixDocument> GetBOMDocumentsByPartNumber(string bomPartNumberValue)
        {
            JObject bomPartNumberJObject = new JObject();
            JProperty bomPartNumberProperty = new JProperty("bomPartNumber", bomPartNumberValue);
            bomPartNumberJObject.Add(bomPartNumberProperty);
            string searchBodyJson = bomPartNumberJObject.ToString();

            return GetBOMDocumentsByParams(searchBodyJson);
        }

        /// <summary>
        /// Links a BOM to a catalog through a PUT whose body is ignored. Empty ids or token throw
        /// before any request. An APIException from the call is logged as a warning and returned as
        /// false, so the method only throws for argument problems or other exception types.
        /// </summary>
        public bool LinkBomToCatalog(string bomId, string catalogId)
        {
            Log.Debug($"SelsaRixWebService. LinkBomToCatalog(). Start");

            if (string.IsNullOrEmpty(bomId))
            {
                throw new ArgumentNullException(nameof(bomId));
            }

            if (string.IsNullOrEmpty(catalogId))
            {
                throw new ArgumentNullException(nameof(catalogId));
            }

            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            // The resource format takes bomId and catalogId as {0} and {1}, then "?token=t&" is
            // appended to that path.
            var url = string.Format(@"{1}?token={0}&", _token, string.Format(Properties.Resources.API_v1_LinkBOMToCatalog, bomId,
                catalogId));

            Log.Debug("SelsaRixWebService. LinkBomToCatalog(). BOMId:'{0}', CatalogId:'{1}'.", bomId, catalogId);
            var request = InitRequest(url, Method.PUT);
            try
            {
                ExecuteRequest(request);
                return true;
            }

            catch (APIException ex)
            {
                Log.Warn(ex, "BOM Document cannot be linked to Inventory:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes a BOM document by id. Like LinkBomToCatalog, an APIException becomes false and
        /// success returns true whatever the body contains.
        /// </summary>
        public bool DelBOMDocument(string bomDocumentId)
        {
            Log.Debug($@"SelsaRixWebService. DelBOMDocument(). Start. bomDocumentId:'{bomDocumentId}'");

            if (string.IsNullOrEmpty(bomDocumentId))
            {
                throw new ArgumentNullException(nameof(bomDocumentId));
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            // Same URL as GetBOMDocument and GetBOMDocumentJSON. Only the HTTP method differs.
            var url = $@"{Properties.Resources.API_v1_GetBOMDocument_EndPoint}/{bomDocumentId}?token={_token}&";

            var request = InitRequest(url, Method.DELETE);
            try
            {
                ExecuteRequest(request);
                return true;
            }
            catch (APIException ex)
            {
                Log.Warn(ex, "BOM Document cannot be deleted:" + ex.Message); ;
                return false;
            }
        }

        /// <summary>
        /// Fetches one BOM document by id and deserializes it. An empty body yields null.
        /// </summary>
        public SelsaRixDocument GetBOMDocument(string bomDocumentId)
        {
            Log.Debug($@"SelsaRixWebService. GetBOMDocument(). Start. bomDocumentId:'{bomDocumentId}'");

            if (string.IsNullOrEmpty(bomDocumentId))
            {
                throw new ArgumentNullException(nameof(bomDocumentId));
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            var url = $@"{Properties.Resources.API_v1_GetBOMDocument_EndPoint}/{bomDocumentId}?token={_token}&";

            var request = InitRequest(url, Method.GET);
            return ExecuteRequest<SelsaRixDocument>(request);
        }

        /// <summary>
        /// Fetches one inventory document by id from the inventory endpoint. It shares the document
        /// model with the BOM calls.
        /// </summary>
        public SelsaRixDocument GetInventoryDocument(string inventoryId)
        {
            Log.Debug($"SelsaRixWebService. GetInventoryDocument(). Start. inventoryId:'{inventoryId}'");

            if (string.IsNullOrEmpty(inventoryId))
            {
                throw new ArgumentNullException(nameof(inventoryId));
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            var url = $"{Properties.Resources.API_v1_GetInventory_EndPoint}/{inventoryId}?token={_token}&";

            var request = InitRequest(url, Method.GET);
            return ExecuteRequest<SelsaRixDocument>(request);
        }

        /// <summary>
        /// Same request as GetBOMDocument but returns the raw JSON string with no deserialization.
        /// </summary>
        public string GetBOMDocumentJSON(string bomDocumentId)
        {
            Log.Debug($@"SelsaRixWebService. GetBOMDocument(). Start. bomDocumentId:'{bomDocumentId}'");
            if (string.IsNullOrEmpty(bomDocumentId))
            {
                throw new ArgumentNullException(nameof(bomDocumentId));
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            var url = $@"{Properties.Resources.API_v1_GetBOMDocument_EndPoint}/{bomDocumentId}?token={_token}&";

            var request = InitRequest(url, Method.GET);
            return ExecuteRequest(request);
        }

        /// <summary>
        /// Fetches the graph nodes that make up a BOM. The endpoint resource is a format string
        /// whose {0} takes the document id.
        /// </summary>
        public List<GraphNode> GetBOMDocumentComposition(string bomDocumentId)
        {
            Log.Debug($@"SelsaRixWebService. GetBOMDocumentComposition(). Start. bomDocumentId:'{bomDocumentId}'");

            if (string.IsNullOrEmpty(bomDocumentId))
            {
                throw new ArgumentNullException(nameof(bomDocumentId));
            }

            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }

            // The inner format puts the id in the path and the outer one appends "?token=t", with
            // no trailing "&" here.
            var url = string.Format(@"{1}?token={0}", _token,
                string.Format(Properties.Resources.API_v1_GetComposition_EndPoint, bomDocumentId));
            var request = InitRequest(url, Method.GET);
            return ExecuteRequest<List<GraphNode>>(request);
        }

        /// <summary>
        /// Looks up the BOM documents generated from a source product and id. Both values are
        /// required and URL-encoded; bomType is optional and added only when it is not blank.
        /// </summary>
        public List<SelsaRixDocument> GetBOMDocuments(string sourceProduct, string sourceId, string bomType = null)
        {
            Log.Debug($@"SelsaRixWebService. GetBOMDocuments(). Start. sourceProduct:'{sourceProduct}'. sourceId:'{sourceId}'");

            if (string.IsNullOrEmpty(sourceProduct))
            {
                throw new ArgumentNullException(nameof(sourceProduct));
            }

            if (string.IsNullOrEmpty(sourceId))
            {
                throw new ArgumentNullException(nameof(sourceId));
            }

            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }

            // Builds endpoint + encoded product + "?sourceId=…", then optionally
            // "&generationParams.bomType=…", and finally "&token=…". The product name becomes part
            // of the path, not the query.
            StringBuilder requestPath = new StringBuilder(Properties.Resources.API_v1_SearchBOM_EndPoint);
            requestPath.Append(Utils.UrlEncode(sourceProduct));
            requestPath.AppendFormat("?sourceId={0}", Utils.UrlEncode(sourceId));
            if (!String.IsNullOrWhiteSpace(bomType))
            {
                requestPath.AppendFormat("&generationParams.bomType={0}", Utils.UrlEncode(bomType));
            }
            requestPath.AppendFormat("&token={0}", _token);
            string url = requestPath.ToString();
            var request = InitRequest(url, Method.GET);
            return ExecuteRequest<List<SelsaRixDocument>>(request);
        }

        /// <summary>
        /// Same path scheme as GetBOMDocuments against the inventory search endpoint, without a BOM
        /// type filter.
        /// </summary>
        public List<SelsaRixDocument> GetInventoryDocuments(string sourceProduct, string sourceId)
        {
            Log.Debug("SelsaRixWebService. GetInventoryDocuments(). Start. sourceProduct:'{0}'. sourceId:'{1}'", sourceProduct, sourceId);

            if (string.IsNullOrEmpty(sourceProduct))
            {
                throw new ArgumentNullException(nameof(sourceProduct));
            }

            if (string.IsNullOrEmpty(sourceId))
            {
                throw new ArgumentNullException(nameof(sourceId));
            }

            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }

            StringBuilder requestPath = new StringBuilder(Properties.Resources.API_v1_SearchInventory_EndPoint);
            requestPath.Append(Utils.UrlEncode(sourceProduct));
            requestPath.AppendFormat("?sourceId={0}", Utils.UrlEncode(sourceId));
            requestPath.AppendFormat("&token={0}", _token);
            string url = requestPath.ToString();
            var request = InitRequest(url, Method.GET);
            return ExecuteRequest<List<SelsaRixDocument>>(request);
        }

        /// <summary>
        /// Asks the server for the next part number of an inventory document. The token is checked
        /// first, and both checks throw ArgumentException rather than ArgumentNullException.
        /// </summary>
        public PartNumberDocument GetNextPartNumber(string inventoryDocumentId)
        {
            Log.Debug($"SelsaRixWebService. GetPartNumber(). Start");

            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentException("token");
            }

            if (string.IsNullOrEmpty(inventoryDocumentId))
            {
                throw new ArgumentException("inventoryDocumentId");
            }

            // The endpoint resource is a format whose {0} takes the inventory document id; the
            // token follows as the first query parameter.
            StringBuilder requestPath = new StringBuilder();
            requestPath.AppendFormat(Properties.Resources.API_v1_GetNextPartNumber_EndPoint, inventoryDocumentId);
            requestPath.AppendFormat("?token={0}", _token);
            string url = requestPath.ToString();
            var request = InitRequest(url, Method.GET);
            return ExecuteRequest<PartNumberDocument>(request);
        }

        /// <summary>
        /// Uploads thumbnails to "&lt;BOM import endpoint&gt;/&lt;id&gt;/image?token=…" in batches.
        /// The id is not validated, and the call returns before the uploads finish.
        /// </summary>
        public void ImportBOMThumbnails(string bomDocumentId, IDictionary<string, byte[]> thumbnails)
        {
            Log.Info($@"SelsaRixWebService. ImportBOMThumbnails(). Login {Login}, CatalogId {bomDocumentId}.");
            var endPoint = string.Format(@"{1}/{2}/image?token={0}", _token, Properties.Resources.API_v1_ImportBOM_EndPoint, bomDocumentId);
            ImportThumbnails(endPoint, thumbnails);
        }

        /// <summary>
        /// Same upload path shape as the BOM thumbnails, under the part catalog import endpoint.
        /// </summary>
        public void ImportPartCatalogThumbnails(string catalogId, IDictionary<string, byte[]> thumbnails)
        {
            Log.Info($@"SelsaRixWebService. ImportPartCatalogThumbnails(). Login {Login}, CatalogId {catalogId}.");
            var endPoint = string.Format(@"{1}/{2}/image?token={0}", _token, Properties.Resources.API_v1_ImportPartCatalog_EndPoint, catalogId);
            ImportThumbnails(endPoint, thumbnails);
        }

        /// <summary>
        /// Sends the thumbnails in multipart POSTs of at most 20 files each. Each dictionary key is
        /// the file path, of which only the file name is logged, and each value holds the image
        /// bytes. Requests are started asynchronously and never awaited, so upload failures only
        /// show up in the debug log.
        /// </summary>
        private void ImportThumbnails(string endPoint, IDictionary<string, byte[]> thumbnails)
        {
            // A null or empty dictionary sends nothing.
            if (thumbnails == null || thumbnails.Count() == 0) return;
            Log.Debug("SelsaRixWebService. ImportThumbnails(). Start. thumbnails count:'{0}'", thumbnails.Count());
            // With 45 thumbnails the batches cover indexes 0–19, 20–39 and 40–44, so three
            // requests are sent.
            const int PORTION_SIZE = 20;
            for (int i = 0; i < thumbnails.Count;)
            {
                // count is the exclusive end index of this batch, capped at the dictionary size.
                var count = Math.Min(thumbnails.Count(), i + PORTION_SIZE);
                var request = new RestRequest(endPoint, Method.POST);
                // Added as an ordinary parameter named contentType, alongside the file parts.
                request.AddParameter("contentType", "image/png");
                string body = "";
                for (var j = i; j < count; j++)
                {
                    // ElementAt walks the dictionary in enumeration order on each call, so batch
                    // membership follows the dictionary's own ordering.
                    var thumbnail = thumbnails.ElementAt(j);
                    string fileName = Path.GetFileName(thumbnail.Key);
                    body = body + fileName + ",";
                    // Every file uses the same form field name "file". The full key is passed as
                    // the file name, and the type is always image/png.
                    request.AddFile("file", thumbnail.Value, thumbnail.Key, "image/png");
                    Log.Debug("SelsaRixWebService. ImportThumbnails(). File added to request. fileName:'{0}'", fileName);
                }
                var url = $"{request.Method}:{_restClient.BaseUrl}{Regex.Replace(request.Resource, "token=[^& ]*", "token=...")}";
                Log.Debug("SelsaRixWebService. ImportThumbnails(). Execution. url:'" + url + "'. body:'" + body + "'.");
                // Fire-and-forget: the loop continues at once. Responses arrive later through this
                // callback, which only logs them, even for error statuses.
                _restClient.ExecuteAsync(request, (response) =>
                {
                    Log.Debug($"SelsaRixWebService. ImportThumbnails(). Response. url:'{url}'. body:'{body}'. status:'{response.StatusCode}'. response:'{response.Content}'");
                });
                i += PORTION_SIZE;
            }
        }

        /// <summary>
        /// Lists the hub ids visible to a bearer token passed by the caller, not _token. It
        /// optionally switches the base URL and restores it even on failure. HTTP errors propagate
        /// from ExecuteRequest.
        /// </summary>
        public List<string> GetHubIds(string token, string baseUrl = null)
        {
            string oldBaseUrl = BaseURL;
            if (baseUrl != null)
            {
                //Only set Base URL if custom Base URL provided. Otherwise use one from config file
                BaseURL = baseUrl;
            }

            var request = new RestRequest(@"/project/v1/hubs", Method.GET);
            request.RequestFormat = DataFormat.Json; // XML, JSON
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Authorization", string.Format("Bearer {0}", token));
            try
            {
                string responseString = ExecuteRequest(request);
                // Extracts ids by text matching, not JSON parsing. It only matches compact JSON
                // where "type":"hubs" is immediately followed by "id" with no spaces. A reply laid
                // out differently yields an empty list.
                string pattern = @"""type"":""hubs"",""id"":""([^""]*)""";
                MatchCollection matches = Regex.Matches(responseString, pattern);
                List<string> result = new List<string>();
                foreach (var match in matches)
                {
                    string hubId = ((Match)match).Groups[1].Value;
                    result.Add(hubId);
                }

                return result;
            }
            finally
            {
                BaseURL = oldBaseUrl;
            }
        }

        public bool ProjectExistInA360(string accessToken, string projectName, string baseUrl = null)
        {
            // The baseUrl parameter is not used. A fixed host is passed instead.
            var hubIds = GetHubIds(accessToken, "https://developer.api.autodesk.com");
            // Returns true at the first hub that has the project, so later hubs are not queried.
            foreach (var hubId in hubIds)
            {
                if (ProjectExistInHub(hubId, projectName, accessToken, "https://developer.api.autodesk.com"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Asks one hub for projects filtered by name and checks only the first "name" value found
        /// in the reply. That first value is compared case-insensitively with projectName. No
        /// match, or a differently named first hit, gives false.
        /// </summary>
        public bool ProjectExistInHub(string hubId, string projectName, string token, string baseUrl = null)
        {
            string oldBaseUrl = BaseURL;
            if (baseUrl != null)
            {
                //Only set Base URL if custom Base URL provided. Otherwise use one from config file
                BaseURL = baseUrl;
            }
            var request = new RestRequest(string.Format("/project/v1/hubs/{0}/projects", hubId), Method.GET);
            request.RequestFormat = DataFormat.Json; // XML, JSON
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Authorization", string.Format("Bearer {0}", token));
            // AddQueryParameter encodes both the bracketed key and the project name, so names with
            // spaces or symbols are sent safely.
            request.AddQueryParameter("filter[attributes.name]", projectName);

            try
            {
                string responseString = ExecuteRequest(request);
                string pattern = @"""name"":""([^""]*)""";
                MatchCollection matches = Regex.Matches(responseString, pattern);

                if (matches.Count > 0)
                {
                    // A reply whose first "name" belongs to a nested object rather than the
                    // project would decide the result, because only matches[0] is examined.
                    return matches[0].Groups[1].Value.Equals(projectName, StringComparison.InvariantCultureIgnoreCase);
                }
            }
            finally
            {
                BaseURL = oldBaseUrl;
            }

            return false;
        }

        /// <summary>
        /// Posts file reference JSON to a document or inventory item. It bypasses ExecuteRequest,
        /// so any status other than 200, including 201, is logged and returned as false instead of
        /// throwing. Argument checks throw ArgumentNullException; transport exceptions are logged
        /// and rethrown as they are.
        /// </summary>
        public bool UpdateFileRefs(string bomDocumentId, string bomDocumenType, string json)
        {
            Log.Debug($@"SelsaRixWebService. UpdateFileRefs(). Start");

            if (string.IsNullOrEmpty(bomDocumentId))
            {
                throw new ArgumentNullException(nameof(bomDocumentId));
            }
            if (string.IsNullOrEmpty(bomDocumenType))
            {
                throw new ArgumentNullException(nameof(bomDocumenType));
            }
            if (string.IsNullOrEmpty(json))
            {
                throw new ArgumentNullException(nameof(json));
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }

            // Only the exact, case-sensitive text "ItemsDocument" selects "inventory". Any other
            // type, such as "itemsdocument", selects "document".
            var docType = "ItemsDocument".Equals(bomDocumenType)
                ? "inventory"
                : "document";

            // The endpoint format takes the kind as {0} and the id as {1}; the token is appended
            // afterwards.
            var url = string.Format(@"{1}?token={0}", _token, string.Format(Properties.Resources.API_v1_UpdateFileRefs_EndPoint, docType, bomDocumentId));
            Log.Debug("SelsaRixWebService. UpdateFileRefs(). JSON: {0}", json);

            var request = new RestRequest(url, RestSharp.Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json");
            request.AddParameter("application/json", json, RestSharp.ParameterType.RequestBody);

            bool updated = false;
            try
            {
                // Called directly on the client, so none of ExecuteRequest's masking, status
                // mapping or exception wrapping applies here.
                IRestResponse response = _restClient.Execute(request);
                Log.Debug($@"SelsaRixWebService. UpdateFileRefs(). Status Code: {response.StatusCode}");

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    updated = false;
                    Log.Warn(@"SelsaRixWebService. UpdateFileRefs(). Request error. bomDocumentId:'{0}' status Code:'{1}'. content:'{2}'. message:'{3}'.",
                        bomDocumentId, response.StatusCode, response.Content, response.ErrorMessage);
                }
                else
                {
                    updated = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $@"SelsaRixWebService. UpdateFileRefs(). Exception.");
                throw;
            }

            Log.Debug($@"SelsaRixWebService. UpdateFileRefs(). bomDocumentId: {bomDocumentId}");
            return updated;
        }

        /// <summary>
        /// Fetches update information for a source product. It is the only endpoint call here that
        /// sends no token, so it works before any login.
        /// </summary>
        public PluginInfo GetPluginInfo(string sourceProductName)
        {
            Log.Trace("SelsaRixWebService. CheckForUpdates(). Start");
            if (string.IsNullOrEmpty(sourceProductName))
            {
                throw new ArgumentNullException("sourceProductName");
            }

            StringBuilder requestPath = new StringBuilder(Properties.Resources.API_v1_PluginInfo_EndPoint);
            requestPath.Append(Utils.UrlEncode(sourceProductName));
            string url = requestPath.ToString();
            var request = InitRequest(url, Method.GET);
            return ExecuteRequest<PluginInfo>(request);
        }

        /// <summary>
        /// Posts a filter to a fixed inventory search path and returns the matching catalogs as
        /// graph nodes. If _token is empty, it first tries the cached token through GetToken.
        /// </summary>
        public List<GraphNode> GetCatalogListByParam(bool autoPartNumbersGeneration = false)
        {
            Log.Trace("SelsaRixWebService. GetCatalogListByParam(). Start.");
            // GetToken throws APIUnauthorizedException when no login or password is set, or when
            // the cached token has five minutes or less left. So this fallback either loads a
            // usable token or throws.
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            // Guards the case where GetToken returned without setting a non-empty token.
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            // Unlike the other endpoints, this path is written in code rather than taken from the
            // resources.
            StringBuilder url = new StringBuilder("v1/api/inventory/find/byparams");
            url.AppendFormat("?token={0}", _token);
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.POST);
            // Body is {"autoPartNumbersGeneration":false} by default, so only catalogs matching
            // the flag's value are requested.
            string reqBody = Utils.ToJSON(new
            {
                autoPartNumbersGeneration = autoPartNumbersGeneration,
            });
            request.AddParameter("application/json", reqBody, ParameterType.RequestBody);

            return ExecuteRequest<List<GraphNode>>(request);
        }

        /// <summary>
        /// Lists all catalogs with the same cached-token fallback as GetCatalogListByParam.
        /// </summary>
        public List<GraphNode> GetCatalogList()
        {
            Log.Trace("SelsaRixWebService. GetCatalogList(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_GetAllCatalogs_EndPoint);
            url.AppendFormat("?token={0}", _token);
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<List<GraphNode>>(request);
        }

        /// <summary>
        /// Lists catalogs that contain a given part number. The part number is URL-encoded and sent
        /// before the token.
        /// </summary>
        public List<GraphNode> GetCatalogListByPartNumber(String partNumber)
        {
            Log.Trace("SelsaRixWebService. GetCatalogList(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_GetCatalogsByPartNumber_EndPoint);
            url.AppendFormat("?partNumber={0}&token={1}", Utils.UrlEncode(partNumber), _token);
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<List<GraphNode>>(request);
        }

        /// <summary>
        /// Lists all BOMs using the same cached-token fallback as the catalog calls.
        /// </summary>
        public List<GraphNode> GetBOMList()
        {
            Log.Trace("SelsaRixWebService. GetBOMList(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_GetAllBoms_EndPoint);
            url.AppendFormat("?token=" + _token);
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<List<GraphNode>>(request);
        }

        /// <summary>
        /// Lists templates. The token is appended by plain concatenation, so the URL is
        /// "&lt;endpoint&gt;?token=t".
        /// </summary>
        public List<SelsaRixTemplate> GetTemplateList()
        {
            Log.Trace("SelsaRixWebService. GetTemplates(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            var url = Properties.Resources.API_v1_Template_EndPoint + @"?token=" + _token;
            var request = InitRequest(url, Method.GET);
            return ExecuteRequest<List<SelsaRixTemplate>>(request);
        }

        /// <summary>
        /// Creates a view from a template with a PUT. The JSON of the template is the body, and the
        /// created view structure comes back.
        /// </summary>
        public ViewStructure CreateView(ViewTemplate viewTemplate)
        {
            Log.Trace("SelsaRixWebService. CreateView(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_GlobalViewConfig);
            url.AppendFormat("?token=" + _token + "&");
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.PUT);
            request.AddParameter("application/json", Utils.ToJSON(viewTemplate), ParameterType.RequestBody);
            return ExecuteRequest<ViewStructure>(request);
        }

        /// <summary>
        /// Lists views from "&lt;configs endpoint&gt;/list?token=t&amp;". Note this is the plural
        /// configs resource, unlike GetView and CreateView.
        /// </summary>
        public List<ViewStructure> GetViews()
        {
            Log.Trace("SelsaRixWebService. GetViews(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_GlobalViewConfigs);
            url.AppendFormat("/list?token=" + _token + "&");
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<List<ViewStructure>>(request);
        }

        /// <summary>
        /// Fetches one view from "&lt;config endpoint&gt;/&lt;viewId&gt;?token=t&amp;". The id is
        /// not escaped, so it must already be URL-safe.
        /// </summary>
        public ViewStructure GetView(string viewId)
        {
            Log.Trace("SelsaRixWebService. GetView(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_GlobalViewConfig);
            url.AppendFormat("/" + viewId + "?token=" + _token + "&");
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<ViewStructure>(request);
        }

        /// <summary>
        /// Deletes a view at the same path as GetView. Success returns nothing and any failure
        /// throws from ExecuteRequest.
        /// </summary>
        public void DeleteView(string viewId)
        {
            Log.Trace("SelsaRixWebService. DeleteView(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_GlobalViewConfig);
            url.AppendFormat("/" + viewId + "?token=" + _token + "&");
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.DELETE);
            ExecuteRequest(request);
        }

        /// <summary>
        /// Fetches the server's default BOM view structure with the usual token fallback.
        /// </summary>
        public ViewStructure GetDefaultBomView()
        {
            Log.Trace("SelsaRixWebService. GetDefaultBomProperties(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_GetDefaultBomView);
            url.AppendFormat("?token=" + _token + "&");
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<ViewStructure>(request);
        }

        /// <summary>
        /// Lists all property tables.
        /// </summary>
        public List<PropertyTable> GetPropertyTables()
        {
            Log.Trace("SelsaRixWebService. GetPropertyTables(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_PropertyTables);
            url.AppendFormat("?token=" + _token + "&");
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<List<PropertyTable>>(request);
        }

        /// <summary>
        /// Fetches one property table from "&lt;table endpoint&gt;/&lt;id&gt;?token=t&amp;".
        /// </summary>
        public PropertyTable GetPropertyTable(string propertyTableId)
        {
            Log.Trace("SelsaRixWebService. GetPropertyTables(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_PropertyTable);
            url.AppendFormat("/" + propertyTableId + "?token=" + _token + "&");
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<PropertyTable>(request);
        }

        /// <summary>
        /// Lists the properties of one table from "&lt;properties
        /// endpoint&gt;/propertytable/&lt;id&gt;?token=t&amp;".
        /// </summary>
        public List<Property> GetPropertiesOfPropertyTable(string propertyTableId)
        {
            Log.Trace("SelsaRixWebService. GetPropertyTables(). Start.");
            if (string.IsNullOrEmpty(_token))
            {
                GetToken();
            }
            if (string.IsNullOrEmpty(_token))
            {
                throw new ArgumentNullException("token");
            }
            StringBuilder url = new StringBuilder(Properties.Resources.API_v1_PropertyTableProperties);
            url.AppendFormat("/propertytable/" + propertyTableId + "?token=" + _token + "&");
            string endPoint = url.ToString();
            var request = InitRequest(endPoint, Method.GET);
            return ExecuteRequest<List<Property>>(request);
        }

        /// <summary>
        /// Drive session token kept in memory only, set by a successful LoginSelsaRixDrive. Every
        /// drive method escapes it into its URL, so it stays null until that login succeeds.
        /// </summary>
        private string KenestoSessionToken { get; set; }

        #region Kenesto Methods
        /// <summary>
        /// Validates users credential for existing Kenesto account and stores a Session Token if credentials are valid
        /// </summary>
        public bool LoginSelsaRixDrive(string username, string password, string kenestaBaseUrl)
        {
            // Repoints every later drive call at the given host before logging in. Login has two
            // steps: authenticate with credentials, then log in to the first organization
            // returned. Either step failing leaves the previous session token in place and returns
            // false.
            KENESTO_BASE_URL = kenestaBaseUrl;
            var kenestoAccessToken = GetKenestoAccessToken(username, password);
            if (kenestoAccessToken == null)
            {
                return false;
            }
            // Item1 is the access token and Item2 the organization identifier, taken from the
            // first organization in the authentication reply.
            var kenestoSession = GetKenestoSessionToken(kenestoAccessToken.Item1, kenestoAccessToken.Item2);
            if (kenestoSession == null)
            {
                return false;
            }
            KenestoSessionToken = kenestoSession; // Save the session token
            return !string.IsNullOrEmpty(kenestoSession);
        }

        /// <summary>
        /// This function gets an access token when given a valid Kenesto username and password.
        /// </summary>
        private Tuple<string, long> GetKenestoAccessToken(string username, string password)
        {
            // Authenticates at KENESTO_BASE_URL and returns the access token with the first
            // organization id, or null on any failure. The shared base URL is swapped and restored
            // in the finally block.
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;
            try
            {
                //Build a little JSON object for the POST body
                string jsonParams = Utils.ToJSON(new
                {
                    Username = username,
                    Password = password
                });

                //Setup a RestSharp Request, note that Method is Post
                var request = InitRequest(Kenesto_API_Auth, Method.POST);
                // The reply is read dynamically at ResponseData.AuthenticatedUser.Token and
                // Organizations[0].OrganizationIdentifier. A missing path, or an empty
                // organization list, throws inside the try and becomes null.
                request.AddParameter("application/json", jsonParams, ParameterType.RequestBody);

                //Initialize this var as a throw away type
                var jsonAuthResult = ExecuteRequest<dynamic>(request);

                // Get the token out of the request
                string tokken = jsonAuthResult.ResponseData.AuthenticatedUser.Token.Value;
                // Also might as well get the organization identifier
                long organizationIdentifier = jsonAuthResult.ResponseData.AuthenticatedUser.Organizations[0].OrganizationIdentifier.Value;

                // Return the access token
                return new Tuple<string, long>(tokken, organizationIdentifier);
            }
            catch (Exception ex)
            {
                // HTTP errors, including 401 from ExecuteRequest, are only logged at Info level,
                // so callers see just false from LoginSelsaRixDrive.
                Log.Info($"SelsaRixWebService.GetKenestoAccessToken(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;
        }

        private string GetKenestoSessionToken(string accessToken, long organizationIdentifier)
        {
            // Logs in to one organization with the access token and returns the session token from
            // ResponseData.LoggedInUser.Token, or null on any failure.
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;
            try
            {
                //Build a little JSON object for the POST body
                string jsonParams = Utils.ToJSON(new
                {
                    OrganizationIdentifier = organizationIdentifier,
                    LoginToken = accessToken
                });

                //Setup a RestSharp Request, note that Method is Post
                var request = InitRequest(Kenesto_API_Login, Method.POST);
                // The organization id is serialized as a JSON number because it is passed as a
                // long.
                request.AddParameter("application/json", jsonParams, ParameterType.RequestBody);

                //Initialize this var as a throw away type
                var jsonLoginResult = ExecuteRequest<dynamic>(request);

                // Get the session token out of the result
                string sessionToken = jsonLoginResult.ResponseData.LoggedInUser.Token.Value;

                // Return the session token
                return sessionToken;
            }
            catch (Exception ex)
            {
                Log.Info($"SelsaRixWebService.GetKenestoSessionToken(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;
        }

        /// <summary>
        /// Function that will call the Open BOM Local REST service and fetch the path on disk for a document
        /// </summary>
        public string GetFileInfoFromFileId(string fileId, string port)
        {
            // Queries a local adapter on localhost at the given port and returns its raw XML body.
            // Unlike the drive methods, errors are not caught here, but the base URL is still
            // restored.
            string oldBaseURL = BaseURL;
            BaseURL = "http://localhost:" + port + "/";
            try
            {                
                //Setup a RestSharp Request, note that Method is GET
                var request = new RestRequest(string.Format("GetFileInfo?id={0}", fileId), Method.GET);
                // XML format and headers tell ExecuteRequest nothing about parsing, because the
                // untyped overload returns the body as text.
                request.RequestFormat = DataFormat.Xml; // XML, JSON
                request.AddHeader("Content-Type", "application/xml");
                request.AddHeader("Accept", "application/xml");

                // fileId is placed into the query as it is, without escaping.
                return ExecuteRequest(request);
            }
            finally
            {
                BaseURL = oldBaseURL;
            }
        }

        /// <summary>
        /// Function that will call the SelsaRix Drive Adapter REST service and fetch the local Drive ID for a document, given it's disk path and name
        /// </summary>
        public string GetFileIdFromFileInfo(string filePath, string port)
        {
            // Asks the same local adapter for the drive id of a file path and returns the raw XML
            // body. Errors propagate, and the base URL is restored.
            string oldBaseURL = BaseURL;
            BaseURL = "http://localhost:" + port + "/";
            try
            {
                // The full path is escaped so separators and spaces survive the query string. For
                // example, C:\a b\c.txt becomes C%3A%5Ca%20b%5Cc.txt.
                string encodedDocPath = Uri.EscapeDataString(filePath);
                //Setup a RestSharp Request, note that Method is GET
                var request = new RestRequest(string.Format("GetIdByPath2?path={0}", encodedDocPath), Method.GET);
                request.RequestFormat = DataFormat.Xml; // XML, JSON
                request.AddHeader("Content-Type", "application/xml");
                request.AddHeader("Accept", "application/xml");

                return ExecuteRequest(request);
            }
            finally
            {
                BaseURL = oldBaseURL;
            }
        }

        /// <summary>
        /// Function that will call the SelsaRixDrive REST service and returns the versions of a document
        /// associated with the users Kenesto account
        /// </summary>
        public Models.SelsaRixDrive.FileVersionsListNode ListDocumentVersions(string documentId, string userData)
        {
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;
            try
            {
                // Vault calls need a prior successful LoginSelsaRixDrive. A null session token
                // makes EscapeDataString throw, which is caught and becomes null.
                string token = Uri.EscapeDataString(KenestoSessionToken);
                // The escaped session token fills t, the document id fills fid, and userData fills
                // ud without escaping.
                string url = string.Format(Kenesto_API_ListVersions, token, documentId, userData);

                //Setup a RestSharp Request, note that Method is Get
                var request = InitRequest(url, Method.GET);
                // Like every drive method below, any exception is logged at Info level and turned
                // into null. Null therefore covers a missing session, HTTP errors and bad JSON
                // alike.
                return ExecuteRequest<FileVersionsListNode>(request);
            }
            catch (Exception ex)
            {
                Log.Info($"SelsaRixWebService.ListDocumentVersions(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;
        }

        /// <summary>
        /// Functions that will CheckIn multiple files
        /// </summary>
        public FileOperationResponse CheckInMultipleDocuments(List<string> documentIds, string comment)
        {
            // Checks in several documents with one shared comment. It needs a prior
            // LoginSelsaRixDrive and returns null on any failure.
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;
            try
            {
                string token = Uri.EscapeDataString(KenestoSessionToken);

                // Body is {"Identifiers":[…],"Comment":"…"}. A null comment is left out because
                // the static constructor's settings ignore nulls, if Utils.ToJSON uses those
                // defaults.
                string jsonParams = Utils.ToJSON(new
                {
                    Identifiers = documentIds,
                    Comment = comment                 
                });

                // Only the token goes in the URL; everything else is sent in the body.
                string url = string.Format(Kenesto_API_CheckInMultiple, token);

                // Setup a RestSharp Request, note that Method is Post
                var request = InitRequest(url, Method.POST);
                request.AddParameter("application/json", jsonParams, ParameterType.RequestBody);
                var response = ExecuteRequest<FileOperationResponse>(request);

                return response;
            }
            catch (Exception ex)
            {
                Log.Info($"SelsaRixWebService.CheckInMultipleDocuments(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;
        }

        /// <summary>
        /// Function that will CheckIn a single file with a check-in comment
        /// </summary>
        public FileOperationResponse CheckInDocument(string fileId, string comment)
        {
            // Checks in one file with a comment. It needs a prior LoginSelsaRixDrive and returns
            // null on any failure.
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;
            try
            {
                //Param for token must be URL encoded
                string token = Uri.EscapeDataString(KenestoSessionToken);

                // Unlike the multi-file call, the data is nested under a checkInInfo object with
                // Identifier and CheckInComment.
                string jsonParams = Utils.ToJSON(new
                {
                    checkInInfo = new
                    {
                        Identifier = fileId,
                        CheckInComment = comment                        
                    }
                });

                string url = string.Format(Kenesto_API_CheckIn, token);

                //Setup a RestSharp Request, note that Method is Post
                var request = InitRequest(url, Method.POST);
                request.AddParameter("application/json", jsonParams, ParameterType.RequestBody);
                var response = ExecuteRequest<FileOperationResponse>(request);

                return response;
            }
            catch (Exception ex)
            {
                Log.Info($"SelsaRixWebService.CheckInDocument(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;

        }

        /// <summary>
        /// Funcion that will call SelsaRix Drive REST service to check out a file from the centralized file storage
        /// </summary>
        public FileOperationResponse CheckOutDocument(string documentId, string userData)
        {
            // Checks out one document with a GET that carries the token, document id and user data
            // in the query. It returns null on any failure, including a missing session.
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;            
            try
            {
                //Token must be URL encoded
                string token = Uri.EscapeDataString(KenestoSessionToken);

                //Build URL
                string url = string.Format(Kenesto_API_CheckOut, token, documentId, userData);
                //Setup a RestSharp Request, note that Method is Get
                var request = InitRequest(url, Method.GET);
                // The operation result comes back in the reply body, which is deserialized into
                // FileOperationResponse.
                var response = ExecuteRequest<FileOperationResponse>(request);

                return response;
            }
            catch (Exception ex)
            {
                Log.Info($"SelsaRixWebService.CheckOutDocument(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;
        }

        /// <summary>
        /// Funcion that will call SelsaRix Drive REST service to check out multiple files from the centralized file storage
        /// </summary>
        public FileOperationResponse CheckOutMultipleDocuments(string[] documentId, string userData)
        {
            // Checks out several documents with a POST. The ids go in the body as Identifiers, and
            // user data goes in the query. It returns null on any failure.
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;
            try
            {
                //Token must be URL encoded
                string token = Uri.EscapeDataString(KenestoSessionToken);

                //Build URL
                string url = string.Format(Kenesto_API_CheckOutMultiple, token, userData);

                string jsonParams = Utils.ToJSON(new
                {
                    Identifiers = documentId
                });

                //Setup a RestSharp Request, note that Method is Post
                var request = InitRequest(url, Method.POST);
                request.AddParameter("application/json", jsonParams, ParameterType.RequestBody);
                var response = ExecuteRequest<FileOperationResponse>(request);

                return response;
            }
            catch (Exception ex)
            {
                Log.Info($"SelsaRixWebService.CheckOutMultipleDocuments(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;
        }

        /// <summary>
        /// Funcion that will call SelsaRix Drive REST service to retrieve the info of a document
        /// </summary>
        public DocumentInfoRoot RetrieveObjectInfo(string objectId, string userData)
        {
            // Fetches document metadata for an object id. It returns null on any failure,
            // including a missing session.
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;
            try
            {
                //Token must be URL encoded
                string token = Uri.EscapeDataString(KenestoSessionToken);

                // Built without InitRequest, so no JSON headers are sent, but ExecuteRequest<T>
                // still parses the reply as JSON.
                var request = new RestRequest(string.Format(Kenesto_API_RetrieveObject, token, objectId, "DOCUMENT", userData), Method.GET);

                return ExecuteRequest<DocumentInfoRoot>(request);
            }
            catch (Exception ex)
            {
                Log.Info($"SelsaRixWebService.RetrieveObjectInfo(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;
        }

        /// <summary>
        /// Function that will return the download access URL of a file when given a DriveID
        /// </summary>
        public string DownloadFile(string fileId)
        {
            // Returns a download URL for a drive file id, not the file contents. It gives null
            // when the session is missing, the call fails, or the reply lacks
            // ResponseData.AccessUrl.
            string oldBaseURL = BaseURL;
            BaseURL = KENESTO_BASE_URL;
            try
            {
                //Token must be URL encoded
                string token = Uri.EscapeDataString(KenestoSessionToken);

                string url = string.Format(Kenesto_API_DownloadFile, token, fileId);

                //Setup a RestSharp Request, note that Method is Get
                var request = InitRequest(url, Method.GET);
                dynamic response = ExecuteRequest<dynamic>(request);
                // AccessUrl is read as a JSON value and returned as a string, so callers must
                // fetch the file from that URL themselves.
                return response.ResponseData.AccessUrl.Value;
            }
            catch (Exception ex)
            {
                Log.Info($"SelsaRixWebService.DownloadFile(). Message {ex.Message}");
            }
            finally
            {
                BaseURL = oldBaseURL;
            }

            return null;
        }

        #endregion
        #region Forge Methods
        /// <summary>
        /// Function that will obtain a Forge access token to be used for Forge translation
        /// </summary>
        /// <returns>Forge access token</returns>
        public AccessTokenInfo GetForgeToken(string scope)
        {
            // Asks the main API to issue a token for GetForgeToken's scope, authorized by the
            // current _token. No token check or fallback happens here, so an unset token is sent
            // as an empty query value.
            var url = Properties.Resources.API_v1_ForgeToken_EndPoint + @"?token=" + _token;
            var request = InitRequest(url, Method.POST);
            // The scope is inserted into the JSON text by concatenation without escaping. For
            // example, "data:read" gives {"scope":"data:read"}.
            var body = "{\"scope\":\"" + scope + "\"}";
            request.AddParameter("application/json", body, ParameterType.RequestBody);
            // Deserialized into the same AccessTokenInfo model that Autorize uses, so access_token
            // and expires_in carry the same meaning.
            return ExecuteRequest<AccessTokenInfo>(request);
        }
       
        public string PostForgeTranslationRequest(string modelUrn, string references)
        {
            // Submits a translation request for a model URN with its references, using the current
            // _token.
            var url = Properties.Resources.API_v1_ForgeTranslation_EndPoint + @"?token=" + _token;
            var request = InitRequest(url, Method.POST);
            // references is sent as a single string member, so any list it represents must already
            // be encoded by the caller.
            var body = Utils.ToJSON
            (
                    new
                    {
                        modelUrn = modelUrn,
                        references = references
                    }
            );
            request.AddParameter("application/json", body, ParameterType.RequestBody);
            // Returns the raw response body. The server's reply is passed back unparsed to the
            // caller.
            return ExecuteRequest(request);

        }
        #endregion

    }
}
