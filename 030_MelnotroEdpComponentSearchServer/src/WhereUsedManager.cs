/*
 * Finds the items that use a given item and turns them into where-used entries. When the vault
 * lists WhereUsedSupport, a paged server-side where-used call supplies the parent revisions and
 * the accessibility flag. Otherwise the revisions are assembled from several link queries and the
 * flag stays true. Either way the revisions are grouped by item, and the newest revision by
 * release date represents each item. The group size becomes the usage count, and the factory
 * builds the entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;
using Melnotro.Edp.Search.Common.AFS;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Extentions;
using Melnotro.Sdk.DxpAppServer.VaultServiceProxy;

namespace Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed
{
    public class WhereUsedManager : IWhereUsedManager
    {
        private readonly IAfsComponentService afsComponentService;
        private VaultClient vaultClient;
        private ProjectsClient projectsClient;

        /// <summary>
        /// Page size for the server-side where-used call; CalcWhereUsedRevisionsAsync halves it to
        /// 500 for its IN filters.
        /// </summary>
        private const int ChunkSize = 1000;

        public WhereUsedManager(VaultClient vaultClient, ProjectsClient projectsClient, IAfsComponentService afsComponentService)
        {
            this.vaultClient = vaultClient;
            this.projectsClient = projectsClient;
            this.afsComponentService = afsComponentService;
        }

        public async Task<IWhereUsedEntity> GetWhereUsedAsync(string itemGuid)
        {
            var isAllParentItemsAccessible = true;

            if (vaultClient.SessionID == "-1")
            {
                // Returned without contacting the vault, with accessibility reported as true.
                return new WhereUsedEntity(new List<IWhereUsedData>(), isAllParentItemsAccessible);
            }

            var revisions = new List<VaultItemRevision>();
            if (vaultClient.VaultInfo.Parameters.Contains("WhereUsedSupport"))
            {
                (revisions, isAllParentItemsAccessible) = await GetWhereUsedRevisionsAsync(itemGuid);
            }
            else
            {
                // This path never assigns isAllParentItemsAccessible, so the flag stays true.
                revisions = await CalcWhereUsedRevisionsAsync(itemGuid);
            }

            var dataFactory = new WhereUsedDataFactory();
            // Example: three revisions of one parent item collapse to one entry with TimesUsed =
            // 3, built from the revision with the latest ReleaseDate. On a tie the earlier one in
            // list order wins, because OrderByDescending is stable.
            return new WhereUsedEntity(
                revisions
                    .GroupBy(r => r.ItemGUID, r => r)
                    .Select(r => dataFactory.CreateWhereUsedData(vaultClient, projectsClient, afsComponentService, r.OrderByDescending(m => m.ReleaseDate).First(), r.Count())).ToList(),
                isAllParentItemsAccessible);
        }

        private async Task<List<VaultItemRevision>> CalcWhereUsedRevisionsAsync(string itemGuid)
        {
            var revisions = new List<VaultItemRevision>();
            var requestOptions = new VaultRequestOptions(VaultRequestOption.NoMailbox);
            // Single quotes are doubled so the GUID stays inside the quoted literal of the filter.
            // A null itemGuid stays null and interpolates as ITEMGUID = ''.
            var escapedItemGuid = itemGuid?.Replace("'", "''");

            // Step one collects the GUIDs of every revision of the item itself.
            var revisionsGuids = await Task.Run(() => vaultClient.GetItemRevisions($"ITEMGUID = '{escapedItemGuid}'", requestOptions).Select(s => s.GUID).ToList());
            //Item revisions have to be splitted into chunks as there is a limit of 1000 objects per query
            var parentItemRevisionLinks = new List<string>();
            // Example: 1200 revision GUIDs are sent in chunks of 500, 500 and 200, so three link
            // queries run.
            foreach (var chunkRevisions in revisionsGuids.Chunk(ChunkSize / 2)) // Two chunk size cause each revision can have two or more links
            {
                var filter = string.Join(",", chunkRevisions.Select(m => $"'{m}'"));
                var parentItemRevisionLinkList = await Task.Run(() => vaultClient.GetItemRevisionLinks($"(CHILDITEMREVISIONGUID IN ({filter}))"));
                // Only the parent side of each link is kept, and duplicates are not removed here.
                parentItemRevisionLinks.AddRange(parentItemRevisionLinkList.Select(s => s.ParentItemRevisionGUID));
            }
            //Parent item revisions have to be splitted into chunks as there is a limit of 1000 objects per query
            foreach (var chunkRevisions in parentItemRevisionLinks.Chunk(ChunkSize / 2))
            {
                var filter = string.Join(",", chunkRevisions.Select(m => $"'{m}'"));
                var itemRevisions = await Task.Run(() => vaultClient.GetItemRevisions($"(GUID IN ({filter}))", requestOptions));
                revisions.AddRange(itemRevisions);
            }

            // Step three uses links recorded at item level rather than revision level, and loads
            // those parent items together with their revisions.
            var itemLinks = await Task.Run(() => vaultClient.GetItemLinks($"CHILDITEMGUID = '{escapedItemGuid}'"));
            var parentItemGuids = new List<string>();
            parentItemGuids.AddRange(itemLinks.Select(m => m.ParentItemGUID));
            //Parent item revisions have to be splitted into chunks as there is a limit of 1000 objects per query
            foreach (var chunkRevisions in parentItemGuids.Chunk(ChunkSize / 2))
            {
                var filter = string.Join(",", chunkRevisions.Select(m => $"'{m}'"));
                var parentItems = await Task.Run(() => vaultClient.GetItems($"(GUID IN ({filter}))", new VaultRequestOptions { VaultRequestOption.IncludeRevisions }));
                // Only the first revision listed for each parent item is taken; items returned
                // without revisions are skipped.
                revisions.AddRange(parentItems.Select(item => item.Revisions.FirstOrDefault()).Where(revision => revision != null));
            }

            return revisions;
        }

        private async Task<Tuple<List<VaultItemRevision>, bool>> GetWhereUsedRevisionsAsync(string itemGuid)
        {
            var revisions = new List<VaultItemRevision>();
            // Written inside the task because the loop's flag is local to the lambda; it is read
            // only after the await completes.
            var isAllParentItemsAccessibleOut = false;
            await Task.Run(() =>
            {
                var chunkStart = 0;
                var resultObjectsCount = 0;

                bool isAllParentItemsAccessible;
                // A do-while, so one page is always requested, even when the total turns out to be
                // zero. Each response's resultObjectsCount sets the bound for the next loop test.
                do
                {
                    var @params = new WhereUsedByItemParams { Start = chunkStart, Limit = ChunkSize, ItemGuid = itemGuid };
                    // Example: a total of 2500 requests pages starting at 0, 1000 and 2000, then
                    // stops when chunkStart reaches 3000.
                    vaultClient.GetWhereUsedByItem(@params, out var itemList, out _, out resultObjectsCount, out isAllParentItemsAccessible,
                        new VaultRequestOptions { VaultRequestOption.NoLifeCycleStates });

                    foreach (var item in itemList)
                    {
                        revisions.AddRange(item.Revisions);
                    }

                    chunkStart += ChunkSize;

                } while (chunkStart < resultObjectsCount);

                // Only the flag from the last page is kept.
                isAllParentItemsAccessibleOut = isAllParentItemsAccessible;
            });

            return new Tuple<List<VaultItemRevision>, bool>(revisions, isAllParentItemsAccessibleOut);
        }
    }
}
