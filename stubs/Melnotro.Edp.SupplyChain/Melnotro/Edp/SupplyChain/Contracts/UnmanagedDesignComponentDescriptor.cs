// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.UnmanagedDesignComponentDescriptor: a part known only by its parameters.
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Edp.SupplyChain.Contracts
{
    public class UnmanagedDesignComponentDescriptor : DesignComponentDescriptorBase
    {
        public UnmanagedDesignComponentDescriptor(Dictionary<string, string> parameters)
        {
            Parameters = parameters ?? new Dictionary<string, string>();
        }

        public Dictionary<string, string> Parameters { get; }

        public override bool Equals(object obj) => obj is UnmanagedDesignComponentDescriptor other
            && other.Parameters.Count == Parameters.Count
            && Parameters.All(p => other.Parameters.TryGetValue(p.Key, out var value) && value == p.Value);

        public override int GetHashCode() => Parameters.Count;
    }
}
