/*
 * Checks WhereUsedManager.GetWhereUsedAsync against Vault, a VaultClient whose query methods
 * return generated data and record every filter and page start. Without the WhereUsedSupport
 * parameter, the manager is expected to walk from item revisions to revision links, parent
 * revisions, item links and items, querying in chunks. With that parameter it pages through
 * GetWhereUsedByItem and sends no filters. A session of "-1" stops it before any request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;
using Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts;
using Melnotro.Sdk.DxpAppServer.VaultServiceProxy;
using Xunit;

namespace Components.Tests
{
    public class WhereUsedTests
    {
        /// <summary>A vault whose item I has 1200 revisions, each used by one revision of project P1 or P2, and which item S links to.</summary>
        private class Vault : VaultClient
        {
            /// <summary>
            /// Each filter is recorded in the order the overrides receive it, so tests can count
            /// the chunks.
            /// </summary>
            public readonly List<string> Filters = new List<string>();
            public readonly List<int> PageStarts = new List<int>();

            /// <summary>
            /// The session delegate always returns the given session, and the parameters become
            /// VaultInfo.Parameters, which decide the manager's path.
            /// </summary>
            public Vault(string session, params string[] parameters) : base("http://127.0.0.1:1/vault", () => session)
            {
                VaultInfo = new VaultInfo { Parameters = parameters };
            }

            /// <summary>
            /// Returns every single-quoted value in order, e.g. "(GUID IN ('S','Empty'))" gives S
            /// and Empty.
            /// </summary>
            private static string[] Guids(string filter) => Regex.Matches(filter, "'([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

            public override IEnumerable<VaultItemRevision> GetItemRevisions(string filter, VaultRequestOptions options)
            {
                Filters.Add(filter);
                // Only this exact filter yields the item's 1200 revisions, R0 to R1199; any other
                // filter is answered once per quoted GUID.
                if (filter == "ITEMGUID = 'I'")
                    return Enumerable.Range(0, 1200).Select(i => new VaultItemRevision { GUID = "R" + i });
                // Parent revision GUIDs look like PR7, so Substring(2) is the number: even numbers
                // belong to P1, odd ones to P2, and PR7 is released seven days after the base
                // date.
                return Guids(filter).Select(g => new VaultItemRevision
                {
                    GUID = g, ItemGUID = int.Parse(g.Substring(2)) % 2 == 0 ? "P1" : "P2", ItemHRID = int.Parse(g.Substring(2)) % 2 == 0 ? "P1" : "P2",
                    ReleaseDate = new DateTime(2020, 1, 1).AddDays(int.Parse(g.Substring(2))),
                    ContentTypeGUID = "16C6919C-C9B4-49F1-B756-7133C0A6963D"
                });
            }

            public override IEnumerable<VaultItemRevisionLink> GetItemRevisionLinks(string filter)
            {
                Filters.Add(filter);
                // Child revision Rn links to parent revision PRn.
                return Guids(filter).Select(g => new VaultItemRevisionLink { ParentItemRevisionGUID = "PR" + g.Substring(1) });
            }

            public override IEnumerable<VaultItemLink> GetItemLinks(string filter)
            {
                Filters.Add(filter);
                // Every item-link query returns the same two parents, S and Empty, whatever the
                // filter.
                return new[] { new VaultItemLink { ParentItemGUID = "S" }, new VaultItemLink { ParentItemGUID = "Empty" } };
            }

            public override IEnumerable<VaultItem> GetItems(string filter, VaultRequestOptions options)
            {
                Filters.Add(filter);
                // One item has an inactive revision of S named SHEET-1; the other has no
                // revisions.
                return new[]
                {
                    new VaultItem { Revisions = { new VaultItemRevision { ItemGUID = "S", ItemHRID = "SHEET-1", IsActive = false } } },
                    new VaultItem()
                };
            }

            public override void GetWhereUsedByItem(WhereUsedByItemParams parameters, out List<VaultItem> items, out int itemsCount,
                out int totalCount, out bool isAllParentItemsAccessible, VaultRequestOptions options)
            {
                PageStarts.Add(parameters.Start);
                // Each page holds one item named after its start, and 2500 items are reported in
                // total; only pages starting at 2000 or later report inaccessible parents.
                items = new List<VaultItem> { new VaultItem { Revisions = { new VaultItemRevision { ItemGUID = "Page" + parameters.Start } } } };
                itemsCount = 1;
                totalCount = 2500;
                isAllParentItemsAccessible = parameters.Start < 2000;
            }
        }

        [Fact]
        public void RevisionLinksAreQueriedInChunksAndGroupedByParentItem()
        {
            var vault = new Vault("session");
            var entity = new WhereUsedManager(vault, new ProjectsClient("http://127.0.0.1:1/projects"), null).GetWhereUsedAsync("I").Result;

            var linkFilters = vault.Filters.Where(f => f.StartsWith("(CHILDITEMREVISIONGUID IN")).ToList();
            // 1200 revision GUIDs in chunks of 500 give 500, 500 and 200; splitting on commas
            // counts the GUIDs in each filter.
            Assert.Equal(new[] { 500, 500, 200 }, linkFilters.Select(f => f.Split(',').Length));
            Assert.Equal(3, vault.Filters.Count(f => f.StartsWith("(GUID IN ('PR")));
            Assert.Contains("(GUID IN ('S','Empty'))", vault.Filters);

            var byName = entity.WhereUsedData.ToDictionary(d => d.Name);
            // The 1200 parent revisions split evenly by parity, 600 each.
            Assert.Equal(600, byName["P1"].TimesUsed);
            Assert.Equal(600, byName["P2"].TimesUsed);
            Assert.Equal(WhereUsedContentType.PcbProject, byName["P1"].ContentType);
            Assert.True(byName["SHEET-1"].IsItemSoftDeleted);
            // P1, P2 and SHEET-1; the item without revisions adds no entry.
            Assert.Equal(3, entity.WhereUsedData.Count);
        }

        [Fact]
        public void VaultWithWhereUsedSupportIsPagedAndTheLastPageTellsAccessibility()
        {
            var vault = new Vault("session", "WhereUsedSupport");
            var entity = new WhereUsedManager(vault, null, null).GetWhereUsedAsync("I").Result;

            // Pages of 1000 cover the 2500 items with starts 0, 1000 and 2000.
            Assert.Equal(new[] { 0, 1000, 2000 }, vault.PageStarts);
            Assert.Equal(3, entity.WhereUsedData.Count);
            // The last page starts at 2000, so it reports inaccessible parents, and that flag
            // decides the result.
            Assert.False(entity.IsAllParentItemsAccessible);
            Assert.Empty(vault.Filters);
        }

        [Fact]
        public void NoSessionAsksNothing()
        {
            // The "-1" session yields an empty result that still counts as accessible and makes no
            // page request.
            var vault = new Vault("-1", "WhereUsedSupport");
            var entity = new WhereUsedManager(vault, null, null).GetWhereUsedAsync("I").Result;
            Assert.Empty(entity.WhereUsedData);
            Assert.True(entity.IsAllParentItemsAccessible);
            Assert.Empty(vault.PageStarts);
        }
    }
}
