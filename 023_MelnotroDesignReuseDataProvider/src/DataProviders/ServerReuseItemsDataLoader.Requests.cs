using System.Collections.Generic;
using Melnotro.DesignReuse.Contracts.Callbacks;
using Melnotro.Edp.Classes.Utils;
using Rt_EDMS;

namespace Melnotro.DesignReuse.DataProvider.DataProviders
{
    public partial class ServerReuseItemsDataLoader
    {
        /// <summary>
        /// Starts a refresh: the reuse item revisions of the supported content types are requested
        /// first; each callback requests what it needs next, and the last one to finish builds the
        /// tree.
        /// </summary>
        public void AsyncLoadFoldersStructure(ReuseItemsFoldersStructureLoadedCallback callback)
        {
            if (RefreshInProgress)
            {
                CancelRefreshFoldersStructure();
            }

            dataLoadedCallback = callback;
            ClearServiceData();
            asyncResultList.Add(vault.GetItemsByContentTypes(string.Join("|", reuseItemsContentTypes), new TEDMS_VaultFlags(),
                new AsyncCallbackDxp(ItemListLoadedCallback), null));
        }

        private void AsyncLoadReuseItemModelLinks(List<string> reuseBlockGuids, List<string> snippetGuids)
        {
            // Links from the reuse blocks to their models, and links to the snippets from the
            // reuse blocks they are models of.
            asyncResultList.Add(vault.GetItemRevisionLinks(string.Join("|", reuseBlockGuids), string.Join("|", snippetGuids),
                new TEDMS_VaultFlags(), new AsyncCallbackDxp(ReuseItemModelLinksLoadedCallback), null));
        }

        private void AsyncLoadFoldersInfo(List<string> folderGuids)
        {
            asyncResultList.Add(vault.GetFoldersByGUID(string.Join("|", folderGuids), new TEDMS_VaultFlags(),
                new AsyncCallbackDxp(FoldersLoadedCallback), null));
        }

        private void AsyncLoadReuseBlockModels(List<string> modelGuids)
        {
            asyncResultList.Add(vault.GetItemRevisionsByGUID(string.Join("|", modelGuids), new TEDMS_VaultFlags(),
                new AsyncCallbackDxp(ReuseBlockModelsLoadedCallback), null));
        }
    }
}
