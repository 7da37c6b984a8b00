/*
 * Gathers reuse items (snippets and reuse blocks) from a vault through a chain of asynchronous
 * requests and turns them into a tree of folders holding those items. Item revisions are loaded
 * first. Their callback requests the links to model revisions and the folders the items sit in,
 * and the later callbacks request any missing models and parent folders. Each callback stores its
 * results in shared lists and calls TryToBuildFoldersStructureAndComplete, which builds and
 * reports the tree only once no asynchronous result is left pending. Any failed result cancels
 * everything, clears the collected data and reports an error instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.DesignReuse.Contracts.Models;
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;
using Rt_EDMS;

namespace Melnotro.DesignReuse.DataProvider.DataProviders
{
    public partial class ServerReuseItemsDataLoader : IReuseItemsDataLoader
    {
        /// <summary>
        /// Item revisions from the item query, minus those in the planned state; cleared after
        /// every build, error or cancel.
        /// </summary>
        private readonly List<IULB_ItemRevision> itemRevisionList = new List<IULB_ItemRevision>();
        /// <summary>
        /// Only links of the two accepted link types whose child revision GUID is non-empty; used
        /// both to attach snippets to reuse blocks and to hide model snippets.
        /// </summary>
        private readonly List<IULB_ItemRevisionLink> itemRevisionLinkList = new List<IULB_ItemRevisionLink>();
        /// <summary>
        /// Model revisions fetched separately because they were not among the loaded item
        /// revisions.
        /// </summary>
        private readonly List<IULB_ItemRevision> modelItemRevisionList = new List<IULB_ItemRevision>();
        /// <summary>
        /// Server folders keyed by GUID, compared case-insensitively, so the same GUID in different
        /// letter case is stored once.
        /// </summary>
        private readonly Dictionary<string, IULB_Folder> folderDictionary = new Dictionary<string, IULB_Folder>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Root folders of the built tree; this same list object is passed to the callback on
        /// success and is emptied at the start of the next rebuild.
        /// </summary>
        private readonly List<IReuseItemsFolder> folderList = new List<IReuseItemsFolder>();
        private readonly HashSet<string> reuseItemsContentTypes;
        /// <summary>
        /// Holds the pending asynchronous results; its count decides whether a refresh is still
        /// running.
        /// </summary>
        private readonly IEDM_AsyncResultList asyncResultList;
        private ReuseItemsFoldersStructureLoadedCallback dataLoadedCallback;
        private IEDMS_Vault vault;

        public ServerReuseItemsDataLoader(IEDMS_Vault vault)
        {
            this.vault = vault;
            // The result list is created once per loader from the vault passed here, even if
            // UpdateVaultInfo later swaps the vault.
            asyncResultList = vault.CreateAsyncResultList();
            reuseItemsContentTypes = CreateSupportedReuseItemsContentTypes(vault);
        }

        /// <summary>
        /// True while any result is still held in the list, which is why each callback removes its
        /// own result before checking for completion.
        /// </summary>
        private bool RefreshInProgress => asyncResultList.GetResultCount() > 0;

        /// <summary>
        /// Cancels pending requests and drops the callback, so a late result cannot report
        /// anything.
        /// </summary>
        public void CancelRefreshFoldersStructure()
        {
            asyncResultList.CancelAndClearAll();
            ClearServiceData();
            dataLoadedCallback = null;
        }
        
        #region Callbacks

        /// <summary>
        /// Ignores results of another type; on failure reports the message and stops, leaving any
        /// remaining requests cancelled.
        /// </summary>
        private void ItemListLoadedCallback(object result)
        {
            var itemResult = result as IULB_ItemsResult;
            if (itemResult == null)
                return;

            if (!itemResult.GetResult().GetSuccess())
            {
                CompleteWithError(itemResult.GetResult().GetMessage());
                return;
            }

            // The finished result is removed before completion is checked, otherwise
            // RefreshInProgress would stay true.
            asyncResultList.Remove(itemResult);

            foreach (var itemRevision in itemResult.GetItemRevisions().GetEnumerable())
            {
                // Revisions in the planned state are dropped and never reach the tree.
                if (RT_EDMSUtils.ItemRevisionInPlannedState(vault, itemRevision))
                    continue;

                itemRevisionList.Add(itemRevision);
            }

            // With no usable items there is nothing to link or place in folders, so completion is
            // tried at once and reports an empty tree.
            if (!itemRevisionList.Any())
            {
                TryToBuildFoldersStructureAndComplete();
                return;
            }

            // Links are requested only when reuse blocks or snippets exist among the items.
            var reuseBlockGuids = itemRevisionList.Where(i => i.IsReuseBlock()).Select(j => j.GetGUID()).ToList();
            var snippetGuids = itemRevisionList.Where(i => i.IsSnippet()).Select(j => j.GetGUID()).ToList();
            if (reuseBlockGuids.Any() || snippetGuids.Any())
                AsyncLoadReuseItemModelLinks(reuseBlockGuids, snippetGuids);

            // Each folder is requested once even if many items share it, for example five items in
            // two folders give two GUIDs.
            var folderGuids = itemRevisionList.Select(j => j.GetFolderGUID()).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (!folderGuids.Any())
            {
                TryToBuildFoldersStructureAndComplete();
                return;
            }

            AsyncLoadFoldersInfo(folderGuids);
        }

        internal void UpdateVaultInfo(IEDMS_Vault vault)
        {
            this.vault = vault;
        }
        
        /// <summary>
        /// Keeps links whose type matches either of two fixed link type GUIDs and collects their
        /// child revisions for loading.
        /// </summary>
        private void ReuseItemModelLinksLoadedCallback(object result)
        {
            var linkResult = result as IULB_ItemRevisionLinksResult;
            if (linkResult == null)
                return;

            if (!linkResult.GetResult().GetSuccess())
            {
                CompleteWithError(linkResult.GetResult().GetMessage());
                return;
            }

            asyncResultList.Remove(linkResult);

            var modelGuids = new List<string>();
            foreach (var itemRevisionLink in linkResult.GetItemRevisionLinks().GetEnumerable())
            {
                if (itemRevisionLink.GetLinkTypeGUID().IsSameText("2A6EB4FA-9718-4A62-A5A4-F702D81C8B14") ||
                    itemRevisionLink.GetLinkTypeGUID().IsSameText("57D7FBBE-96F7-4680-9852-69FB64096B83"))
                {
                    var modelRevisionGuid = itemRevisionLink.GetChildItemRevisionGUID();
                    if (!String.IsNullOrEmpty(modelRevisionGuid))
                    {
                        itemRevisionLinkList.Add(itemRevisionLink);
                        // Children already present among the loaded items are not requested again,
                        // because GetSnippetsForReuseBlock also searches itemRevisionList.
                        if (!itemRevisionList.Exists(i => i.GetGUID().IsSameText(modelRevisionGuid)))
                            modelGuids.Add(modelRevisionGuid);
                    }
                }
            }

            if (modelGuids.Any())
            {
                // Several blocks may link to the same model, so duplicates are removed
                // case-insensitively before the request.
                modelGuids = modelGuids.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                AsyncLoadReuseBlockModels(modelGuids);
                return;
            }

            TryToBuildFoldersStructureAndComplete();
        }

        /// <summary>
        /// Walks up the folder hierarchy one level per round trip. Each round stores the returned
        /// folders and requests only the parents not yet known, and it stops when every parent is
        /// known or empty. For an item in folder C under B under root A, rounds request C, then B,
        /// then A, and A's empty parent ends the walk.
        /// </summary>
        private void FoldersLoadedCallback(object result)
        {
            var folderResult = result as IULB_FoldersResult;
            if (folderResult == null)
                return;

            if (!folderResult.GetResult().GetSuccess())
            {
                CompleteWithError(folderResult.GetResult().GetMessage());
                return;
            }

            asyncResultList.Remove(folderResult);

            var serverFolderGuids = new List<string>();
            foreach (var folder in folderResult.GetFolders().GetEnumerable())
            {
                if (!folderDictionary.ContainsKey(folder.GetGUID()))
                    folderDictionary.Add(folder.GetGUID(), folder);

                var parentFolderGuid = folder.GetParentFolderGUID();
                if (!String.IsNullOrEmpty(parentFolderGuid) && !serverFolderGuids.Contains(parentFolderGuid, StringComparer.OrdinalIgnoreCase))
                    serverFolderGuids.Add(parentFolderGuid);
            }

            // Parents already in the dictionary, including those returned in this same batch, are
            // filtered out so no folder is fetched twice.
            serverFolderGuids = serverFolderGuids.Where(i => !folderDictionary.ContainsKey(i)).ToList();
            if (serverFolderGuids.Any())
            {
                AsyncLoadFoldersInfo(serverFolderGuids);
                return;
            }

            TryToBuildFoldersStructureAndComplete();
        }

        /// <summary>
        /// All returned model revisions are kept, then completion is tried, since other requests
        /// may still be pending.
        /// </summary>
        private void ReuseBlockModelsLoadedCallback(object result)
        {
            var itemsResult = result as IULB_ItemRevisionsResult;
            if (itemsResult == null)
                return;

            if (!itemsResult.GetResult().GetSuccess())
            {
                CompleteWithError(itemsResult.GetResult().GetMessage());
                return;
            }

            asyncResultList.Remove(itemsResult);

            foreach (var itemRevision in itemsResult.GetItemRevisions().GetEnumerable())
            {
                modelItemRevisionList.Add(itemRevision);
            }

            TryToBuildFoldersStructureAndComplete();
        }

        #endregion

        /// <summary>
        /// Reports a null folder list with success false; collected data is cleared first.
        /// </summary>
        private void CompleteWithError(string errorMessage)
        {
            asyncResultList.CancelAndClearAll();
            ClearServiceData();
            dataLoadedCallback?.Invoke(null, false, errorMessage);
        }

        /// <summary>
        /// folderList is not cleared here because it is the result handed to the callback.
        /// </summary>
        private void ClearServiceData()
        {
            itemRevisionList.Clear();
            itemRevisionLinkList.Clear();
            modelItemRevisionList.Clear();
            folderDictionary.Clear();
        }

        /// <summary>
        /// Every callback ends here, but only the last one to finish, when nothing is pending,
        /// builds and reports the tree.
        /// </summary>
        private void TryToBuildFoldersStructureAndComplete()
        {
            if (RefreshInProgress)
                return;

            RebuildFoldersStructure();
            ClearServiceData();

            dataLoadedCallback?.Invoke(folderList, true, String.Empty);
        }

        /// <summary>
        /// Each item creates its folder on first use and climbs toward the root until an existing
        /// folder is reached. For C under B under root A, the first item in C creates C, B and A,
        /// links C into B and B into A, and adds A to folderList. A later item in D under B creates
        /// D, adds it to the existing B and stops, so no new root is added.
        /// </summary>
        private void RebuildFoldersStructure()
        {
            // Здесь формируется структура внутренних папок к примитивам. При этом:
            // 1. Пустые папки добавляться к примитивам не будут. Даже если это папка верхнего уровня.
            folderList.Clear();

            try // не хотелось бы оставлять частичо заполненный список при ошибках, поэтому try / catch с находу.
            {
                var serverFolderDictionary = new Dictionary<string, IReuseItemsFolder>(StringComparer.OrdinalIgnoreCase);
                var vaultGuid = vault.GetVaultGUID();
                foreach (var itemRevision in itemRevisionList)
                {
                    // Технологические Модели ReuseBlocks, т.е. Сниппеты, которые находятся в структуре свойств ReuseBlocks
                    // не должны отображаться через контрол
                    if (itemRevision.IsSnippet() && IsReuseBlockModel(itemRevision.GetGUID()))
                        continue; 
                    // Other revisions, such as loaded models that are neither snippets nor reuse
                    // blocks, are skipped.
                    if (!itemRevision.IsSnippet() && !itemRevision.IsReuseBlock())
                        continue;
                    var serverFolderGuid = itemRevision.GetFolderGUID();
  
                    IReuseItemsFolder serverFolder = GetOrCreateServerFolder(serverFolderGuid, serverFolderDictionary, folderDictionary, out var isNewFolder, out var parentServerFolderGuid);

                    IReuseItem createdItem;
                    if (itemRevision.IsSnippet())
                    {
                        createdItem = ReuseItemFactory.CreateManagedSnippet(itemRevision, vaultGuid);
                    }
                    else
                    {
                        // The snippet sequence is produced with yield return, so links are looked
                        // up only when it is enumerated, against the lists as they are at that
                        // moment.
                        var snippets = GetSnippetsForReuseBlock(itemRevision.GetGUID(), vaultGuid);
                        createdItem = ReuseItemFactory.CreateReuseBlock(itemRevision, vaultGuid, snippets);
                    }
                    
                    serverFolder.ReuseItems.Add(createdItem);
                    // An existing folder is already linked into the tree, so only a newly created
                    // folder needs attaching to its parents.
                    if (!isNewFolder)
                        continue;

                    while (!string.IsNullOrEmpty(parentServerFolderGuid))
                    {
                        var childFolder = serverFolder;

                        var needToAddChildFolder = isNewFolder;

                        serverFolderGuid = parentServerFolderGuid;
                        serverFolder = GetOrCreateServerFolder(serverFolderGuid, serverFolderDictionary, folderDictionary, out isNewFolder, out parentServerFolderGuid);

                        if (needToAddChildFolder)
                            serverFolder.SubFolders.Add(childFolder);

                        // Reaching an already existing ancestor means the rest of the chain is
                        // linked, so the climb stops.
                        if (!isNewFolder)
                            break;
                    }

                    // The folder is added as a root only when the climb reached a folder with no
                    // parent and that folder was newly created.
                    if (isNewFolder)
                        folderList.Add(serverFolder);
                }
            }
            catch
            {
                folderList.Clear();
                throw;
            }
        }

        /// <summary>
        /// Returns the folder already built for the GUID, or builds it from the loaded server
        /// folder and reports it as new along with its parent GUID. Throws when the GUID was never
        /// loaded from the server, which aborts the whole rebuild.
        /// </summary>
        private IReuseItemsFolder GetOrCreateServerFolder(
            string serverFolderGuid /* GUID Обрабатываемой серверной папки*/, 
            Dictionary<string, IReuseItemsFolder> serverFolderDictionary /* Список формируемых папок для Примитивов(Внутренних папок) */,
            Dictionary<string, IULB_Folder> vaultFolderDictionary /* Список серверных папок*/, 
            out bool isNewFolder, 
            out string parentFolderGuid)
        {
            isNewFolder = false;
            parentFolderGuid = null;

            // Проверяем есть ли в списке папок обрабатываемая папка.
            if (serverFolderDictionary.TryGetValue(serverFolderGuid, out var serverFolder))
                return serverFolder; // если есть - возвращаем.
           
            // Если такой папки нет, то проверяем есть ли в переданном списке серверных папок (из построителя древа серверных папок) папка с таким GUID взависимости от этого формируем исключение если нет, создаем папку если есть.
            if (!vaultFolderDictionary.TryGetValue(serverFolderGuid, out var folder))
                throw new Exception($"Folder with GUID {serverFolderGuid} is not requested from server");

            // The parent GUID is only set for newly created folders, so for an existing folder it
            // stays null and the caller's climb ends.
            parentFolderGuid = folder.GetParentFolderGUID();
            // Создаем папку.
            serverFolder = new ReuseItemsFolder(folder.GetHRID() /* Навзание папки */, 
                string.IsNullOrEmpty(parentFolderGuid) ? string.Empty : "/..");

            serverFolderDictionary.Add(serverFolderGuid /* GUID папку */, serverFolder /* Созданную саму папку*/);
            // говорим что папка была создана
            isNewFolder = true;
            // возвращаем созданную папку
            return serverFolder;
        }

        /// <summary>
        /// A linked child is searched first among the separately loaded models, then among the main
        /// item list, and links whose child is found in neither yield nothing.
        /// </summary>
        private IEnumerable<ISnippet> GetSnippetsForReuseBlock(string reuseBlockItemRevisionGuid, string vaultGuid)
        {
            var references = itemRevisionLinkList.Where(i => i.GetParentItemRevisionGUID().IsSameText(reuseBlockItemRevisionGuid));
            foreach (var itemRevisionLink in references)
            {
                var itemRev = modelItemRevisionList.FirstOrDefault(i => i.GetGUID().IsSameText(itemRevisionLink.GetChildItemRevisionGUID()));
                if (itemRev == null)
                {
                    itemRev = itemRevisionList.FirstOrDefault(i => i.GetGUID().IsSameText(itemRevisionLink.GetChildItemRevisionGUID()));
                }

                if (itemRev != null)
                {
                    yield return ReuseItemFactory.CreateServerSnippet(itemRev, vaultGuid);
                }
            }
        }

        /// <summary>
        /// Any revision that is the child of an accepted link counts as a model, whichever block
        /// links to it.
        /// </summary>
        private bool IsReuseBlockModel(string revisionGuid)
        {
            return itemRevisionLinkList.FirstOrDefault(i => i.GetChildItemRevisionGUID().IsSameText(revisionGuid)) != null;
        }

        /// <summary>
        /// The first two content types are added when either reuse feature is available, and the
        /// third only when the reuse blocks feature is available, so with neither feature the set
        /// is empty.
        /// </summary>
        private HashSet<string> CreateSupportedReuseItemsContentTypes(IEDMS_Vault vault)
        {
            var contentTypes = new HashSet<string>();
            if (vault.IsReuseSnippetsFeatureAvailable() || vault.IsReuseBlocksFeatureAvailable())
            {
                contentTypes.Add("CC117CB3-AF0B-42E0-B518-02199C8E4578"); // Reuse.Snippet 
                contentTypes.Add("4C32A6FB-76E4-4546-9F6E-F7C2A6A7B4A2"); // Reuse.ReuseBlock
            }

            if (vault.IsReuseBlocksFeatureAvailable())
            {
                contentTypes.Add("E9AD78C4-DF30-4278-A945-7C2E422802EA"); // Development.Project
            }

            return contentTypes;
        }
    }
}
