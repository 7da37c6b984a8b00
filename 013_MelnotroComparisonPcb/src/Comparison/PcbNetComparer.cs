/*
 * Describes how two PCB nets are compared. Each net is identified and named by its net name and
 * reported with kind "Net". Nets are then compared through scalar properties added on top of those
 * of the group base. Width, routed length and delay pass through PCB converters, while pin and via
 * counts are compared as plain numbers.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Implementation;

namespace Melnotro.Comparison.Pcb.Comparison
{
    internal class PcbNetComparer<TObj> : PcbGroupComparer<TObj>
        where TObj : RT_PCB.IPCB_Net
    {
        public PcbNetComparer(PcbComparer pcbComparer) : base(pcbComparer)
        {
        }

        protected override string GetUniqueId(TObj obj)
        {
            return obj.GetState_Name();
        }

        protected override string GetName(TObj obj)
        {
            return obj.GetState_Name();
        }

        protected override string GetKind(TObj obj)
        {
            return "Net";
        }
        
        
        /// <summary>
        /// Yields an empty sequence, so no item-level differences are produced for a pair of nets
        /// here.
        /// </summary>
        protected override IEnumerable<CollectionPropertyDifference> CompareItems(TObj obj1, TObj obj2,
            IComparisonContext context)
        {
            return Enumerable.Empty<CollectionPropertyDifference>();
        }

        protected override void RegisterProperties()
        {
            // Base properties are registered first, and the ones below are added after them.
            base.RegisterProperties();
            
            RegisterProperty(
                name: "MinWidth",
                valueCreator: obj => Helper.GetMinTrackArcWidth(obj),
                converter: PcbSizeConverter
            );
            
            RegisterProperty(
                name: "MaxWidth",
                valueCreator: obj => Helper.GetMaxTrackArcWidth(obj),
                converter: PcbSizeConverter
            );
            
            RegisterProperty(
                name: "PinCount",
                valueCreator: obj => obj.GetState_PinCount()
            );
            
            RegisterProperty(
                name: "ViaCount",
                valueCreator: obj => obj.GetState_ViaCount()
            );
            
            RegisterProperty(
                name: "RoutedLength",
                valueCreator: obj => obj.GetState_RoutedLength(),
                converter: PcbSizeConverter
            );

            // The direct cast needs the net to also implement IPCB_Net2; for a net that does not,
            // this lambda throws InvalidCastException.
            RegisterProperty(
                name: "Delay",
                valueCreator: obj => ((RT_PCB.IPCB_Net2)obj).GetState_DelayTotal(),
                converter: PcbSecondsConverter
            );
        }
    }
}
