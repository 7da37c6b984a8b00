// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Helpers.EnumerableExtensions: sequence helpers.
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.SystemDesign.Helpers
{
    public static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();
    }
}
