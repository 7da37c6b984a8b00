/*
 * Exposes a sequence of match-key delegates, each turning an object into a string key.
 */
using System.Collections.Generic;

namespace Melnotro.Comparison.Contracts.Matching
{
    public interface IMatchingMethodsProvider
    {
        IEnumerable<GetMatchKeyDelegate> Methods { get; }
    }
}
