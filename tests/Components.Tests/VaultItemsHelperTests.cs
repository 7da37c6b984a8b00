/*
 * Checks VaultItemsHelper.GetLastRevisionsAsync against scripted host objects. The library answers
 * GetItemsWithLastRevisionFast and the vault answers GetItemsByGuids, and both record the GUID
 * lists they receive. The tests expect that a library with the extra cached-list interface is
 * asked to fetch only the items it did not already report, unless a refresh is forced. A plain
 * library reads exactly the fetched items, even when that list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.Edp.ComponentSearch.ClientWrapper.Utils;
using rt_basic;
using Rt_EDMS;
using Xunit;

namespace Components.Tests
{
    public class VaultItemsHelperTests
    {
        /// <summary>
        /// Builds an items result whose Count and descriptor list both come from the given strings.
        /// </summary>
        private static IULB_ItemsResult Result(params string[] items)
        {
            var result = HostObject.Create<IULB_ItemsResult>();
            HostObject.Answer(result, "Count", items.Length);
            HostObject.Answer(result, "GetItemDescControlList", new InterfaceList(items));
            return result;
        }

        private static List<object> Items(object list) => ((InterfaceList)list).Items;

        [Fact]
        public void OnlyItemsMissingFromTheCacheAreFetchedThenAllAreReadTogether()
        {
            var fetched = new List<IInterfaceList>();
            // The extra IUT_ULibrary_2LT_3LE interface gives the library the seven-argument
            // overload, which takes the list of items to fetch.
            var library = HostObject.Create<IUT_ULibrary>(typeof(IUT_ULibrary_2LT_3LE));
            HostObject.Answer(library, "GetItemsWithLastRevisionFast", args =>
            {
                // A six-argument call passes no list and reports A; a seven-argument call passes
                // the list as args[6], which is recorded and answered with B.
                if (args.Length == 6)
                    return Result("A");
                fetched.Add((IInterfaceList)args[6]);
                return Result("B");
            });
            var vault = HostObject.Create<IEDMS_Vault>(typeof(IUT_Unknown));
            HostObject.Answer(vault, "GetBaseUlibrary", library);
            IInterfaceList read = null;
            HostObject.Answer(vault, "GetItemsByGuids", args => { read = (IInterfaceList)args[0]; return Result("A", "B"); });

            var revisions = VaultItemsHelper.GetLastRevisionsAsync(vault, new[] { "A", "B" }).Result;

            // A was already reported, so only B is fetched; the read then lists the fetched B
            // before A, while the result keeps the vault's order, A then B.
            Assert.Equal(new object[] { "B" }, Items(fetched.Single()));
            Assert.Equal(new object[] { "B", "A" }, Items(read));
            Assert.Equal(new object[] { "A", "B" }, Items(revisions));

            // A forced refresh fetches every requested GUID, the cached A included.
            VaultItemsHelper.GetLastRevisionsAsync(vault, new[] { "A", "B" }, forceRefresh: true).Wait();
            Assert.Equal(new object[] { "A", "B" }, Items(fetched.Last()));
        }

        [Fact]
        public void ALibraryWithoutTheCachedListReadsTheFetchedItems()
        {
            // Without the extra interface, only items fetched in this call are read.
            var library = HostObject.Create<IUT_ULibrary>();
            HostObject.Answer(library, "GetItemsWithLastRevisionFast", args => Result("B"));
            var vault = HostObject.Create<IEDMS_Vault>(typeof(IUT_Unknown));
            HostObject.Answer(vault, "GetBaseUlibrary", library);
            var read = new List<IInterfaceList>();
            HostObject.Answer(vault, "GetItemsByGuids", args => { read.Add((IInterfaceList)args[0]); return Result(); });

            VaultItemsHelper.GetLastRevisionsAsync(vault, new[] { "B" }).Wait();
            // An empty GUID array still reads, with an empty list.
            VaultItemsHelper.GetLastRevisionsAsync(vault, new string[0]).Wait();

            Assert.Equal(new object[] { "B" }, Items(read[0]));
            Assert.Empty(Items(read[1]));
        }
    }
}
