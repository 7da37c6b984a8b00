using System.Collections.Generic;
using System.Linq;

namespace Melnotro.TemplateManager.DataProviders
{
    public partial class DataProviderProject
    {
        /// <summary>
        /// Pending downloads of template files into the vault file cache; kept so that they can be
        /// cancelled.
        /// </summary>
        private readonly List<Rt_EDMS.IEDM_AsyncFileResult> downloadServerTemplatesTasks = new List<Rt_EDMS.IEDM_AsyncFileResult>();

        /// <summary>
        /// Asks the active vault for the revisions named by the "|"-separated GUIDs. Asynchronously
        /// the pending request is returned and its callback fills the list; otherwise the list is
        /// filled at once and null is returned.
        /// </summary>
        private Rt_EDMS.IULB_ItemRevisionsResult LoadServerTemplatesInfo(string guids, bool isAsync)
        {
            var vault = GetActiveVault();
            if (vault == null || string.IsNullOrEmpty(guids)) return null;

            if (isAsync)
            {
                return vault.GetItemRevisionsByGUID(guids, GetVaultFlags(), new AsyncCallback(HandleLoadServerTemplatesInfoCallback), null);
            }

            HandleLoadServerTemplatesInfoCallback(vault.GetItemRevisionsByGUID(guids, GetVaultFlags(), null, null));
            return null;
        }

        /// <summary>
        /// Brings the files of the listed templates into the vault file cache, so that a project can
        /// be created from one without waiting for the download.
        /// </summary>
        private void AsyncDownloadServerTemplateList(List<Rt_EDMS.IULB_ItemRevision> itemRevisions)
        {
            StopDownloadServerTemplateList();

            var vault = GetActiveVault();
            var fileCache = EDP.Utils.GetEDMS_VaultFileCache();
            if (vault == null || fileCache == null) return;

            foreach (var itemRevision in itemRevisions)
            {
                var task = fileCache.GetCachedFilesForItemRevision(vault, itemRevision.GetGUID(), GetVaultFlags(),
                    new AsyncCallback(result =>
                    {
                        lock (downloadServerTemplatesTasks) downloadServerTemplatesTasks.Remove(result as Rt_EDMS.IEDM_AsyncFileResult);
                    }), null);
                if (task != null)
                {
                    lock (downloadServerTemplatesTasks) downloadServerTemplatesTasks.Add(task);
                }
            }
        }

        private void StopDownloadServerTemplateList()
        {
            List<Rt_EDMS.IEDM_AsyncFileResult> tasks;
            lock (downloadServerTemplatesTasks)
            {
                tasks = downloadServerTemplatesTasks.ToList();
                downloadServerTemplatesTasks.Clear();
            }

            tasks.ForEach(i => i.CancelCallback());
        }
    }
}
