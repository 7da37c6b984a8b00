using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Iterator
{
    /// <summary>
    /// Object-kind sets for iterator filters.
    /// </summary>
    public static class IteratorHelper
    {
        /// <summary>
        /// The kinds of the first set that the second does not hold.
        /// </summary>
        public static HashSet<TObjectId> ObjectsExcept(TObjectSet objects, TObjectSet except)
        {
            return new HashSet<TObjectId>(objects.Except(except));
        }
    }
}
