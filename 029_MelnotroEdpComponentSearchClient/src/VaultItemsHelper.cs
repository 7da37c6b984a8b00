using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rt_EDMS;
using rt_basic;

namespace Melnotro.Edp.ComponentSearch.ClientWrapper.Utils
{
    /// <summary>
    /// Helpers for reading item revisions from a storage vault.
    /// </summary>
    public static class VaultItemsHelper
    { 
        /// <summary>
        /// Returns the item descriptors for the last/released revisions of the Items with specified Guids, no filter on ArchiveVersion, Deleted, ItemState.
        /// </summary>
        public static async Task<IInterfaceList> GetLastRevisionsAsync(IEDMS_Vault vault, IEnumerable<string> itemGuids, bool forceRefresh = false)
        {
            IUT_ULibrary ulib = null;
            IULB_ItemsResult existingItemsResult = null;
            if (vault != null)
            {
                // With a null vault, ulib and existingItemsResult stay null.
                ulib = (vault as IUT_Unknown).GetBaseUlibrary(enum_ulib_level.el_lev_cls) as IUT_ULibrary;
                existingItemsResult = (ulib as IUT_ULibrary_2LT_3LE)?.GetItemsWithLastRevisionFast(enum_ULBCheckState.ULB_CS_All, false, string.Empty, false,  false, true);
            }

            IInterfaceList finalItemsList = null;
            IInterfaceList itemGuidsList = DurableObjectsHelper.EnumItemDescToInterfaceList(itemGuids);
            // we need get a number of items that we don't have yet in the revision list, so reduce(subtract) the items list 
            IInterfaceList subtractedList = (existingItemsResult != null && existingItemsResult.Count > 0 && 
                                                existingItemsResult.GetItemDescControlList()?.Count > 0 && !forceRefresh) ? 
                                                    (itemGuidsList as IUT_InterfaceList)?.Subtract(existingItemsResult.GetItemDescControlList()) : 
                                                    itemGuidsList;
            // get the difference list of guids(the rest item) + list of items we already have
            if (subtractedList.Count > 0)
            {
                object fetchResult = null;
                string arg2 = string.Empty;
                // For a ULibraryWrapper the fetch is skipped, fetchResult stays null, and resultList
                // ends up empty.
                bool isUlibWrapper = ulib is ULibraryWrapper;
                if (!isUlibWrapper)
                    fetchResult = await Task.Run(() => ulib.GetItemsWithLastRevisionFast(enum_ULBCheckState.ULB_CS_All, false, arg2, false, false, true, subtractedList));

                var resultList = DurableObjectsHelper.ToIInterfaceList(((IULB_ItemsResult)fetchResult)?.GetItemDescControlList()) 
                                    ?? DurableObjectsHelper.CreateInterfaceList();

                // Newly fetched descriptors are combined with those already known; if the merge is
                // empty, the existing list is used instead.
                var merged = DurableObjectsHelper.MergeInterfaceList(resultList, existingItemsResult?.GetItemDescControlList() ?? DurableObjectsHelper.CreateInterfaceList());

                finalItemsList = merged.Count == 0 && existingItemsResult != null ? existingItemsResult.GetItemDescControlList() : merged;
            }
            else
            {
                finalItemsList = existingItemsResult?.GetItemDescControlList() ?? itemGuidsList;
            }

            // Resolves the final descriptor list into full item data, again on a worker thread.
            IULB_ItemsResult items = await Task.Run(() => vault.GetItemsByGuids(finalItemsList, enum_ItemsDataBy.ItemsData));
            return items.GetItemDescControlList();
        }
    }
}
