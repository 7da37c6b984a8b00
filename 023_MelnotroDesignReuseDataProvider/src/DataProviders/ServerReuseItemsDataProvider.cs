/*
 * Serves reuse items stored in a server vault, such as snippets and reuse blocks, and acts on the
 * host's active document view. A refresh stores the caller's callback and asks the loader for the
 * folder tree. OnFolderStructureLoaded then rebuilds the folder list and a flattened item list and
 * reports back through that callback. AsyncLoadReuseItemsModels runs after that: it loads each
 * item's snippet models from cache where it can and downloads the rest, at most eight at a time,
 * each finished download starting the next. IReuseItemsDataLoader, declared at the end, is the
 * folder source the provider depends on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Events;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.Classes;
using Melnotro.Controls.Wpf;

namespace Melnotro.DesignReuse.DataProvider.DataProviders
{
    public class ServerReuseItemsDataProvider : IReuseItemsProvider
    {
        /// <summary>
        /// Upper bound on server downloads started by AsyncLoadReuseItemsModels; the remaining
        /// models wait in pendingLoadModels until a running one finishes.
        /// </summary>
        private const int ModelLoadingConcurrencyLimit = 8;

        /// <summary>
        /// Scope name sent to analytics when CreateSnippet succeeds.
        /// </summary>
        private const string ScopeSnippets = "Snippets";

        private readonly IReuseItemsDataLoader loader;
        /// <summary>
        /// Not readonly because UpdateVaultInfo swaps it; its GUID is used by delete, reuse-block
        /// placement and edit, and the vault itself by folder lookup and browsing.
        /// </summary>
        private Rt_EDMS.IEDMS_Vault vault;
        /// <summary>
        /// Set by AsyncRefreshProviderData and invoked by OnFolderStructureLoaded;
        /// CancelRefreshProviderData nulls it so a later loader result reaches no caller.
        /// </summary>
        private ReuseItemsProviderDataLoadedCallback dataLoadedCallback;
        /// <summary>
        /// Queue of models not found in cache, waiting for a free download slot; replaced by a new
        /// list on each AsyncLoadReuseItemsModels call.
        /// </summary>
        private List<ServerSnippet> pendingLoadModels;

        public event EventHandler<ReuseItemChangedEventArgs> ReuseItemChanged;

        public event EventHandler<EventArgs> ReuseItemsChanged;

        /// <summary>
        /// Every item of every folder, flattened; rebuilt whenever a folder load completes.
        /// </summary>
        public List<IReuseItem> ReuseItems { get; } = new List<IReuseItem>();

        public List<IReuseItemsFolder> ReuseItemsFolders { get; } = new List<IReuseItemsFolder>();

        public ServerReuseItemsDataProvider(Rt_EDMS.IEDMS_Vault vault, IReuseItemsDataLoader loader)
        {
            this.vault = vault;
            this.loader = loader;

            // Both values are fixed here, so a later change of vault or workspace connection does
            // not update Name or ConnectionType.
            Name = vault.GetHRID();
            ConnectionType = DXP.Edms.IsConnectedToWorkspace() ? ConnectionType.Online : ConnectionType.Offline;
        }

        public string Name { get; }

        public ConnectionType ConnectionType { get; }

        public bool IsLoaded { get; private set; }

        public bool GetDefaultFolder(string contentTypeGuid, out string folderGuid, out string folderPath)
        {
            return DXP.GlobalVars.EDesignData.GetDefaultVaultFolderInfo(vault, contentTypeGuid, out folderGuid, out folderPath);
        }

        /// <summary>
        /// folderPath is emptied first, so when no GUI actions exist or the browser is cancelled it
        /// comes back empty while folderGuid keeps its input value.
        /// </summary>
        public bool ChooseFolder(ref string folderGuid, ref string folderPath)
        {
            folderPath = string.Empty;

            Rt_EDesignData.IEDesignData_GUIActions guiActions = DXP.GlobalVars.EDesignData?.GetGUIActions();
            if (guiActions == null)
            {
                return false;
            }

            Rt_EDMS.IULB_Folder selectedVaultFolder = null;
            var selectedFolderPath = string.Empty;
            // Pipe-separated list passed unchanged as the browser's last argument.
            var folders = "28E8A24F-56A4-4384-93B1-BEC0FB2687AD|96FDF5E0-D463-4C5C-916B-C2EC23EE8BF5";

            if (!guiActions.BrowseFolders(vault, folderGuid, string.Empty, null, ref selectedVaultFolder, ref selectedFolderPath, folders))
            {
                return false;
            }

            folderGuid = selectedVaultFolder.GetGUID();
            folderPath = selectedFolderPath;
            return true;
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool ConfigFolders()
        {
            return false;
        }

        /// <summary>
        /// IsLoaded stays false from here until the loader calls OnFolderStructureLoaded.
        /// </summary>
        public void AsyncRefreshProviderData(ReuseItemsProviderDataLoadedCallback callback)
        {
            dataLoadedCallback = callback;
            IsLoaded = false;

            loader.AsyncLoadFoldersStructure(OnFolderStructureLoaded);
        }

        /// <summary>
        /// Leaves the provider empty but marked loaded.
        /// </summary>
        public void CancelRefreshProviderData()
        {
            loader.CancelRefreshFoldersStructure();
            ReuseItems.Clear();
            ReuseItemsFolders.Clear();
            dataLoadedCallback = null;
            IsLoaded = true;
        }

        /// <summary>
        /// Only the loader and IsLoaded are touched; the lists still hold the old vault's items
        /// until AsyncRefreshProviderData runs again.
        /// </summary>
        internal void UpdateVaultInfo(Rt_EDMS.IEDMS_Vault vault)
        {
            this.vault = vault;

            if (loader is ServerReuseItemsDataLoader serverLoader)
            {
                serverLoader.UpdateVaultInfo(vault);
            }

            IsLoaded = false;
        }

        public bool SaveSnippetToServer(string name, string description, string dataFullFileName)
        {
            if (string.IsNullOrEmpty(dataFullFileName))
            {
                throw new ArgumentNullException(nameof(dataFullFileName));
            }

            // Passes no folder GUID and the flags false/true, the reverse of the true/false pair
            // CreateSnippet uses with a chosen folder.
            return Utils.ReleaseSnippet(name, description, dataFullFileName, string.Empty, false, true);
        }

        public bool CreateSnippet(string name, string description, string folderGuid, string folderPath)
        {
            if (string.IsNullOrEmpty(folderGuid))
            {
                throw new ArgumentNullException(nameof(folderGuid));
            }

            RT_ClientServerInterface.IServerDocumentView serverDocumentView = DXP.GlobalVars.Client.GetCurrentView();
            if (serverDocumentView == null)
            {
                return false;
            }

            RT_ClientServerInterface.IServerDocument serverDocument = serverDocumentView.GetOwnerDocument();
            if (serverDocument == null)
            {
                return false;
            }

            // A fresh GUID plus the current document's extension gives a unique temp name, e.g. a
            // document named board.SchDoc yields "<new-guid>.SchDoc" in the temp folder.
            var dataFullFileName = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}{Path.GetExtension(serverDocument.GetFileName())}");
            // Only the view's selected objects go into the snippet file.
            if (!serverDocument.CreateSnippetFile(serverDocumentView, dataFullFileName, RT_ClientServerInterface.TSnippetCreationMode.scmSelectedObjects, false))
            {
                return false;
            }

            // The finally block removes the temp file whether the release succeeds, fails or
            // throws; analytics is sent only on success, tagged by document kind, e.g.
            // "Create.PCB".
            try
            {
                var result = Utils.ReleaseSnippet(name, description, dataFullFileName, folderGuid, true, false);
                if (result)
                {
                    Analytics.TrackServerScopeFeature(ScopeSnippets, $"Create.{serverDocument.GetKind()}");
                }
                return result;
            }
            finally
            {
                if (File.Exists(dataFullFileName))
                {
                    File.Delete(dataFullFileName);
                }
            }
        }

        public bool DeleteReuseItem(string itemGuid, string name)
        {
            if (string.IsNullOrEmpty(itemGuid))
            {
                throw new ArgumentNullException(nameof(itemGuid));
            }

            // DeleteItems takes host string lists, so the single GUID and name are wrapped; its
            // outcome is not checked, so this method reports true once the call returns.
            DXP.ADWideStrings items = new DXP.ADWideStrings();
            items.Add(itemGuid);
            DXP.ADWideStrings names = new DXP.ADWideStrings();
            names.Add(name);

            DXP.GlobalVars.EDesignData.DeleteItems(true, vault.GetVaultGUID(), items, names);

            return true;
        }

        public bool CanPlaceSnippet(string dataFullFileName)
        {
            var currentView = DXP.GlobalVars.Client.GetCurrentView();
            if (currentView == null)
            {
                return false;
            }

            // False when there is no view or the view has no owner document.
            return currentView.GetOwnerDocument()?.CanPlaceSnippet(dataFullFileName) ?? false;
        }

        public void PlaceSnippet(string dataFullFileName, string vaultGuid, string itemRevisionGuid, bool placeAsBlock)
        {
            if (string.IsNullOrEmpty(dataFullFileName))
            {
                throw new ArgumentNullException(nameof(dataFullFileName));
            }

            // Checks run in order and the first two return silently; only a missing snippet file
            // is reported to the user with an error box.
            if (!CanPlaceSnippet(dataFullFileName))
            {
                return;
            }

            var currentView = DXP.GlobalVars.Client.GetCurrentView();
            if (currentView?.GetOwnerDocument()?.GetServerModule() == null)
            {
                return;
            }

            if (!File.Exists(dataFullFileName))
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError($"Snippet file {dataFullFileName} is not found", "Error");
                return;
            }

            // Placement happens only for expandable documents, bracketed by PreProcess and
            // PostProcess on the module's process control; for any other document nothing is
            // placed.
            if (currentView.GetOwnerDocument() is RT_ClientServerInterface.IServerDocumentExpandable expandableDocument)
            {
                expandableDocument.GetServerModule().GetProcessControl().PreProcess(currentView, new System.Text.StringBuilder());

                expandableDocument.PlaceSnippetWithAnalytics(dataFullFileName, vaultGuid, itemRevisionGuid, currentView, placeAsBlock);

                expandableDocument.GetServerModule().GetProcessControl().PostProcess(currentView, new System.Text.StringBuilder());
            }
        }

        /// <summary>
        /// True only when the active document is of kind SCH or PCB, the workspace finds it by file
        /// path, it is not being edited file-less, and its project exists and is not itself a reuse
        /// block.
        /// </summary>
        public bool CanPlaceReuseBlock()
        {
            var document = DXP.GlobalVars.Client.GetCurrentView()?.GetOwnerDocument();
            if (document == null)
            {
                return false;
            }

            var kind = document.GetKind();
            if (string.IsNullOrEmpty(kind))
            {
                return false;
            }

            if (!Utils.IsSameText(kind, "SCH") && !Utils.IsSameText(kind, "PCB"))
            {
                return false;
            }

            var wsDocument = EDP.GlobalVars.EDPWorkspace?.DM_GetDocumentFromPath(document.GetFileName());
            if (wsDocument == null || wsDocument.DM_IsDocumentFileLessEditing())
            {
                return false;
            }

            // A null project makes the comparison null == false, which is false, so placement is
            // refused.
            return wsDocument.DM_Project()?.DM_IsReuseBlock() == false;
        }

        /// <summary>
        /// Does nothing when CanPlaceReuseBlock is false; the flag travels as text, e.g.
        /// "PlaceAsBlock=True".
        /// </summary>
        public void PlaceReuseBlock(string itemGuid, string itemRevisionGuid, bool placeAsBlock)
        {
            if (CanPlaceReuseBlock())
            {
                DXP.GlobalVars.DXPWorkSpace.DM_UseItemRevision(vault.GetVaultGUID(),
                                                               itemGuid, itemRevisionGuid, $"PlaceAsBlock={placeAsBlock}");
            }
        }

        /// <summary>
        /// Marks the data loaded and clears both lists even on failure, so a failed load leaves the
        /// provider empty; the stored callback then receives the success flag and message.
        /// </summary>
        private void OnFolderStructureLoaded(IEnumerable<IReuseItemsFolder> reuseItemsFolders, bool isSuccess, string errorMessage)
        {
            IsLoaded = true;

            ReuseItems.Clear();
            ReuseItemsFolders.Clear();

            if (isSuccess)
            {
                ReuseItemsFolders.AddRange(reuseItemsFolders);
                // Items from nested folders are included through each top-level folder's recursive
                // walk.
                ReuseItems.AddRange(ReuseItemsFolders.SelectMany(f => f.GetReuseItemsRecursively()));
            }

            dataLoadedCallback?.Invoke(this, isSuccess, errorMessage);
        }

        public void EditReuseItem(string itemRevisionGuid)
        {
            // The revision opens for editing in the host, as a new reuse block opens in
            // Utils.CreateReuseBlock.
            string parameters = string.Empty;
            DXP.Utils.SetParamterValue(ref parameters, "ObjectKind", "ItemRevision");
            DXP.Utils.SetParamterValue(ref parameters, "VaultGUID", vault.GetVaultGUID());
            DXP.Utils.SetParamterValue(ref parameters, "RevisionGUID", itemRevisionGuid);
            DXP.Utils.MessageRouterSendCommandToModule("WorkspaceManager:OpenObject", ref parameters, null);
        }

        public void AsyncLoadReuseItemsModels()
        {
            pendingLoadModels = new List<ServerSnippet>();
            // The cast assumes every model in ModelList is a ServerSnippet; any other type throws
            // InvalidCastException here.
            foreach (ServerSnippet model in ReuseItems.SelectMany(ri => ri.ModelList))
            {
                if (model.LoadCached())
                {
                    model.RaiseOnDataLoaded(true, string.Empty);
                }
                else
                {
                    pendingLoadModels.Add(model);
                }
            }

            // With, say, 20 uncached models, 8 start now and are removed from the queue, leaving
            // 12 for ServerModelLoaded to start one by one.
            foreach (var model in pendingLoadModels.Take(ModelLoadingConcurrencyLimit))
            {
                model.AsyncLoad(ServerModelLoaded);
            }
            pendingLoadModels.RemoveRange(0, Math.Min(ModelLoadingConcurrencyLimit, pendingLoadModels.Count));
        }

        /// <summary>
        /// Called per finished download. Each completion posts to the UI dispatcher a step that
        /// takes the first queued model not yet loaded and starts it, keeping up to eight downloads
        /// in flight. The finished model's own result is raised at once on the calling thread,
        /// before that queued step runs.
        /// </summary>
        private void ServerModelLoaded(ISnippet model, bool isSuccess, string errorMessage)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var queuedModel = pendingLoadModels.FirstOrDefault(m => !m.IsLoaded);
                if (queuedModel != null)
                {
                    pendingLoadModels.Remove(queuedModel);
                    queuedModel.AsyncLoad(ServerModelLoaded);
                }
            }));

            model.RaiseOnDataLoaded(isSuccess, errorMessage);
        }

        /// <summary>
        /// Lets other code fire the provider's events with the provider as sender.
        /// </summary>
        public void RaiseReuseItemChanged(ReuseItemChangedEventArgs itemChangedEventArgs)
        {
            ReuseItemChanged?.Invoke(this, itemChangedEventArgs);
        }

        public void RaiseReuseItemsChanged(EventArgs args)
        {
            ReuseItemsChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Always throws; property changes are not offered for server items.
        /// </summary>
        public bool ChangeSnippetProperties(string name, string description, string dataFullFileName, string newTargetPath)
        {
            throw new NotImplementedException("Properties for server items not supported");
        }
    }

    /// <summary>
    /// Folder-tree source for the provider: it loads asynchronously and reports folders, a success
    /// flag and an error message to the callback, and it can cancel a refresh.
    /// </summary>
    public interface IReuseItemsDataLoader
    {
        void AsyncLoadFoldersStructure(ReuseItemsFoldersStructureLoadedCallback callback);

        void CancelRefreshFoldersStructure();
    }
}
