/*
 * Serves as the base for comparers of PCB primitives. It supplies shared unit converters, a
 * display text taken from the primitive's descriptor, and a handle built from the board and local
 * ids. It also registers the Net and Layer properties that every derived comparer inherits.
 * Matching pairs objects by GetUniqueId, which subclasses override, so each subclass's choice of
 * id decides how objects are paired.
 */
using System.Collections.Generic;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Pcb.Converters;

namespace Melnotro.Comparison.Pcb.Comparison
{
    internal abstract class PcbObjectComparer<TObj> : ObjectComparer<TObj> where TObj : RT_PCB.IPCB_Primitive
    {
        /// <summary>
        /// Auto-property initializers run before the base constructor, so these converters already
        /// exist during base construction, unlike PcbComparer, which is set in the constructor
        /// body.
        /// </summary>
        protected PcbCoordConverter PcbCoordConverter { get; } = new PcbCoordConverter();
        protected PcbCoordPointConverter PcbCoordPointConverter { get; } = new PcbCoordPointConverter();
        protected PcbSizeConverter PcbSizeConverter { get; } = new PcbSizeConverter();
        protected PcbAreaConverter PcbAreaConverter { get; } = new PcbAreaConverter();
        protected PcbAngleConverter PcbAngleConverter { get; } = new PcbAngleConverter();
        protected PcbSecondsConverter PcbSecondsConverter { get; } = new PcbSecondsConverter();
        protected PcbShapeKindConverter PcbShapeKindConverter { get; } = new PcbShapeKindConverter();
        protected PcbPercentConverter  PcbPercentConverter { get; } = new PcbPercentConverter();
        
        public PcbObjectComparer(PcbComparer pcbComparer) 
            : base(pcbComparer)
        {
            PcbComparer = pcbComparer;
        }
        
        protected PcbComparer PcbComparer { get; }

        protected override string GetDisplayText(TObj obj) => obj.GetState_DescriptorString();

        /// <summary>
        /// Null means no name; derived comparers may override this.
        /// </summary>
        protected override string GetName(TObj obj) => null;
        
        protected override string GetHandle(TObj obj)
        {
            // A missing board or an empty board id yields a bare id: board id "B1" with local id
            // 42 gives "B1\42", and no board gives "42".
            string boardId = obj.GetState_Board()?.GetState_UniqueId();
            uint objId = ((PCBInterfaces.IPCB_Primitive3)obj).GetLocalUniqueID();
            return string.IsNullOrEmpty(boardId) ? $"{objId}" : $"{boardId}\\{objId}";
        }

        protected override string GetKind(TObj obj) => "Unknown";

        protected override string GetUniqueId(TObj obj) => obj.GetState_UniqueId();

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            // Null-conditional access leaves Net null for primitives that have no net.
            RegisterProperty("Net", obj => obj.GetState_Net()?.GetState_Name());
            RegisterProperty("Layer", obj => Helper.ToStringLong(obj.GetState_Layer()));
        }

        protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
        {
            return new MatchingMethodsProvider<TObj>.MatchingMethod[]
            {
                obj => GetUniqueId(obj)
            };
        }
    }
}
