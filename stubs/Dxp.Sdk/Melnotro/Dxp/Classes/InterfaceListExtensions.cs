// Stand-in for the host SDK's Melnotro.Dxp.Classes list extensions: a host interface list as typed items.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Dxp.Classes
{
    public static class InterfaceListExtensions
    {
        public static IEnumerable<T> GetEnumerable<T>(this IEnumerable list) => list?.Cast<T>() ?? Enumerable.Empty<T>();
    }
}
