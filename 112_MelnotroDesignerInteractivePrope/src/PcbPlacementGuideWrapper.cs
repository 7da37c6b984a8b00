/*
 * Wraps a PCB placement guide for property editing and reaches the guide's owning board for its
 * grid manager, graphical view and origin. The grid manager and graphical view are looked up on
 * first use and then cached. InvokeDomainMethod runs an edit through the container's domain call,
 * then has the grid manager re-resolve grid priorities and advance its state ID.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using RT_PCB;

    public class PcbPlacementGuideWrapper : PcbMeasurementInterfaceWrapper
    {
        protected readonly IDataObject Container;
        private GraphicalInterface.IPCBGraphicalViewInterface graphicalView;
        private IPCB_GridManager gridManager;
        private IPCB_PlacementGuide PlacementGuide => GetWrappedObject<IPCB_PlacementGuide>();
        /// <summary>
        /// Null when the guide is null or its owner board is not an IPCB_Board2.
        /// </summary>
        protected PCBInterfaces.IPCB_Board2 OwnerBoard => PlacementGuide?.GetOwnerBoard() as PCBInterfaces.IPCB_Board2;
        protected IPCB_GridManager GridManager
        {
            // Only a non-null result is cached, so a missing manager is looked up again on the
            // next access.
            get { return gridManager ?? (gridManager = OwnerBoard?.GetState_GridManager()); }
        }

        protected GraphicalInterface.IPCBGraphicalViewInterface GraphicalView
        {
            get
            {
                return graphicalView ?? (graphicalView = OwnerBoard?.GetState_GraphicalView() as GraphicalInterface.IPCBGraphicalViewInterface);
            }
        }

        protected int OwnerBoardOriginX
        {
            // Falls back to 0 when there is no owner board.
            get { return OwnerBoard?.GetProperty_OriginX() ?? 0; }
        }

        protected int OwnerBoardOriginY
        {
            get { return OwnerBoard?.GetProperty_OriginY() ?? 0; }
        }

        public PcbPlacementGuideWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject)
            : base(wrappedObject, pcbDataObject)
        {
            // Stays null when the provider is not an IDataObject, and always in the empty-value
            // constructor; InvokeDomainMethod then does not run the action at all.
            Container = pcbDataObject as IDataObject;
        }

        public PcbPlacementGuideWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
            : base(emptyValue, pcbDataObject)
        {
        }
        
        public virtual void NotifyAllPropertiesChanged()
        {
        }

        protected void InvokeDomainMethod(Action method)
        {
            Container?.InvokeDomainMethod(() =>
            {
                method();
                GridManager?.ResolveGridPriorities();
                GridManager?.NextStateID();
            });
        }

        protected T GetWrappedObject<T>() where T : class, IPCB_PlacementGuide
        {
            var wrappedObject = WrappedObject as T;
            // Yields null when the wrapped object is not a T or its native address is zero.
            return wrappedObject?.I_ObjectAddress() != IntPtr.Zero ? wrappedObject : null;
        }
    }
}
