// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.IScopeGroupData: a named group of scopes.
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace Melnotro.ConstraintsManager.Abstractions
{
    public interface IScopeGroupData
    {
        string Name { get; }

        ScopeGroupType GroupType { get; }

        /// <summary>The document's default scope group, whose rules apply to everything.</summary>
        bool IsDefault { get; }

        /// <summary>True for a class of objects, false for a single object.</summary>
        bool IsClass { get; }

        /// <summary>The from and to scopes of an advanced rule.</summary>
        IScopeData ScopeDataFrom { get; set; }

        IScopeData ScopeDataTo { get; set; }
    }
}
