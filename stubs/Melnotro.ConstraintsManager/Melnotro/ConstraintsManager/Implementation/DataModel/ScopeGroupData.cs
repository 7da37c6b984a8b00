// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.DataModel.ScopeGroupData: a scope group of the constraints document.
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace Melnotro.ConstraintsManager.Implementation.DataModel
{
    public class ScopeGroupData : IScopeGroupData
    {
        public string Name { get; set; }

        public ScopeGroupType GroupType { get; set; }

        public bool IsDefault { get; set; }

        public bool IsClass { get; set; }

        public IScopeData ScopeDataFrom { get; set; }

        public IScopeData ScopeDataTo { get; set; }
    }
}
