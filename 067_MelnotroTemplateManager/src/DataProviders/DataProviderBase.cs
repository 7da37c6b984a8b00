/*
 * Lists the templates of one kind from two sources, local and server, and keeps each list cached
 * per provider instance. FillTemplateList picks the local or server fill by source; each fill
 * rebuilds its cached list only when forced or when the cache is null (locally also when the
 * template folder changed), then appends every cached entry to the caller's list. Host events
 * (connecting, disconnecting, or a committed release of the matching content type) clear the
 * server cache, so the next fill queries the vault again. Configuration items live in a static
 * dictionary shared by all providers and guarded by a lock on that dictionary. Subclasses supply
 * Kind and ContentTypeGuid and may override the fill and invalidate steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Dxp.Classes;
using Melnotro.TemplateManager.Common;
using Melnotro.TemplateManager.DataInfo;

namespace Melnotro.TemplateManager.DataProviders
{
    /// <summary>
    /// Lists the templates of one kind: local ones from the template folder, server ones from the
    /// active vault, each cached until it is invalidated.
    /// </summary>
    public abstract class DataProviderBase
    {
        /// <summary>
        /// Shared by every provider, one list per configuration item type.
        /// </summary>
        private static readonly Dictionary<Rt_EDMS.TConfigItemType, List<Rt_EDMS.IEDMS_ConfigurationItem>> serverConfigurationItems =
            new Dictionary<Rt_EDMS.TConfigItemType, List<Rt_EDMS.IEDMS_ConfigurationItem>>();

        /// <summary>
        /// Null means not loaded; the next local fill rebuilds it.
        /// </summary>
        private List<RT_Workspace.ITemplateInfo> localTemplateList;
        /// <summary>
        /// The folder the local list was read from, compared ignoring case so a changed template
        /// folder forces a reread.
        /// </summary>
        private string localTemplatesPath;
        private List<RT_Workspace.ITemplateInfo> serverTemplateList;

        public abstract RT_Workspace.TTemplateKind Kind { get; }

        public abstract string ContentTypeGuid { get; }

        protected virtual string[] FileTemplateExtensions => Utils.GetTemplateFileExtensions(Kind, false);

        /// <summary>
        /// Every source other than local is treated as the server.
        /// </summary>
        public void FillTemplateList(RT_Workspace.TTemplateSource source, bool forceRefresh, RT_CommonInterfaces.IInterfaces list)
        {
            if (source == RT_Workspace.TTemplateSource.eTemplateSource_Local)
                FillLocalTemplateList(forceRefresh, list);
            else
                FillServerTemplateList(forceRefresh, list);
        }

        public void InvalidateCache(RT_Workspace.TTemplateSource source)
        {
            if (source == RT_Workspace.TTemplateSource.eTemplateSource_Local)
                InvalidateLocalCache();
            else
                InvalidateServerCache();
        }

        public virtual void HandleConnectToServer()
        {
            InvalidateServerCache();
        }

        public virtual void HandleDisconnectFromServer()
        {
            InvalidateServerCache();
        }

        /// <summary>
        /// Only a commit of this provider's own content type clears the server cache; other commits
        /// leave it as it is.
        /// </summary>
        public virtual void HandleReleaseCommited(string contentTypeGUID)
        {
            if (Utils.IsSameText(contentTypeGUID, ContentTypeGuid))
                InvalidateServerCache();
        }

        /// <summary>
        /// Template files of the kind in the workspace's template folder, not its subfolders; read
        /// again when forced or when the folder changes.
        /// </summary>
        protected virtual void FillLocalTemplateList(bool forceRefresh, RT_CommonInterfaces.IInterfaces list)
        {
            // A missing workspace or missing preferences give an empty path, which still counts as
            // a change of folder and replaces the cache.
            var path = EDP.GlobalVars.EDPWorkspace?.DM_Preferences()?.GetTemplatePath_Sch() ?? string.Empty;
            if (forceRefresh || localTemplateList == null || !string.Equals(localTemplatesPath, path, StringComparison.OrdinalIgnoreCase))
            {
                localTemplatesPath = path;
                localTemplateList = new List<RT_Workspace.ITemplateInfo>();
                if (Utils.IsValidDirectoryPath(path))
                {
                    foreach (var extension in FileTemplateExtensions)
                    {
                        // A "*.ext" pattern in Directory.GetFiles can also match longer
                        // extensions, e.g. "*.abc" returns "x.abcd"; the EndsWith filter keeps
                        // only exact endings. Only the top folder is searched.
                        localTemplateList.AddRange(System.IO.Directory.GetFiles(path, "*" + extension)
                            .Where(i => i.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                            .Select(i => TemplateInfo.CreateLocal(Kind, string.Empty, i)));
                    }
                }
            }

            // Entries are appended and the list is never cleared here, so callers must pass an
            // empty list to avoid duplicates.
            localTemplateList.ForEach(i => list.Add(i));
        }

        /// <summary>
        /// Active revisions of the kind's content type in the active vault.
        /// </summary>
        protected virtual void FillServerTemplateList(bool forceRefresh, RT_CommonInterfaces.IInterfaces list)
        {
            // Unlike the local list there is no key check, so only forcing or invalidation reloads
            // it.
            if (forceRefresh || serverTemplateList == null)
            {
                serverTemplateList = new List<RT_Workspace.ITemplateInfo>();
                var vault = GetActiveVault();
                // With no vault or no result the cache becomes an empty list and stays so until
                // invalidated; HandleConnectToServer clears it on connection.
                var itemRevisions = vault?.GetItemsByContentTypes(ContentTypeGuid, GetVaultFlags(), null, null)?.GetItemRevisions();
                if (itemRevisions != null)
                {
                    // Inactive revisions are left out.
                    serverTemplateList.AddRange(itemRevisions.GetEnumerable<Rt_EDMS.IULB_ItemRevision>()
                        .Where(i => i.GetIsActive())
                        .Select(i => CreateServerTemplate(vault, i, Kind)));
                }
            }

            serverTemplateList.ForEach(i => list.Add(i));
        }

        protected virtual void InvalidateLocalCache()
        {
            localTemplateList = null;
        }

        protected virtual void InvalidateServerCache()
        {
            serverTemplateList = null;
        }

        /// <summary>
        /// The revisions that the server's configuration allows for the item type, listed as
        /// templates of the given kind.
        /// </summary>
        protected void FillServerTemplateListFromConfiguration(Rt_EDMS.TConfigItemType itemType, RT_Workspace.TTemplateKind kind, bool forceRefresh,
            RT_CommonInterfaces.IInterfaces list)
        {
            // The configuration cache is static, so forcing here reloads it for every provider
            // using this item type.
            if (forceRefresh)
                InvalidateServerConfigurationItemList(itemType);

            var configurationItems = GetServerConfigurationItemList(itemType);
            var vault = GetActiveVault();
            if (configurationItems == null || !configurationItems.Any() || vault == null)
                return;

            // Duplicate revision GUIDs are dropped ignoring case, e.g. "A", "a", "B" become "A|B",
            // with the first spelling kept.
            var guids = string.Join("|", configurationItems.Select(i => i.RevisionGUID()).Distinct(StringComparer.OrdinalIgnoreCase));
            var itemRevisions = vault.GetItemRevisionsByGUID(guids, GetVaultFlags(), null, null)?.GetItemRevisions();
            // Nothing from this path is cached locally; each call queries the vault for the
            // revisions.
            if (itemRevisions == null)
                return;

            foreach (var itemRevision in itemRevisions.GetEnumerable<Rt_EDMS.IULB_ItemRevision>())
                list.Add(CreateServerTemplate(vault, itemRevision, kind));
        }

        /// <summary>
        /// Null when no vault is active.
        /// </summary>
        protected List<Rt_EDMS.IEDMS_ConfigurationItem> GetServerConfigurationItemList(Rt_EDMS.TConfigItemType itemType)
        {
            // Locked because the dictionary is shared by every provider instance.
            lock (serverConfigurationItems)
            {
                List<Rt_EDMS.IEDMS_ConfigurationItem> items;
                if (serverConfigurationItems.TryGetValue(itemType, out items))
                    return items;

                // A null configuration is not stored, so a later call retries once a vault is
                // active.
                var configuration = GetActiveVault()?.GetConfigurationItems(itemType);
                if (configuration == null)
                    return null;

                // An empty list is stored and returned, which
                // FillServerTemplateListFromConfiguration treats like null.
                items = configuration.GetEnumerable<Rt_EDMS.IEDMS_ConfigurationItem>().ToList();
                serverConfigurationItems[itemType] = items;
                return items;
            }
        }

        protected void InvalidateServerConfigurationItemList(Rt_EDMS.TConfigItemType itemType)
        {
            lock (serverConfigurationItems)
                serverConfigurationItems.Remove(itemType);
        }

        protected static Rt_EDMS.IEDMS_Vault GetActiveVault() => EDP.Utils.GetVaultManager()?.GetActiveVault();

        /// <summary>
        /// A flag set holding only the enum's default value.
        /// </summary>
        protected static Rt_EDMS.TEDMS_VaultFlags GetVaultFlags() => new Rt_EDMS.TEDMS_VaultFlags(new[] { default(Rt_EDMS.TEDMS_VaultFlag) });

        /// <summary>
        /// The two display names differ only by the boolean passed to GetRevisionDisplayName.
        /// </summary>
        private static RT_Workspace.ITemplateInfo CreateServerTemplate(Rt_EDMS.IEDMS_Vault vault, Rt_EDMS.IULB_ItemRevision itemRevision, RT_Workspace.TTemplateKind kind)
        {
            return TemplateInfo.CreateServer(
                kind,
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
                DXP.Utils.GetRevisionNote(itemRevision),
                string.Empty,
                Utils.IsApplicableRevision(vault, itemRevision));
        }

        /// <summary>
        /// Runs a method when the host completes an asynchronous vault request.
        /// </summary>
        protected sealed class AsyncCallback : Rt_EDMS.IEDM_AsyncCallback
        {
            private readonly Action<object> handler;

            public AsyncCallback(Action<object> handler)
            {
                this.handler = handler;
            }

            /// <summary>
            /// The result reaches the handler as object; handlers cast it to the type they expect.
            /// </summary>
            public void HandleResult(Rt_EDMS.IEDM_AsyncResult result) => handler(result);
        }
    }
}
