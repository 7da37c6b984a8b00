namespace Melnotro.Comparison.Contracts
{
    /// <summary>
    /// What a comparer hands on to its property comparers and value converters; each document
    /// kind extends it with what its values need.
    /// </summary>
    public interface IComparisonContext
    {
    }
}
