/*
 * Adapts typed key functions into untyped GetMatchKeyDelegate entries. They are kept in the order
 * passed, so matchers try them first to last.
 */
using System.Collections.Generic;

namespace Melnotro.Comparison.Contracts.Matching
{
    public class MatchingMethodsProvider<T> : IMatchingMethodsProvider
    {
        public delegate string MatchingMethod(T obj);

        private readonly List<GetMatchKeyDelegate> methods = new List<GetMatchKeyDelegate>();

        public MatchingMethodsProvider(params MatchingMethod[] methods)
        {
            foreach (var method in methods)
                this.methods.Add(obj => method((T) obj));
        }

        public IEnumerable<GetMatchKeyDelegate> Methods => methods;
    }
}
