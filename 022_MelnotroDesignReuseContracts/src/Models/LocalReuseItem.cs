/*
 * Reuse item with no server identity. Its revision and author are empty, its modification date is
 * zero, and its snippet list starts empty for the caller to fill.
 */
using System.Collections.Generic;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;

namespace Melnotro.DesignReuse.Contracts.Models
{
    public class LocalReuseItem : IReuseItem
    {
        public LocalReuseItem(string name, string description)
        {
            Name = name;
            Description = description;
            LastModifiedDate = 0.0;
            RevisionId = string.Empty;
            CreatedByName = string.Empty;
        }

        public string Name { get; }
        public string Description { get; }
        public string RevisionId { get; }
        public double LastModifiedDate { get; }
        public string CreatedByName { get; }

        public List<ISnippet> ModelList { get; } = new List<ISnippet>();
    }
}
