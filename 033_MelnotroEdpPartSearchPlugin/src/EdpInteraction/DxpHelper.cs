/*
 * Wraps calls into the host application's client, portal, supplier manager and vault services for
 * the part search plugin. It covers GUI action lists, preference pages, sign-in and registration
 * pages, supplier link editing, ZIP export and part acquisition. Commands go out in two ways:
 * through DXP.Utils routing helpers, or through the client's IProcessLauncher in SendMessage.
 * Action lists are cached in a static dictionary shared by all instances, and ResetCache clears
 * it. Acquisition creates a request first and then opens a new component library document that
 * consumes the request id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Melnotro.Dxp;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.PartSearch.Engine.Interfaces;
using Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction;
using Melnotro.Edp.PartSearch.Views;
using Melnotro.Edp.Search.Common.Interfaces;
using Melnotro.Edp.Search.Common.Interfaces.Analytics;
using Melnotro.Edp.Search.Common.X2;
using Melnotro.Edp.UI;
using Melnotro.RtDotNetHelpers;
using Melnotro.Sdk.DxpAppServer;
using Rt_EDMS;
using RT_InterfaceListAdapter;
using RT_SupplierManager;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction
{
    /// <summary>
    /// Предоставляет доступ к API программы
    /// </summary>
    internal class DxpHelper : IDxpHelper
    {
        /// <summary>
        /// Fetched once when the class is first touched and shared by every instance, so all
        /// statistics and acquisition requests go through the same service objects.
        /// </summary>
        private static readonly IVaultStatictics VaultStatistics = ServiceFactory.Instance.GetVaultStatistics();
        private static readonly IAcquisitionRequestsService AcquisitionRequestsService = ServiceFactory.Instance.GetAcquisitionRequestsService();
        /// <summary>
        /// Maps a tree name to its materialized commands. An entry stays until ResetCache,
        /// including the empty array stored when the lookup failed.
        /// </summary>
        private static readonly Dictionary<string, IDxpCommand[]> ActionsCache = new Dictionary<string, IDxpCommand[]>();

        /// <summary>
        /// Resolved again on every access, so each loop iteration in GetSuggestedKeywordParameters
        /// calls GetSupplierManager once more.
        /// </summary>
        private static ISupplierManager SupplierManager => (ISupplierManager) EDP.Utils.GetSupplierManager();

        private RT_AcquisitionServer.IVaultAcquisitionServer VaultAcquisitionServer
        {
            get
            {
                // The AcquisitionManager module has to be started before it can be fetched by
                // name. A failed start, or a module that does not implement
                // IVaultAcquisitionServer, gives null.
                return DXP.GlobalVars.Client.StartServer("AcquisitionManager") ?
                    DXP.GlobalVars.Client.GetServerModuleByName("AcquisitionManager") as RT_AcquisitionServer.IVaultAcquisitionServer : null;
            }
        }

        /// <inheritdoc />
        public bool IsServiceAvailable()
        {
            return true;
        }

        /// <inheritdoc />
        public IEnumerable<IDxpCommand> EnumCommandsByTreeName(string treeName)
        {
            return GetActionsByTreeNameCached(treeName);
        }

        /// <inheritdoc />
        public void ResetCache()
        {
            ActionsCache.Clear();
        }

        /// <summary>
        /// Runs lazily and is only evaluated by ToArray in GetActionsByTreeNameCached. Items that
        /// are not IExternalActionItem or are hidden are dropped, so the command count can be lower
        /// than the list count.
        /// </summary>
        private IEnumerable<IDxpCommand> EnumActionItemByTreeName(string treeName)
        {
            var iActionList = GetActionInterfaceListByTreeName(treeName);
            // A null list, from a missing client or a failed lookup, ends the sequence empty
            // instead of throwing.
            if (iActionList == null)
                yield break;

            RT_ClientServerInterface.IExternalActionItem actionItem;
            var actionListAdapter = Basic.DotNetHelpers.Factory.CreateInterfaceListAdapter(iActionList);

            for (var i = 0; i < actionListAdapter.GetCount(); i++)
            {
                actionItem = actionListAdapter.Get(i) as RT_ClientServerInterface.IExternalActionItem;
                if (actionItem == null || !actionItem.GetVisible())
                    continue;

                yield return new DxpCommand(actionItem);
            }
        }

        private rt_basic.IInterfaceList GetActionInterfaceListByTreeName(string treeName)
        {
            try
            {
                // Returns null when there is no client, and the catch turns any GUI manager
                // failure into null as well.
                return DXP.GlobalVars.Client?.GetGUIManager().GetActionListFromTree(treeName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IEnumerable<IDxpCommand> GetActionsByTreeNameCached(string treeName)
        {
            // The first call for "Main" runs the enumeration and stores the result; later calls
            // reuse it even if visibility has changed in the host since then.
            if (!ActionsCache.ContainsKey(treeName))
                ActionsCache[treeName] = EnumActionItemByTreeName(treeName).ToArray();
            return ActionsCache[treeName];
        }

        public string GetRegistryPath()
        {
            return DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP();
        }

        public string GetUserName()
        {
            return DXP.GlobalVars.Client.GetDXPMelnotroPortal().UserName();
        }

        public void EditComponentSupplierLinks()
        {
            var currentView = DXP.GlobalVars.Client.GetCurrentView();
            if (currentView == null)
                return;

            const string command = "SCH:ChangeSingleObject";
            var parameters = "Action=EditComponentSupplierLinks";

            // Works on schematic library documents as is. Schematic documents also get
            // "|Object=Selected", giving "Action=EditComponentSupplierLinks|Object=Selected". Any
            // other kind, or a view with no owner document, does nothing.
            switch (currentView.GetOwnerDocument()?.GetKind())
            {
                case "SCHLIB":
                    DXP.Utils.RunCommand(command, parameters);
                    break;
                case "SCH":
                    parameters += "|Object=Selected";
                    DXP.Utils.RunCommand(command, parameters);
                    break;
            }
        }

        public bool IsPortalLoggedIn()
        {
            // A missing portal counts as not logged in.
            return DXP.GlobalVars.Portal?.LoggedIn() ?? false;
        }
        
        public void SignIn()
        {
            SendMessage("EDMSInterface:Signin", null);
        }

        public void RegisterToA365()
        {
            DXP.Utils.OpenA365Register();
        }

        public void LearnMoreAboutA365()
        {
            DXP.Utils.OpenA365LearnMorePage("component-libraries", "manufacturer-part-search");
        }

        public void ShowSearchOptions()
        {
            ShowOptionsPage("IntegratedLibrary", "Parts Providers");
        }

        public void ShowNetworkActivityOptions()
        {
            ShowOptionsPage("WorkspaceManager", "NetworkActivity");
        }

        public IEnumerable<string> GetSuggestedKeywordParameters()
        {
            var count = SupplierManager.GetSuggestedKeywordParameterCount();

            for (var i = 0; i < count; i++)
                yield return SupplierManager.GetSuggestedKeywordParameter(i);
        }

        public bool GetParamIsVisible(string paramName)
        {
            var parameter = SupplierManager.FindImportParameterPreferences(paramName);
            return parameter != null && parameter.Get_Visible();
        }

        public void ExportToZipFileCommand(string vaultGuid, IEnumerable<string> componentRevisionGuids)
        {
            var parameterList = new DXP.ParameterList();
            // The sequence is read once into a list because it is used twice: joined with newlines
            // for the command and passed to the statistic.
            var revisionGuids = componentRevisionGuids.ToList();

            parameterList.AddParameter("VaultGUID", vaultGuid);
            parameterList.AddParameter("RevisionGUIDs", string.Join("\n", revisionGuids));
            // The download statistic is sent before the export command is routed.
            VaultStatistics.SendStatistic(vaultGuid, revisionGuids, "Download");
            DXP.Utils.MessageRouterSendCommandToModule("IntegratedLibrary:ExportToZip", new System.Text.StringBuilder(parameterList.ToString()), null);
        }

        public bool IsItemEditable(string vaultGuid, string itemGuid)
        {
            // Each missing link (empty vault GUID, unknown vault, unknown item) gives false
            // instead of throwing.
            if (string.IsNullOrEmpty(vaultGuid))
                return false;

            IEDMS_Vault vault = VaultUtils.GetVaultByGuid(vaultGuid);
            if (vault == null)
                return false;

            IULB_Item item = vault.ItemByGUID(itemGuid);
            if (item == null)
                return false;

            return item.GetCanUpdate();
        }

        public bool IsEnterpriseVaultConnected()
        {
            return EDP.Utils.GetDXPServerManager()?.GetEnterpriseVault() != null;
        }

        public bool IsContentVaultConnected()
        {
            var contentVaultId = Melnotro.Edp.SupplyChain.Contracts.AfsInteraction.VaultId.ContentVault;
            var vaultItem = Melnotro.Edp.SupplyChain.Afs.Config.Vaults.GetVault(contentVaultId);
            return vaultItem != null;
        }

        public bool Acquire(string vaultGuid, string itemRevisionGuid, Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart selectedPart)
        {
            // The request is registered and the statistic sent before the editor opens. If the
            // private Acquire returns false, both have already happened.
            var requestId = AcquisitionRequestsService.NewRequest(selectedPart);
            VaultStatistics.SendStatistic(vaultGuid, itemRevisionGuid, "Acquisition");

            return Acquire(requestId);
        }

        private bool Acquire(string requestId)
        {
            // Opens an empty, unnamed CmpLib document and shows it. The component editor view
            // inside it gets the request id.
            var server = DXP.GlobalVars.Client.OpenNewDocument("CmpLib", string.Empty, string.Empty, false);
            if (server == null)
                return false;

            DXP.GlobalVars.Client.ShowDocument(server);
            var serverDocumentView = server.GetViewByName("SimpleComponentLibraryEditor");
            if (serverDocumentView == null)
                return false;

            var parameterList = new DXP.ParameterList();
            parameterList.AddParameter("RequestId", requestId);
            // A fresh random GUID is generated for the item on every call.
            parameterList.AddParameter("ItemGuid", Guid.NewGuid().ToString());
            DXP.Utils.MessageRouterSendCommandToModule("SingleComponentEditor:UpdateFromPartAcquisitionRequest", new System.Text.StringBuilder(parameterList.ToString()), serverDocumentView);
            return true;
        }

        private void ShowOptionsPage(string serverName, string pageName)
        {
            SendMessage("Client:SetupPreferences", $"Server={serverName}|PageName={pageName}");
        }

        private void SendMessage(string command, string commandParameters)
        {
            var client = DXP.GlobalVars.Client;

            var processLauncher = client as RT_ClientServerInterface.IProcessLauncher;
            // An empty parameter string is sent as a null builder with length 0. Otherwise the
            // length is the character count; for example, "Server=IntegratedLibrary|PageName=Parts
            // Providers" from ShowSearchOptions gives 49.
            var parameters = !string.IsNullOrEmpty(commandParameters) ? new System.Text.StringBuilder(commandParameters) : null;

            // If the client does not implement IProcessLauncher, the message is silently not sent.
            if (processLauncher == null)
                return;

            processLauncher.SendMessage(new System.Text.StringBuilder(command), parameters, commandParameters?.Length ?? 0, client.GetCurrentView());
        }
    }
}
