/*
 * Routes template requests to one data provider per template kind. The constructor fills the
 * registry, and list requests then go to the providers whose kind appears in the requested set,
 * each appending into one shared result list. Server connect, disconnect and release events are
 * broadcast to every registered provider. Single server revisions are looked up on demand and
 * cached by vault and revision, and local template folders are scanned on a background task whose
 * completion is reported through a TemplatesAsyncResult on the WPF dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Dxp.Classes;
using Melnotro.TemplateManager.Common;
using Melnotro.TemplateManager.Common.Interfaces;
using Melnotro.TemplateManager.DataInfo;

namespace Melnotro.TemplateManager.DataProviders
{
    public class DataProviderManager
    {
        /// <summary>
        /// Name of the search-context parameter that carries the TemplatesAsyncResult back into the
        /// search callback.
        /// </summary>
        private const string ParameterNameTemplatesAsyncResult = "TemplatesAsyncResult";

        /// <summary>
        /// One provider per kind; Dictionary.Add throws if two providers report the same Kind.
        /// </summary>
        private Dictionary<RT_Workspace.TTemplateKind, DataProviderBase> registry =
            new Dictionary<RT_Workspace.TTemplateKind, DataProviderBase>();

        /// <summary>
        /// Keyed by the lowercased "vaultGuid-itemRevisionGuid" string, so GUIDs that differ only
        /// in letter case share one entry.
        /// </summary>
        private Dictionary<string, RT_Workspace.ITemplateInfo> specificTemplateCache =
            new Dictionary<string, RT_Workspace.ITemplateInfo>();

        public DataProviderManager()
        {
            RegisterDataProviders();
        }

        /// <summary>
        /// Providers are appended in the order the kind set yields its values, and kinds with no
        /// registered provider add nothing.
        /// </summary>
        public RT_CommonInterfaces.IInterfaces GetTemplateList(RT_Workspace.TTemplateSource source, RT_Workspace.TTemplateKindSet kinds, bool forceRefresh)
        {
            var result = new DXP.ADInterfaces();
            GetDataProviderList(kinds).ForEach(i => i.FillTemplateList(source, forceRefresh, result));
            return result;
        }

        /// <summary>
        /// Returns null for an empty vault or revision GUID and for a vault that is not installed.
        /// Neither case is cached, so later calls retry them.
        /// </summary>
        public RT_Workspace.ITemplateInfo GetServerTemplate(string vaultGuid, string itemRevisionGuid)
        {
            if (string.IsNullOrEmpty(vaultGuid) || string.IsNullOrEmpty(itemRevisionGuid)) return null;

            // e.g. vault "AB12" and revision "Cd34" give the key "ab12-cd34".
            var key = $"{vaultGuid}-{itemRevisionGuid}".ToLower();
            RT_Workspace.ITemplateInfo cachedTemplateInfo;
            if (specificTemplateCache.TryGetValue(key, out cachedTemplateInfo))
            {
                return cachedTemplateInfo;
            }

            var vault = EDP.Utils.GetVaultManager()?.GetInstalledVaultByGUID(vaultGuid);
            if (vault == null) return null;

            RT_Workspace.ITemplateInfo result = null;
            // The flag set holds just the default flag value.
            var revisionFlags = new Rt_EDMS.TEDMS_VaultFlags(new[] { default(Rt_EDMS.TEDMS_VaultFlag) });
            var itemRevisions = vault.GetItemRevisionsByGUID(itemRevisionGuid, revisionFlags, null, null).GetItemRevisions();
            if (itemRevisions != null)
            {
                var revisionList = itemRevisions.GetEnumerable<Rt_EDMS.IULB_ItemRevision>().ToList();
                // Only the first revision returned is used; an empty set leaves the result null.
                var itemRevision = revisionList.Any() ? revisionList[0] : null;
                if (itemRevision != null &&
                    !Utils.IsSameText(itemRevision.GetContentTypeGUID(), "B953ABBB-897D-493B-96D2-85DABE1896C4"))
                {
                    // explicitly do not check "active" state here... this is intentional
                    result = TemplateInfo.CreateServer(
                        Utils.GetTemplateKindByContentTypeGuid(itemRevision.GetContentTypeGUID()),
                        string.Empty,
                        DXP.Utils.GetRevisionDisplayName(itemRevision, true),
                        DXP.Utils.GetRevisionDisplayName(itemRevision, false),
                        vault.GetVaultGUID(),
                        itemRevision.GetItemGUID(),
                        itemRevision.GetItemHRID(),
                        itemRevision.GetGUID(),
                        itemRevision.GetHRID(),
                        itemRevision.GetLifeCycleStateGUID(),
                        itemRevision.GetFolderGUID(),
                        itemRevision.GetDescription(),
                        DXP.Utils.GetRevisionNote(itemRevision));
                }
            }

            // Null results are cached too, so a revision that was not found or was excluded is not
            // queried again. The earlier TryGetValue ensures the key is new at this point.
            specificTemplateCache.Add(key, result);

            return result;
        }

        public RT_Workspace.ITemplateInfo CreateLocalTemplate(RT_Workspace.TTemplateKind kind, string fullFileName)
        {
            // Sub-kind and link are empty; name and display name come from the file name.
            return TemplateInfo.CreateLocal(kind, string.Empty, fullFileName);
        }

        public RT_Workspace.ITemplateInfo CreateServerTemplate(
            RT_Workspace.TTemplateKind kind,
            string vaultGuid,
            string itemGuid,
            string itemRevisionGuid,
            string itemRevisionHrid
        )
        {
            // The revision HRID serves as display name, name and revision HRID. Item HRID, state,
            // folder, description and note are left empty.
            return TemplateInfo.CreateServer(kind, string.Empty, itemRevisionHrid, itemRevisionHrid, vaultGuid, itemGuid, string.Empty, itemRevisionGuid, itemRevisionHrid, string.Empty,
                string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// The returned result object is the caller's handle. It is completed at once, with an
        /// empty list, when the path is empty, missing or matches no registered provider; otherwise
        /// it is completed later by the background scan.
        /// </summary>
        public ITemplatesAsyncResult AsyncGetLocalTemplateListForEditing(RT_Workspace.TTemplateKindSet kinds, string path, Action<ITemplatesAsyncResult> callback)
        {
            var asyncResult = new TemplatesAsyncResult(callback);
            if (string.IsNullOrEmpty(path) || !System.IO.Directory.Exists(path))
            {
                asyncResult.SetSuccess();
                return asyncResult;
            }

            var dataProviderList = GetDataProviderList(kinds);
            if (!dataProviderList.Any())
            {
                asyncResult.SetSuccess();
                return asyncResult;
            }

            // Each entry pairs a kind with the file extensions for that kind, built here on the
            // calling thread so the task only touches plain data.
            var fileInfoList = new List<Tuple<RT_Workspace.TTemplateKind, string[]>>();
            dataProviderList.ForEach(
                i => fileInfoList.Add(new Tuple<RT_Workspace.TTemplateKind, string[]>(i.Kind, Utils.GetTemplateFileExtensions(i.Kind, false))));

            // The task is created and started explicitly, and this method returns without waiting
            // for it.
            var task = new System.Threading.Tasks.Task(() => GetLocalTemplatesMethod(path, fileInfoList, asyncResult));
            task.Start();

            return asyncResult;
        }
        
        public void HandleConnectToServer()
        {
            foreach (var dataProvider in registry.Values)
            {
                dataProvider.HandleConnectToServer();
            }
        }

        public void HandleDisconnectFromServer()
        {
            foreach (var dataProvider in registry.Values)
            {
                dataProvider.HandleDisconnectFromServer();
            }
        }

        public void HandleReleaseCommited(string contentTypeGUID)
        {
            foreach (var dataProvider in registry.Values)
            {
                dataProvider.HandleReleaseCommited(contentTypeGUID);
            }
        }

        /// <summary>
        /// Only the provider for the given kind is told; an unregistered kind is ignored.
        /// </summary>
        public void InvalidateCache(RT_Workspace.TTemplateSource source, RT_Workspace.TTemplateKind kind)
        {
            DataProviderBase dataProvider;
            if (registry.TryGetValue(kind, out dataProvider))
            {
                dataProvider.InvalidateCache(source);
            }
        }

        private void RegisterDataProvider(DataProviderBase dataProvider)
        {
            registry.Add(dataProvider.Kind, dataProvider);
        }

        /// <summary>
        /// Eight providers are registered; each must report a distinct Kind or registration throws.
        /// </summary>
        private void RegisterDataProviders()
        {
            RegisterDataProvider(new DataProviderBOM());
            RegisterDataProvider(new DataProviderSchematic());
            RegisterDataProvider(new DataProviderDraftsmanSheet());
            RegisterDataProvider(new DataProviderDraftsmanDocument());
            RegisterDataProvider(new DataProviderProject());
            RegisterDataProvider(new DataProviderLayerStack());
            RegisterDataProvider(new DataProviderFootprint());
            RegisterDataProvider(new DataProviderOutputJob());
        }

        private List<DataProviderBase> GetDataProviderList(RT_Workspace.TTemplateKindSet kinds)
        {
            var dataProviderList = new List<DataProviderBase>();
            foreach (var kind in kinds.GetValues())
            {
                DataProviderBase dataProvider;
                if (registry.TryGetValue(kind, out dataProvider))
                {
                    dataProviderList.Add(dataProvider);
                }
            }

            return dataProviderList;
        }

        /// <summary>
        /// Runs on the background task. An exception from any folder scan stops the remaining
        /// scans, keeps the templates already added and turns the outcome into an error carrying
        /// the exception message.
        /// </summary>
        private void GetLocalTemplatesMethod(
            string path,
            List<Tuple<RT_Workspace.TTemplateKind, string[]>> fileInfoList,
            TemplatesAsyncResult asyncResult
        )
        {
            var success = true;
            var errorMessage = string.Empty;
            try
            {
                foreach (var fileInfo in fileInfoList)
                {
                    fileInfo.Item2
                        .SelectMany(i =>
                            System.IO.Directory.GetFiles(path, "*" + i)
                                .Where(
                                    j =>
                                        j.EndsWith(i,
                                            StringComparison.OrdinalIgnoreCase))
                        )
                        .ToList()
                        .ForEach(
                            i => asyncResult.TemplateList().Add(
                                TemplateInfo.CreateLocal(fileInfo.Item1, string.Empty, i)));
                }
            }
            catch (Exception e)
            {
                success = false;
                errorMessage = e.Message;
            }

            // Completion is posted to the WPF dispatcher, so SetSuccess or SetError runs on the UI
            // thread rather than on this task's thread. The outcome values are passed as
            // arguments.
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            dispatcher?.BeginInvoke(new Action<TemplatesAsyncResult, bool, string>(
                (argAsyncResult, argIsSuccess, argErrorMessage) =>
                {
                    if (argIsSuccess)
                    {
                        argAsyncResult.SetSuccess();
                    }
                    else
                    {
                        argAsyncResult.SetError(argErrorMessage);
                    }
                })
                , asyncResult, success, errorMessage);
        }

        /// <summary>
        /// Turns a server search result into server templates. It returns quietly when the result
        /// or its context is missing, completes with an error when the search failed, and otherwise
        /// completes with success after adding templates.
        /// </summary>
        private void HandleGetServerTemplateListFromSearchCallback(object asyncResult)
        {
            var result = asyncResult as Rt_EDMS.IULB_ItemsResult;
            if (result == null) return;

            var context = result.GetContext();
            if (context == null) return;

            // The TemplatesAsyncResult is the one stored in the search context under
            // ParameterNameTemplatesAsyncResult.
            var templatesAsyncResult = context.GetParameterIntf(ParameterNameTemplatesAsyncResult) as TemplatesAsyncResult;

            if (!result.GetResult().GetSuccess())
            {
                templatesAsyncResult.SetError(result.GetResult().GetMessage());
                return;
            }

            var itemRevisions = result.GetItemRevisions();
            // A successful result with no revisions completes with an empty template list.
            if (itemRevisions == null)
            {
                templatesAsyncResult.SetSuccess();
                return;
            }

            var vault = EDP.Utils.GetVaultManager()?.GetInstalledVaultByGUID(result.VaultGUID());
            // Only active revisions become templates, unlike GetServerTemplate, which ignores the
            // active state.
            var itemRevisionsList = itemRevisions.GetEnumerable<Rt_EDMS.IULB_ItemRevision>()
                .Where(i => i.GetIsActive())
                .ToList();

            foreach (var itemRevision in itemRevisionsList)
            {
                var templateInfo = TemplateInfo.CreateServer(
                    Utils.GetTemplateKindByContentTypeGuid(itemRevision.GetContentTypeGUID()),
                    string.Empty,
                    DXP.Utils.GetRevisionDisplayName(itemRevision, true),
                    DXP.Utils.GetRevisionDisplayName(itemRevision, false),
                    result.VaultGUID(),
                    itemRevision.GetItemGUID(),
                    itemRevision.GetItemHRID(),
                    itemRevision.GetGUID(),
                    itemRevision.GetHRID(),
                    itemRevision.GetLifeCycleStateGUID(),
                    itemRevision.GetFolderGUID(),
                    itemRevision.GetDescription(),
                    DXP.Utils.GetRevisionNote(itemRevision),
                    string.Empty,
                    Utils.IsApplicableRevision(vault, itemRevision));

                templatesAsyncResult.TemplateList().Add(templateInfo);
            }

            templatesAsyncResult.SetSuccess();
        }
    }
}
