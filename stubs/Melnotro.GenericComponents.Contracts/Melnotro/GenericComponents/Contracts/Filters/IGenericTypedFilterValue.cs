// Stand-in for the host's Melnotro.GenericComponents.Contracts.Filters.IGenericTypedFilterValue.
using System.Threading.Tasks;

namespace Melnotro.GenericComponents.Contracts.Filters
{
    public interface IGenericTypedFilterValue
    {
        string DisplayText { get; }

        int UsageCount { get; }

        Task<string> GetFootPrintGuid();
    }
}
