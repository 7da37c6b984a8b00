/*
 * Declares a delegate that maps any object to a string key for matching.
 */
namespace Melnotro.Comparison.Contracts.Matching
{
    public delegate string GetMatchKeyDelegate(object obj);
}
