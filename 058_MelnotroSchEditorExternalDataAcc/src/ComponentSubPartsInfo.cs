using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;

namespace Melnotro.Sch.Editor.ExternalDataAccess
{
    /// <summary>
    /// The placed sub-parts of one component, by handle. A caller removes the handles it updates
    /// itself before the rest are updated.
    /// </summary>
    public class ComponentSubPartsInfo : IComponentSubPartsInfo
    {
        public ComponentSubPartsInfo(IEnumerable<ISch_Component> subParts)
        {
            SubParts = subParts.ToList();
        }

        public List<ISch_Component> SubParts { get; }

        public int GetState_SubPartsHandlesCount() => SubParts.Count;

        public void RemoveSubPartHandle(string handle) => SubParts.RemoveAll(subPart => subPart.GetState_Handle() == handle);
    }
}
