/*
 * Fetches component health data from a library health REST service for the current enterprise
 * vault. Every public call goes through ExecuteCall, which checks a cached internal option, reuses
 * or creates a REST client keyed by vault GUID, and hands the vault session handle and client to a
 * delegate. Any exception is logged and turned into a default result.
 * GetComponentGuidsByReportName pages through a report's components, while GetComponentIssues
 * converts a component's areas and keeps only areas with remaining issues. The option flag, logger
 * and client cache are static fields shared by all calls.
 */
using Melnotro.Edp.Classes;
using Melnotro.Edp.UI.Controls.ComponentHealth;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO;
using RT_LoggerInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.ComponentHealth.Common
{
    public class ComponentHealthService
    {
        /// <summary>
        /// Null means the option has not been read yet; once set, the value is kept for the life of
        /// the process, so later option changes are not seen.
        /// </summary>
        private static bool? isLibraryHealthLogicEnabled;
        private static bool IsLibraryHealthLogicEnabled
        {
            get
            {
                if (isLibraryHealthLogicEnabled == null)
                {
                    isLibraryHealthLogicEnabled = IsLibraryHealthLogicEnabledImpl();
                }
                return isLibraryHealthLogicEnabled == true;
            }
        }

        private const string LibraryHealthOptionsName = "LibraryHealth";
        private const string LoggerModuleName = "ComponentHealthService";

        private static ILogger logger;

        public static async Task<IList<string>> GetComponentGuidsByReportName(string reportName)
        {
            // The report's IssuesCount is used as the total number of components to page through;
            // if the feature is disabled or the call fails, this is 0, the loop is skipped and an
            // empty list is returned.
            var reportComponentsCount = await ExecuteCall(async (sessionId, client) =>
            {
                return (await client.GetComponentHealthReportInfoAsync(sessionId, reportName, CancellationToken.None)).IssuesCount;
            });

            var componentGuids = new List<string>();
            var loadedComponentsCount = 0;
            // The number already loaded is sent as the offset of the next page; with a count of
            // 250 and pages of 100, offsets 0, 100 and 200 are requested.
            while (loadedComponentsCount < reportComponentsCount)
            {
                IList<string> reportComponentGuids = await ExecuteCall<IList<string>>(async (sessionId, client) =>
                {
                    var response = await client.GetComponentsInfoByReportNameAsync(sessionId, reportName, loadedComponentsCount, CancellationToken.None);
                    return response.Components.Select(c => TrimRevisionGuid(c.RevisionGuid)).ToList();
                });
                // A null or empty page ends the loop, so a count larger than what the server
                // actually returns cannot loop forever.
                if (reportComponentGuids == null || reportComponentGuids.Count == 0)
                {
                    break;
                }
                loadedComponentsCount += reportComponentGuids.Count;
                componentGuids.AddRange(reportComponentGuids);
            }
            return componentGuids;
            
        }

        public static async Task<IList<ComponentIssuesInfo>> GetComponentIssues(string componentGuid)
        {
            var cancellation = new CancellationTokenSource();
            // When the feature is disabled, no client exists or the call throws, this returns null
            // rather than an empty list.
            return await ExecuteCall<IList<ComponentIssuesInfo>>(async (sessionId, client) =>
            {
                var response = await client.GetSingleComponentHealthInfoAsync(sessionId, componentGuid, cancellation.Token);
                return response.Areas.Select(ConvertArea).Where(i => i.Issues.Any()).ToList();
            });
        }

        /// <summary>
        /// Holds at most one entry, because a new vault GUID clears it first; a null client is
        /// cached too, so a vault without a service URL is not asked again.
        /// </summary>
        private static Dictionary<string, ComponentHealthRestClient> restClientCache = new Dictionary<string, ComponentHealthRestClient>();

        private static ComponentHealthRestClient GetComponentHealthRestClient(Rt_EDMS.IEDMS_DXPServerManager manager)
        {
            var url = string.Empty;
            var discovery = manager.GetDiscoveryService();
            try
            {
                // A throwing discovery lookup leaves the URL empty, which yields a null client.
                url = discovery.LibraryHealthServiceUrl();
            }
            catch (Exception)
            {
                // do nothing for compatibility
            }
            if (!string.IsNullOrEmpty(url))
            {
                return new ComponentHealthRestClient(url);
            }
            return null;
        }

        private static ComponentIssuesInfo ConvertArea(DtoArea response)
        {
            var issues = new List<ComponentIssue>();
            foreach (var issue in response.Issues)
            {
                // Detail types are joined with commas, so types A and B give "A,B"; null details
                // give an empty string.
                var details = issue.Details == null ? string.Empty : string.Join(",", issue.Details.Select(d => d.Type));
                var i = new ComponentIssue(issue.Name, issue.Title, issue.Description, details, issue.Level);
                if (!skipIssuesIssueLevels.Contains(i.Level))
                {
                    issues.Add(i);
                }
            }
            return new ComponentIssuesInfo(response.Name, response.Title, issues.ToArray());
        }



        /// <summary>
        /// Issues at these levels are dropped by ConvertArea, which can leave an area with no
        /// issues.
        /// </summary>
        private static ComponentIssueLevel[] skipIssuesIssueLevels = new[] { ComponentIssueLevel.Unknown, ComponentIssueLevel.Status };

        private static bool IsLibraryHealthLogicEnabledImpl() {
            var options = DXP.GlobalVars.Client.GetInternalOptions();
            // A missing option counts as disabled.
            return options.OptionExists(LibraryHealthOptionsName) && options.ReadBoolean(LibraryHealthOptionsName);
        }

        private static void LogException(Exception ex) {
            if (logger == null) {
                // The logger is created on the first exception only.
                logger = DXP.GlobalVars.Client.GetClientAPI().GetLogManager().CreateLogger(LoggerModuleName);
            }
            logger?.Error($"Exception: {ex.Message}. Type: {ex.GetType()}");
        }

        private static async Task<T> ExecuteCall<T>(Func<string, ComponentHealthRestClient, Task<T>> task) {
            if (!IsLibraryHealthLogicEnabled) {
                // Default is null for reference results and 0 for the issue count.
                return default(T);
            }
            var manager = EDP.Utils.GetDXPServerManager();
            var vault = manager.GetEnterpriseVault();
            if (vault != null) {
                var sessionId = vault.GetSessionHandle();
                ComponentHealthRestClient client = null;
                if (restClientCache.ContainsKey(vault.GetVaultGUID())) {
                    client = restClientCache[vault.GetVaultGUID()];
                } else {
                    restClientCache.Clear();
                    client = GetComponentHealthRestClient(manager);
                    restClientCache[vault.GetVaultGUID()] = client;
                }
                if (client != null) {
                    try {
                        return await task(sessionId, client);
                    } catch (Exception ex) {
                        LogException(ex);
                        return default(T);
                    }
                }
            }
            return default(T);
        }

        private static string TrimRevisionGuid(string revisionGuid)
        {
            // The prefix is matched case-insensitively, so "r_abc" becomes "abc"; other values
            // come back unchanged.
            if (revisionGuid.StartsWith("R_", StringComparison.OrdinalIgnoreCase))
            {
                return revisionGuid.Substring("R_".Length);
            }
            return revisionGuid;
        }
    }
}
