using System.Collections.Generic;
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.Tools
{
    /// <summary>
    /// Stores the entities in the order they are added. Get throws on an out-of-range index.
    /// </summary>
    internal class RegionEntityList : IRegionEntityList
    {
        List<IAcadEntity> original = new List<IAcadEntity>();

        public void Add(IAcadEntity argValue) => original.Add(argValue);
        public IAcadEntity Get(int argIndex) => original[argIndex];
        public int GetCount() => original.Count;
    }
}
