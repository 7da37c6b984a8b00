/*
 * Collects default SOAP endpoint addresses, a cache folder name, parameter names, service names
 * and a license kind GUID for the portal client.
 */
using System;

namespace Rt_Portal
{
    public class Consts
    {
        /// <summary>
        /// As a const, a change to this switch reaches other assemblies only when they are rebuilt.
        /// </summary>
        public const Boolean cUseLocalHost = false;
        public const String cDefaultPortalAddress_Local = "https://localhost/?cls=soap";
        public const String cDefaultPortalAddress_Remote = "https://portal1.example/?cls=soap";

        /// <summary>
        /// Ends with a backslash, so a file name can be appended directly.
        /// </summary>
        public const String cPortalCacheFolder = "Melnotro Portal Cache\\";

        public const String cPortalAPI_GUID = "ID";

        public const String cAppRegistryUrl = "AppRegistryUrl";

        // product like BuyOnlineNow
        public const String cServiceName_BuyOnlineNow = "BuyOnlineNow";

        public const String cLicenseKindGUID_OnDemandPersonal = "5C5689B4-BA30-15E4-0243-2A46299F1918";

        //  user not authenticated, 401
        public const String cClient_IDS_UserSSOLoginRequired = "Client.IDS.UserSSOLoginRequired";

        public const String cParamName_ForceSSOMethod = "ForceSSOMethod";
        public const String cParamName_ForceSSOReason = "ForceSSOReason";
        public const String cParamName_RepeatLogin = "RepeatLogin";

        public const String cServiceNameA365SharedDesigns = "A365SharedDesigns";
        public const String cServiceNameA365ValidateSession = "A365ValidateSession";
    }
}
