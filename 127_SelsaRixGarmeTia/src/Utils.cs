/*
 * Static helpers that build BOM names and spreadsheet links, map an API URL to
 * environment-specific login URL, app URL, client id or auth endpoint by matching enum Description
 * text, format ISO 8601 dates, and add URL, Base64 and JSON string extensions. Others find and
 * start helper executables and cache an access token per login. The token cache pairs
 * SaveTokenInTemp with GetTokenFromMem. Both use the path CommonApplicationData\SelsaRix\<Base64
 * of login> and a two-line format: the token, then the expiry written by
 * ConvertDateTimeToISO8601String.
 */
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.GarmeTia.Enums;
using SelsaRix.GarmeTia.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace SelsaRix.GarmeTia
{
    public static class Utils
    {
        /// <summary>
        /// MainWindowHandle is IntPtr.Zero when the process has no main window.
        /// </summary>
        public static IntPtr GetCurrentProcessWindowHandle()
        {
            return System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
        }

        public static string GetExtractorVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Appends -Parts only for PartsEBOM: Gear becomes Gear-Parts, and any other type leaves
        /// the name unchanged.
        /// </summary>
        public static string PrepareBOMDocumentName(string solidDocName, EBOMType bomType)
        {
            var bomSuffix = bomType == EBOMType.PartsEBOM ? "-Parts" : string.Empty;
            return string.Format("{0}{1}", solidDocName, bomSuffix);
        }

        /// <summary>
        /// With isMultiLevel false the query is empty but the ? stays: appUrl/spreadsheet/bom/42?
        /// versus appUrl/spreadsheet/bom/42?viewMode=multiple.
        /// </summary>
        public static string PrepareBOMDocumentLink(string appUrl, string bomId, bool isMultiLevel = false)
        {
            var viewMode = isMultiLevel ? "viewMode=multiple" : string.Empty;
            return string.Format("{0}/spreadsheet/bom/{1}?{2}", appUrl, bomId, viewMode);
        }

        /// <summary>
        /// SinglePartEBOM and MultiPartEBOM go under /inventory/ and every other type under /bom/;
        /// only MultiLevelEBOM gets viewMode=multiple. For example, MultiPartEBOM with id 7 gives
        /// appUrl/spreadsheet/inventory/7?viewMode=single.
        /// </summary>
        public static string PrepareBOMDocumentLink(string appUrl, string bomId, EBOMType bomType)
        {
            var typeFolder = (bomType == SelsaRix.ConfigurationStore.Enums.EBOMType.SinglePartEBOM ||
                bomType == SelsaRix.ConfigurationStore.Enums.EBOMType.MultiPartEBOM) ? "/inventory/" : "/bom/";

            var viewModeQueryParam = bomType == SelsaRix.ConfigurationStore.Enums.EBOMType.MultiLevelEBOM ?
                "multiple" : "single";

            return new StringBuilder(appUrl)
               .Append("/spreadsheet")
               .Append(typeFolder)
               .Append(bomId)
               .Append("?viewMode=")
               .Append(viewModeQueryParam).ToString();
        }

        /// <summary>
        /// Looks up the field named by the value, so the value must be a declared member. It
        /// returns the first DescriptionAttribute text, or the member name when none is present.
        /// </summary>
        public static string GetEnumDescription(Enum enumValue)
        {
            var descriptionAttributes = (DescriptionAttribute[])enumValue
                .GetType()
                .GetField(enumValue.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false);

            return descriptionAttributes?.Length > 0 ? descriptionAttributes[0].Description : enumValue.ToString();
        }

        /// <summary>
        /// Returns every value of T in the order Enum.GetValues gives, which is sorted by
        /// underlying value.
        /// </summary>
        public static IEnumerable<T> EnumToList<T>()
        {
            var type = typeof(T);

            // Only types deriving directly from Enum pass; any other T throws ArgumentException.
            if (type.BaseType != typeof(Enum))
                throw new ArgumentException("T must be of type System.Enum");

            var enumValues = Enum.GetValues(type);
            var enumValueList = new List<T>(enumValues.Length);

            // The foreach casts each value to int, so T needs an int-backed enum; each member is
            // rebuilt from its number through Enum.Parse.
            foreach (int val in enumValues)
                enumValueList.Add((T)Enum.Parse(type, val.ToString()));

            return enumValueList;
        }
        /// <summary>
        /// Finds the first EApiEnvironment whose Description occurs in apiUrl, falling back to
        /// Development, then returns the Description of the EAuthEnviroment member with the same
        /// numeric value.
        /// </summary>
        public static string GetLoginUrlByApiUrl(string apiUrl)
        {
            if (string.IsNullOrEmpty(apiUrl))
                return string.Empty;

            var authEnvironments = EnumToList<EApiEnvironment>();

            if (authEnvironments == null)
                return string.Empty;

            var currentItemEnv = EApiEnvironment.Development;

            // First match wins, so if one description text is contained in another, enum order
            // decides.
            foreach (var itemEnv in authEnvironments)
            {
                var env = GetEnumDescription(itemEnv);
                if (apiUrl.Contains(env))
                {
                    currentItemEnv = itemEnv;
                    break;
                }
            }
            // The cast maps by underlying number, so the two enums have to keep matching values
            // for the right description to come back.
            var apiEnv = (EAuthEnviroment)currentItemEnv;
            return GetEnumDescription(apiEnv);
        }

        /// <summary>
        /// Same matching as GetLoginUrlByApiUrl, but the found value is cast by number to
        /// EAppEnvironment.
        /// </summary>
        public static string GetAppUrlByApiUrl(string apiUrl)
        {
            if (string.IsNullOrEmpty(apiUrl))
                return string.Empty;

            var environments = EnumToList<EApiEnvironment>();

            if (environments == null)
                return string.Empty;

            var currentItemEnv = EApiEnvironment.Development;

            foreach (var itemEnv in environments)
            {
                var env = GetEnumDescription(itemEnv);
                if (apiUrl.Contains(env))
                {
                    currentItemEnv = itemEnv;
                    break;
                }
            }
            var appEnv = (EAppEnvironment)currentItemEnv;
            return GetEnumDescription(appEnv);
        }

        /// <summary>
        /// The ticks become a DateTime with Kind Unspecified, which ToUniversalTime in the overload
        /// below treats as local time.
        /// </summary>
        public static string ConvertDateTimeToISO8601String(long ticks)
        {
            var dt = new DateTime(ticks);
            return ConvertDateTimeToISO8601String(dt);
        }

        public static string ConvertDateTimeToISO8601String(DateTime dateTime)
        {
            // Converts to UTC first, so K writes Z and fractions of a second are dropped; a local
            // 14:30:05.7 at UTC+2 becomes 12:30:05Z in the time part.
            return dateTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssK", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts only the shape written above and throws FormatException otherwise. With a
        /// trailing Z, the result is converted to local time; AssumeLocal applies only when no zone
        /// is present.
        /// </summary>
        public static DateTime ConvertISO8601StringToDateTime(string dateTime)
        {
            return DateTime.ParseExact(dateTime, "yyyy-MM-ddTHH:mm:ssK", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeLocal);
        }

        /// <summary>
        /// Percent-encodes everything outside the unreserved set, so a b&amp;c becomes a%20b%26c;
        /// null throws.
        /// </summary>
        public static string UrlEncode(this string param)
        {
            return Uri.EscapeDataString(param);
        }

        public static string UrlDecode(this string param)
        {
            return Uri.UnescapeDataString(param);
        }

        /// <summary>
        /// Null or empty gives an empty string; otherwise UTF-8 bytes become Base64, so abc becomes
        /// YWJj.
        /// </summary>
        public static string Base64Encode(this string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
                return string.Empty;

            var plainTextBytes = Encoding.UTF8.GetBytes(inputString);
            return Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Reverses Base64Encode; text that is not valid Base64 throws FormatException.
        /// </summary>
        public static string Base64Decode(this string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
                return string.Empty;

            var base64EncodedBytes = Convert.FromBase64String(inputString);
            return Encoding.UTF8.GetString(base64EncodedBytes);
        }

        /// <summary>
        /// Uses Newtonsoft.Json, unlike JSONSerializaer, so JsonProperty names apply. Any exception
        /// yields default(T).
        /// </summary>
        public static T DeserializeJSON<T>(this string inputString)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(inputString);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }

        public static string ToJSON(this object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// True only for absolute URLs with exactly the http scheme; an https URL fails here and
        /// passes CheckHTTPSURL instead.
        /// </summary>
        public static bool CheckHTTPURL(string url)
        {
            Uri uriResult;
            return Uri.TryCreate(url, UriKind.Absolute, out uriResult) && uriResult.Scheme == Uri.UriSchemeHttp;
        }
        public static bool CheckHTTPSURL(string url)
        {
            Uri uriResult;
            return Uri.TryCreate(url, UriKind.Absolute, out uriResult) && uriResult.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Folder holding this assembly's file, not the process working directory.
        /// </summary>
        public static string GetExecutingFolder()
        {
            var path = Assembly.GetExecutingAssembly().Location;
            return Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Builds &lt;roaming AppData&gt;\SelsaRix\&lt;productName&gt; with literal backslashes and
        /// creates nothing on disk; GetLogFolder appends \Logs to it.
        /// </summary>
        public static string GetProductDataFolder(string productName)
        {
            var productDataPath = string.Format(@"{0}\SelsaRix\{1}",
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), productName);

            return productDataPath;
        }

        public static string GetLogFolder(string productName)
        {
            return string.Format(@"{0}\Logs", GetProductDataFolder(productName));
        }

        /// <summary>
        /// Starts SelsaRixMonitor.exe from ProgramFiles\SelsaRix\BackgroundUploader when the file
        /// exists and does nothing otherwise. For a 32-bit process, ProgramFiles resolves to the
        /// x86 folder.
        /// </summary>
        public static void RunMonitor(string arguments = null)
        {
            var folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                "SelsaRix", "BackgroundUploader"), "SelsaRixMonitor.exe");
            if (File.Exists(folder))
            {
                Process.Start(folder, arguments);
            }
        }

        /// <summary>
        /// Packs message and url into a pair, serializes it to JSON and Base64-encodes that, so the
        /// monitor gets one argument, showBalloonTip:&lt;base64&gt;, with no spaces or quotes.
        /// </summary>
        public static void RunMonitorBalloonTip(string message, string url = null)
        {
            var messageValue = new IwLib.Structures.Pair<string, string>(message, url);
            var messageJson = messageValue.ToJSON();
            var messageBase64 = messageJson.Base64Encode();
            var arguments = "showBalloonTip:" + messageBase64;
            RunMonitor(arguments);
        }

        /// <summary>
        /// Searches every folder below the parent of this assembly's folder and starts the first
        /// SelsaRixFolderExtractor.exe found; with several copies, enumeration order picks one.
        /// </summary>
        public static void RunFolderExtractor(string arguments = null)
        {
            var currentFolder = SelsaRix.GarmeTia.Utils.GetExecutingFolder();
            var extractorPath = Directory.EnumerateFiles($"{currentFolder}\\..", "SelsaRixFolderExtractor.exe",
                SearchOption.AllDirectories).FirstOrDefault();
            if (extractorPath != null)
            {
                Process.Start(extractorPath, arguments);
            }
        }

        /// <summary>
        /// Process.Start with a URL opens it through the shell's default handler.
        /// </summary>
        public static void GoToUrl(string url)
        {
            Process.Start(url);
        }

        /// <summary>
        /// Writes the token and its expiry as two lines to a per-login file that GetTokenFromMem
        /// reads back.
        /// </summary>
        public static void SaveTokenInTemp(string login, string accessToken, DateTime expiresAt)
        {
            // Returns early only when both values are empty.
            if (string.IsNullOrEmpty(login) && string.IsNullOrEmpty(accessToken))
                return;

            var fileName = login.Base64Encode();

            var tempPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            var filePath = Path.Combine(tempPath, @"SelsaRix", fileName);

            var expiresAtValue = ConvertDateTimeToISO8601String(expiresAt);

            if (!Directory.Exists(Path.Combine(tempPath, @"SelsaRix")))
                Directory.CreateDirectory(Path.Combine(tempPath, @"SelsaRix"));

            // The file has to exist before SetAccessControl can apply its access list.
            if (!File.Exists(filePath))
                File.Create(filePath).Dispose();

            // Blocks inherited rules without copying them, then grants full control to the current
            // Windows user as the only rule, so other accounts lose access to the token file.
            var fileSecurity = new FileSecurity();
            fileSecurity.SetAccessRuleProtection(true, false);
            fileSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User,
                FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(filePath, fileSecurity);

            var linesToWrite = new[] { accessToken, expiresAtValue };
            // WriteAllLines replaces any earlier content, so each save keeps a single token.
            File.WriteAllLines(filePath, linesToWrite);
        }

        /// <summary>
        /// Reads the file written by SaveTokenInTemp. An empty login or a missing file gives a
        /// default pair: a null token and DateTime.MinValue.
        /// </summary>
        public static KeyValuePair<string, DateTime> GetTokenFromMem(string login)
        {
            if (string.IsNullOrEmpty(login))
                return new KeyValuePair<string, DateTime>();

            var token = string.Empty;
            var expiresAt = DateTime.MinValue;

            var fileName = login.Base64Encode();

            var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"SelsaRix", fileName);

            if (File.Exists(filePath))
            {
                // A file with fewer than two lines throws IndexOutOfRangeException, and a
                // malformed second line throws FormatException.
                var lines = File.ReadAllLines(filePath);

                token = lines[0];
                // The stored UTC expiry comes back as local time.
                expiresAt = ConvertISO8601StringToDateTime(lines[1]);
                return new KeyValuePair<string, DateTime>(token, expiresAt);
            }

            return new KeyValuePair<string, DateTime>();
        }

        /// <summary>
        /// Picks the first EAuthEnviroment whose Description occurs in apiUrl, falling back to
        /// Development, and returns that environment's client id resource. An empty URL gives null,
        /// unlike the empty string from the URL helpers above.
        /// </summary>
        public static string GetClientId(string apiUrl)
        {
            if (string.IsNullOrEmpty(apiUrl))
                return null;

            var environments = EnumToList<EAuthEnviroment>();
            var currentItemEnv = EAuthEnviroment.Development;

            foreach (var itemEnv in environments)
            {
                var env = GetEnumDescription(itemEnv);
                if (apiUrl.Contains(env))
                {
                    currentItemEnv = itemEnv;
                    break;
                }
            }

            string id = string.Empty;
            // A matched member other than these three leaves the id empty.
            switch (currentItemEnv)
            {
                case EAuthEnviroment.Development:
                    id = Properties.Resources.dev_ClientId;
                    break;
                case EAuthEnviroment.Stage:
                    id = Properties.Resources.stage_ClientId;
                    break;
                case EAuthEnviroment.Production:
                    id = Properties.Resources.prod_ClientId;
                    break;
            }
            return id;
        }

        /// <summary>
        /// Same environment matching as GetClientId, returning the auth endpoint resource for
        /// Development, Stage or Production.
        /// </summary>
        public static string GetAuthEndPoint(string apiUrl)
        {
            if (string.IsNullOrEmpty(apiUrl))
                return null;

            var environments = EnumToList<EAuthEnviroment>();
            var currentItemEnv = EAuthEnviroment.Development;

            foreach (var itemEnv in environments)
            {
                var env = GetEnumDescription(itemEnv);
                if (apiUrl.Contains(env))
                {
                    currentItemEnv = itemEnv;
                    break;
                }
            }

            string url = string.Empty;
            switch (currentItemEnv)
            {
                case EAuthEnviroment.Development:
                    url = Properties.Resources.dev_authEndPoint;
                    break;
                case EAuthEnviroment.Stage:
                    url = Properties.Resources.stage_authEndPoint;
                    break;
                case EAuthEnviroment.Production:
                    url = Properties.Resources.prod_authEndPoint;
                    break;
            }
            return url;
        }

        /// <summary>
        /// Divides by 1000 three times for decimal gigabytes: 2,500,000,000 bytes gives 2.5.
        /// </summary>
        public static decimal BytesToGigabytes(decimal bytes)
        {
            return bytes / 1000m / 1000m / 1000m;
        }

        /// <summary>
        /// Removes every backslash from the root. C:\dir becomes C:, a UNC path \\server\share\x
        /// becomes servershare, and a relative path gives an empty string.
        /// </summary>
        public static string GetPathRoot(string path)
        {
            var root = Path.GetPathRoot(path);
            return root.Replace("\\", "");
        }
    }
}
