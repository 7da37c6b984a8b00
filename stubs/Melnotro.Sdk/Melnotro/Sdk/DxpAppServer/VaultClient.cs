// Stand-in for the host SDK's vault service client Melnotro.Sdk.DxpAppServer.VaultClient: the vault here reports no optional
// features and holds no items, so every query answers empty.
using System;
using System.Collections.Generic;
using Melnotro.Sdk.DxpAppServer.Contracts;
using Melnotro.Sdk.DxpAppServer.VaultServiceProxy;

namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultClient
    {
        private readonly Func<string> sessionId;

        public VaultClient(string url, Func<string> sessionId)
        {
            Url = url;
            this.sessionId = sessionId;
        }

        public string Url { get; }

        public string SessionID => sessionId?.Invoke();

        public string Guid { get; set; } = string.Empty;

        public VaultInfo VaultInfo { get; set; } = new VaultInfo { Parameters = new string[0] };

        public VaultInfo GetVaultInfo() => VaultInfo;

        public virtual IEnumerable<VaultItemRevision> GetItemRevisions(string filter, VaultRequestOptions options) => new VaultItemRevision[0];

        /// <summary>The revision of that GUID, or null.</summary>
        public virtual VaultItemRevision GetItemRevisionByGuid(string revisionGuid, VaultRequestOptions options) =>
            System.Linq.Enumerable.FirstOrDefault(GetItemRevisions("GUID = '" + revisionGuid + "'", options));

        public virtual IEnumerable<VaultItemRevisionLink> GetItemRevisionLinks(string filter) => new VaultItemRevisionLink[0];

        public virtual IEnumerable<VaultItemLink> GetItemLinks(string filter) => new VaultItemLink[0];

        public virtual IEnumerable<VaultItem> GetItems(string filter, VaultRequestOptions options) => new VaultItem[0];

        public virtual void GetWhereUsedByItem(WhereUsedByItemParams parameters, out List<VaultItem> items, out int itemsCount,
            out int totalCount, out bool isAllParentItemsAccessible, VaultRequestOptions options)
        {
            items = new List<VaultItem>();
            itemsCount = 0;
            totalCount = 0;
            isAllParentItemsAccessible = true;
        }

        public virtual IEnumerable<string> GetImageDownloadUrls(IEnumerable<string> imageKeys) => new string[0];
    }
}
