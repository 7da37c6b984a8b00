// Stand-in for the host's Melnotro.GenericComponents.Contracts.Filters.IGenericTypedFilterValue.
using System.Threading.Tasks;

namespace Melnotro.GenericComponents.Contracts.Filters
{
    public interface IGenericTypedFilterValue
    {
        string DisplayText { get; }

        int UsageCount { get; }

        bool HasTypedValue { get; }

        /// <summary>The value in its typed form ("10k", "100nF"); meaningful only where HasTypedValue.</summary>
        string TypedValue { get; }

        Task<string> GetFootPrintGuid();
    }
}
