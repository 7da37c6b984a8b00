/*
 * Reuse item read from the server. Alongside the display fields it carries the vault, item and
 * revision GUIDs of IServerObject, all fixed at construction. Its snippet list starts empty and is
 * filled by the caller.
 */
using System.Collections.Generic;
using Melnotro.DesignReuse.Contracts.Interfaces;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;

namespace Melnotro.DesignReuse.Contracts.Models
{
    public class ServerReuseItem : IReuseItem, IServerObject
    {
        /// <summary>
        /// Arguments map one to one onto properties; nothing is checked or defaulted.
        /// </summary>
        public ServerReuseItem(string name, string description, string vaultGuid, string itemGuid, string itemRevisionGuid, string revisionId, double lastModifiedDate, string createdByName)
        {
            Name = name;
            Description = description;
            VaultGuid = vaultGuid;
            ItemGuid = itemGuid;
            ItemRevisionGuid = itemRevisionGuid;
            RevisionId = revisionId;
            LastModifiedDate = lastModifiedDate;
            CreatedByName = createdByName;
        }

        public string VaultGuid { get; }
        public string ItemGuid { get; }
        public string ItemRevisionGuid { get; }
        public string Name { get; }
        public string Description { get; }
        public string RevisionId { get; }
        public double LastModifiedDate { get; }
        public string CreatedByName { get; }

        public List<ISnippet> ModelList { get; } = new List<ISnippet>();
    }
}
