// Stand-in for the host's Melnotro.GenericComponents.Contracts.ParametersBuilder: how the
// generic-components service words a generic part's comment.
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.GenericComponents.Contracts
{
    public static class ParametersBuilder
    {
        /// <summary>
        /// The design item id followed by the values of the part's parameters, in the order given,
        /// leaving out the component type and description and empty values ("RES 10k 0402").
        /// </summary>
        public static string GetCommentValueForGenericComponent(string designItemId, IDictionary<string, string> parameters)
        {
            var values = (parameters ?? new Dictionary<string, string>())
                .Where(p => p.Key != "Component Type" && p.Key != "Description" && !string.IsNullOrWhiteSpace(p.Value))
                .Select(p => p.Value.Trim());
            return string.Join(" ", new[] { designItemId }.Where(id => !string.IsNullOrWhiteSpace(id)).Concat(values));
        }
    }
}
