using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Compilation.Interfaces;
using Rt_Schematic;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>
    /// Net answers shared by the compiled nets and their ECO copies, which hold another item list.
    /// </summary>
    public static class NetAdapterUtils
    {
        /// <summary>
        /// A net takes part in an ECO comparison (schematic against board) when it joins at least
        /// one pin; a net of labels, ports or wires only has nothing on the board to compare with.
        /// </summary>
        public static bool IsValidForComparision(NetAdapter net, IDMObjectsList items, IDMObjectsList removedItems, IProjectAdapter project)
        {
            return items.Any(IDMObjectType.ePin);
        }

        /// <summary>Counts the net's pins of the given electrical type.</summary>
        public static int GetCountOfElectricalType(TPinElectrical electrical, IDMObjectsList items)
        {
            int count = 0;
            for (int i = 0; i < items.Count(IDMObjectType.ePin); i++)
            {
                if (items.Get<NetItemAdapter>(i, IDMObjectType.ePin).DM_Electrical() == electrical)
                {
                    count++;
                }
            }

            return count;
        }
    }
}
