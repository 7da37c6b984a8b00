// Stand-in for the host's Melnotro.ConstraintsManager.Comparison.Implementation.IComparisonService: compares constraints.
namespace Melnotro.ConstraintsManager.Comparison.Implementation
{
    public interface IComparisonService
    {
    }
}
