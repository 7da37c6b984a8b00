// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultItemRevision: a revision of a vault item.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultItemRevision
    {
        public string GUID { get; set; }

        public string HRID { get; set; }

        public string ItemGUID { get; set; }

        public string ItemHRID { get; set; }

        public string ContentTypeGUID { get; set; }

        public string Comment { get; set; }

        public string LifeCycleStateGUID { get; set; }

        public DateTime ReleaseDate { get; set; }

        public bool IsActive { get; set; } = true;

        public List<VaultParameter> RevisionParameters { get; set; } = new List<VaultParameter>();
    }
}
