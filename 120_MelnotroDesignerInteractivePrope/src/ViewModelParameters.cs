using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Key of a view model in the registry and in the per-document caches: the data object types
    /// it shows. Two keys are equal when they hold the same types, in any order.
    /// </summary>
    public class ViewModelParameters
    {
        public IEnumerable<Type> BaseObjectTypes { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is ViewModelParameters other))
            {
                return false;
            }

            return new HashSet<Type>(BaseObjectTypes ?? Enumerable.Empty<Type>())
                .SetEquals(other.BaseObjectTypes ?? Enumerable.Empty<Type>());
        }

        public override int GetHashCode()
        {
            return (BaseObjectTypes ?? Enumerable.Empty<Type>()).Distinct().Aggregate(0, (hash, type) => hash ^ type.GetHashCode());
        }
    }
}
