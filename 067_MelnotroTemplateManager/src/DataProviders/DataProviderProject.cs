/*
 * Keeps in-memory local and server lists of project templates and hands copies of their entries to
 * the caller. The local list is rebuilt by a recursive folder scan only when the schematic
 * template path preference changes or the local cache is invalidated. The server list is loaded in
 * stages: a background task joins the revision GUIDs of the project configuration items, the
 * dispatcher thread passes them to LoadServerTemplatesInfo, and
 * HandleLoadServerTemplatesInfoCallback rebuilds the list from the returned revisions. It then
 * starts downloads for them. A token source and a stored result handle let connect, disconnect,
 * release and refresh events cancel work in progress before starting over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Melnotro.Dxp.Classes;
using Melnotro.TemplateManager.Common;
using Melnotro.TemplateManager.DataInfo;
using Tasks = System.Threading.Tasks;

namespace Melnotro.TemplateManager.DataProviders
{
    public partial class DataProviderProject : DataProviderBase
    {
        private const string ParameterNameMainFilename = "MainFilename";

        /// <summary>
        /// Rebuilt only when the template path changes; between rebuilds each fill returns the same
        /// entries.
        /// </summary>
        private List<RT_Workspace.ITemplateInfo> localTemplateList = new List<RT_Workspace.ITemplateInfo>();
        private List<RT_Workspace.ITemplateInfo> serverTemplateList = new List<RT_Workspace.ITemplateInfo>();

        /// <summary>
        /// The path the local list was last built from; null forces a rebuild on the next fill.
        /// </summary>
        private string localTemplatesPath;

        /// <summary>
        /// Non-null while a GUID load is pending. It is set to null once the dispatcher step runs
        /// or the load is cancelled.
        /// </summary>
        private CancellationTokenSource loadServerTemplateGUIDsTokenSource;
        /// <summary>
        /// The pending revision-info request, kept so that CancelCallback can be called on it; null
        /// when nothing is pending.
        /// </summary>
        private Rt_EDMS.IULB_ItemRevisionsResult loadServerTemplatesInfoTask;

        public override RT_Workspace.TTemplateKind Kind
        {
            get { return RT_Workspace.TTemplateKind.TD_Project; }
        }

        public override string ContentTypeGuid
        {
            get { return "FC1A77C8-015E-41BE-8C61-DDB93FE93299"; }
        }

        public override void HandleConnectToServer()
        {
            // The list stays empty until the asynchronous load reaches the callback.
            serverTemplateList.Clear();
            AsyncLoadServerTemplateGUIDs();
        }

        public override void HandleDisconnectFromServer()
        {
            CancelServerTemplatesTasks();
            serverTemplateList.Clear();
        }

        public override void HandleReleaseCommited(string contentTypeGUID)
        {
            // The project content type GUID, compared without regard to letter case; releases of
            // other content types are ignored.
            if (string.Equals(
                contentTypeGUID,
                "FC1A77C8-015E-41BE-8C61-DDB93FE93299",
                StringComparison.OrdinalIgnoreCase
            ))
            {
                AsyncRefreshTemplates();
            }
        }

        /// <summary>
        /// forceRefresh is not used for local templates; only a path change or InvalidateLocalCache
        /// causes a rescan.
        /// </summary>
        protected override void FillLocalTemplateList(bool forceRefresh, RT_CommonInterfaces.IInterfaces list)
        {
            LoadLocalTemplateList();
            localTemplateList.ForEach(i => list.Add(i));
        }

        /// <summary>
        /// Without forceRefresh this returns whatever the last asynchronous load produced, which
        /// may still be empty. With it, pending work is cancelled and the GUIDs are fetched again
        /// on the calling thread before LoadServerTemplatesInfo is called.
        /// </summary>
        protected override void FillServerTemplateList(bool forceRefresh, RT_CommonInterfaces.IInterfaces list)
        {
            if (forceRefresh)
            {
                CancelServerTemplatesTasks();
                InvalidateServerConfigurationItemList(Rt_EDMS.TConfigItemType.CFG_ItemPROJECT);
                serverTemplateList.Clear();

                string guids = GetServerTemplateGuids();
                LoadServerTemplatesInfo(guids, false);
            }

            serverTemplateList.ForEach(i => list.Add(i));
        }

        protected override void InvalidateServerCache()
        {
            AsyncRefreshTemplates();
        }

        protected override void InvalidateLocalCache()
        {
            localTemplatesPath = null;
        }

        /// <summary>
        /// PCB projects are included in every case. System design projects are added only when the
        /// product features report system-level design; the == true test treats a null anywhere in
        /// the chain as false.
        /// </summary>
        private List<ProjectTypeInfo> GetSupportedProjectTypeList()
        {
            var result = new List<ProjectTypeInfo>
            {
                new ProjectTypeInfo("PCBPROJECT", ".PrjPCB")
            };

            if (EDP.GlobalVars.ProductFeatures?.GetSystemFeatures()?.IsSystemLevelDesign() == true)
            {
                result.Add(new ProjectTypeInfo("SystemDesign", ".PrjMbd"));
            }

            return result;
        }

        private bool IsRefreshLocalTemplateListRequired(string path)
        {
            // A null recorded path, or a different one ignoring case, requires a rebuild; e.g.
            // "C:\Templates" and "c:\templates" count as the same path.
            return localTemplatesPath == null || !localTemplatesPath.Equals(path, StringComparison.OrdinalIgnoreCase);
        }

        private void LoadLocalTemplateList()
        {
            var path = EDP.GlobalVars.EDPWorkspace?.DM_Preferences()?.GetTemplatePath_Sch() ?? string.Empty;
            if (!IsRefreshLocalTemplateListRequired(path)) return;

            localTemplateList.Clear();
            // The path is recorded before it is validated, so an invalid path leaves an empty list
            // and is not checked again until the preference changes or the local cache is
            // invalidated.
            localTemplatesPath = path;
            if (!Utils.IsValidDirectoryPath(localTemplatesPath)) return;

            foreach (var projectType in GetSupportedProjectTypeList())
            {
                // Subfolders are searched too. The EndsWith filter drops pattern matches whose
                // extension only starts with the wanted one.
                System.IO.Directory.GetFiles(localTemplatesPath, "*" + projectType.FileExtension, System.IO.SearchOption.AllDirectories)
                    .Where(i => i.EndsWith(projectType.FileExtension, StringComparison.OrdinalIgnoreCase))
                    .ToList()
                    .ForEach(i => localTemplateList.Add(TemplateInfo.CreateLocal(RT_Workspace.TTemplateKind.TD_Project, projectType.Kind, i, i)));
            }
        }

        private void AsyncLoadServerTemplateGUIDs()
        {
            // The token is captured by value, so this task keeps watching its own token even after
            // the field is replaced or cleared.
            loadServerTemplateGUIDsTokenSource = new CancellationTokenSource();
            var cancellationToken = loadServerTemplateGUIDsTokenSource.Token;

            var task = new Tasks.Task(() => GetServerTemplateGuidsMethod(cancellationToken));
            task.Start();
        }

        /// <summary>
        /// Runs on a background task. Cancellation is checked before the fetch, after it and again
        /// on the dispatcher, because a cancel can arrive at any of these points.
        /// </summary>
        private void GetServerTemplateGuidsMethod(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested) return;

            var guids = string.Empty;
            try
            {
                // Any failure is swallowed and leaves an empty GUID string, which still goes on to
                // the dispatcher step.
                guids = GetServerTemplateGuids();
            }
            catch
            {
                // ignored
            }

            if (cancellationToken.IsCancellationRequested) return;

            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            dispatcher?.BeginInvoke(new Action<string, CancellationToken>((argGuids, argCancellationToken) =>
            {
                if (!argCancellationToken.IsCancellationRequested)
                {
                    loadServerTemplateGUIDsTokenSource = null;
                    // The returned handle is stored so that CancelServerTemplatesTask can stop the
                    // request later.
                    loadServerTemplatesInfoTask = LoadServerTemplatesInfo(argGuids, true);
                }
            })
            , guids, cancellationToken);
        }

        /// <summary>
        /// Returns the distinct revision GUIDs joined with "|", de-duplicated ignoring case; e.g.
        /// "a1", "A1" and "b2" give "a1|b2". An empty string results when there are no
        /// configuration items.
        /// </summary>
        private string GetServerTemplateGuids()
        {
            var serverConfigItems = GetServerConfigurationItemList(Rt_EDMS.TConfigItemType.CFG_ItemPROJECT);
            if (serverConfigItems != null)
            {
                return string.Join("|", serverConfigItems.Select(i => i.RevisionGUID()).Distinct(StringComparer.OrdinalIgnoreCase));
            }

            return string.Empty;
        }

        private void HandleLoadServerTemplatesInfoCallback(object result)
        {
            // The handle is cleared first because the request has finished, so a later cancel does
            // not act on it.
            loadServerTemplatesInfoTask = null;

            var itemRevisionsResult = result as Rt_EDMS.IULB_ItemRevisionsResult;
            if (itemRevisionsResult == null || !itemRevisionsResult.GetOutput().GetSuccess())
            {
                // A missing or failed result returns before the list is cleared, so the previous
                // server templates remain.
                return;
            }

            serverTemplateList.Clear();

            var vault = EDP.Utils.GetVaultManager()?.GetInstalledVaultByGUID(itemRevisionsResult.VaultGUID());
            // Only revisions that IsApplicableRevision accepts for the installed vault are kept;
            // the rest are neither listed nor downloaded.
            var itemRevisionsList = itemRevisionsResult.GetItemRevisions().GetEnumerable<Rt_EDMS.IULB_ItemRevision>().Where(i => Utils.IsApplicableRevision(vault, i))
                .ToList();
            foreach (var itemRevision in itemRevisionsList)
            {
                var kind = itemRevision.GetParameterByName("Kind");
                var mainFilename = itemRevision.GetParameterByName(ParameterNameMainFilename);
                // An explicit "Kind" parameter wins. Only when it is empty and a main file name
                // exists is the kind derived from that file's path.
                if (!string.IsNullOrEmpty(mainFilename) &&
                    string.IsNullOrEmpty(kind))
                {
                    var subKind = string.Empty;
                    kind = DXP.GlobalVars.Client.GetDocumentKindFromDocumentPathEx(mainFilename, ref subKind);
                }

                var mainLink = "dxp://VaultExplorer:Navigate_URL?" +
                               $"VaultGUID={itemRevisionsResult.VaultGUID()}&ItemGUID={itemRevision.GetItemGUID()}&RevisionGUID={itemRevision.GetGUID()}";
                if (!string.IsNullOrEmpty(mainFilename))
                {
                    // The main file name is appended as one quoted parameter; e.g. "Board.PrjPcb"
                    // adds &"MainFilename=Board.PrjPcb".
                    mainLink += "&\"" + $"{ParameterNameMainFilename}={mainFilename}" + "\"";
                }

                var templateInfo = TemplateInfo.CreateServer(
                    RT_Workspace.TTemplateKind.TD_Project,
                    kind,
                    DXP.Utils.GetRevisionDisplayName(itemRevision, true),
                    DXP.Utils.GetRevisionDisplayName(itemRevision, false),
                    itemRevisionsResult.VaultGUID(),
                    itemRevision.GetItemGUID(),
                    itemRevision.GetItemHRID(),
                    itemRevision.GetGUID(),
                    itemRevision.GetHRID(),
                    itemRevision.GetLifeCycleStateGUID(),
                    itemRevision.GetFolderGUID(),
                    itemRevision.GetDescription(),
                    DXP.Utils.GetRevisionNote(itemRevision),
                    mainLink);

                serverTemplateList.Add(templateInfo);
            }

            // The download is started with the same filtered revisions that were just listed.
            AsyncDownloadServerTemplateList(itemRevisionsList);
        }

        /// <summary>
        /// Cancels the GUID load, then the revision-info request, then the downloads.
        /// </summary>
        private void CancelServerTemplatesTasks()
        {
            CancelLoadServerTemplateGUIDsTask();
            CancelServerTemplatesTask(ref loadServerTemplatesInfoTask);
            StopDownloadServerTemplateList();
        }

        private void CancelLoadServerTemplateGUIDsTask()
        {
            // The finally clause clears the field even when Cancel throws, so a later call does
            // not cancel a stale source.
            if (loadServerTemplateGUIDsTokenSource != null)
            {
                try
                {
                    loadServerTemplateGUIDsTokenSource.Cancel();
                }
                finally
                {
                    loadServerTemplateGUIDsTokenSource = null;
                }
            }
        }

        /// <summary>
        /// Takes the field by reference so that clearing it here clears the caller's field, even if
        /// CancelCallback throws.
        /// </summary>
        private void CancelServerTemplatesTask(ref Rt_EDMS.IULB_ItemRevisionsResult task)
        {
            if (task != null)
            {
                try
                {
                    task.CancelCallback();
                }
                finally
                {
                    task = null;
                }
            }
        }
        
        /// <summary>
        /// The server list is not cleared here, so the old entries stay visible until the callback
        /// rebuilds the list. Dropping the configuration item list makes the GUID fetch read fresh
        /// items.
        /// </summary>
        private void AsyncRefreshTemplates()
        {
            CancelServerTemplatesTasks();
            InvalidateServerConfigurationItemList(Rt_EDMS.TConfigItemType.CFG_ItemPROJECT);
            AsyncLoadServerTemplateGUIDs();
        }
    }
}
