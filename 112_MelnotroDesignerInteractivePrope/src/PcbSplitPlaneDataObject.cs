/*
 * Exposes a native PCB split plane to the property editor. Its pour-cleanup settings (island
 * removal, neck removal, arc approximation, dead-copper removal and void rotation) are read from
 * and written to the native object, and a pour can be started on demand. Each setting uses the
 * same pattern: a public property over a private getter that reads native state, and a private
 * setter that calls CallDomainSetter and then raises PropertyChanged with the property's name.
 * Layer lists come from base-class helpers.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// The setting getters use ParentObject without a null check, so they need a parent that is a
    /// split plane. Only InBoard and PourSplitPlane handle a missing parent.
    /// </summary>
    public class PcbSplitPlaneDataObject : PcbPrimitiveDataObject, IPourableDataObject,
        Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPourablePolygonDataObject
    {
        /// <summary>
        /// This is a fixed value, so the plane is never reported as invalid.
        /// </summary>
        public bool IsSplitPlaneInvalid => false; // #242385

        public bool InBoard => ParentObject?.GetState_InBoard() ?? false;

        public System.Collections.Generic.IEnumerable<PcbLayerWrapper> GetPossibleLayers()
        {
            // The nine flags are passed by position to the base layer-list builder, so their order
            // must match that method's parameter list.
            return GetLayerListInDisplayOrder(true, false, true, true, false, true, false, false, false);
        }

        #region OverridedFunctions

        /// <summary>
        /// Overridden function used to get a collection of available layers. Can be overridden in order to add layers that allow changes to the available layers list.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<RT_PCB.IPCB_LayerObject> GetAvailableLayers()
        {
            // The list passed in is empty, so the result holds only what AddLayerIfNotInSet adds
            // for the plane's own layer. A missing parent passes null as that layer.
            var board = this.Board;
            List<RT_PCB.IPCB_LayerObject> availableLayers = new List<RT_PCB.IPCB_LayerObject>();

            return DataObjectHelper.PcbHelperService.AddLayerIfNotInSet(availableLayers, this.ParentObject?.GetState_V7Layer(), board);
        }

        #region StatusInformation

        // #129173

        #endregion


        #endregion

        // #263715 //#242385
        public void PourSplitPlane()
        {
            // Returns without pouring when there is no split-plane parent or its native object
            // address is zero, so Pour is never called through an empty native reference.
            if (ParentObject == null || ParentObject.I_ObjectAddress() == IntPtr.Zero)
            {
                return;
            }

            ParentObject?.Pour();
        }
        #region DataModel Schema

        /// <summary>
        /// This flag holds whatever callers set; nothing in this class reads it or passes it to the
        /// native object.
        /// </summary>
        public bool IsAutostartRepourOnNotification { get; set; }

        #region Constructors
        /// <summary>
        /// Leaves ParentObject null, so InBoard reports false and PourSplitPlane does nothing.
        /// </summary>
        public PcbSplitPlaneDataObject()
        {
        }

        public PcbSplitPlaneDataObject(RT_PCB.IPCB_SplitPlane parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// The cast hides the base property and is null when the base parent is not a split plane.
        /// </summary>
        protected RT_PCB.IPCB_SplitPlane ParentObject => base.ParentObject as RT_PCB.IPCB_SplitPlane; //PcbPrimitiveDataObject
        #endregion

        #region CasualProperties
        public override int ObjectId => 22;
        #endregion

        #region OverridedProperties
        #endregion

        #region Properties
        /// <summary>
        /// Every get reads live native state, so values are never cached and always match the
        /// native object at the time of the read.
        /// </summary>
        public bool RemoveIslandsByArea
        {
            get { return GetRemoveIslandsByArea(); }
            set { SetRemoveIslandsByArea(value); }
        }

        public double IslandAreaThreshold
        {
            get { return GetIslandAreaThreshold(); }
            set { SetIslandAreaThreshold(value); }
        }

        public int ArcApproximation
        {
            get { return GetArcApproximation(); }
            set { SetArcApproximation(value); }
        }

        public bool RemoveNarrowNecks
        {
            get { return GetRemoveNarrowNecks(); }
            set { SetRemoveNarrowNecks(value); }
        }

        public int NeckWidthThreshold
        {
            get { return GetNeckWidthThreshold(); }
            set { SetNeckWidthThreshold(value); }
        }

        public bool RemoveDead
        {
            get { return GetRemoveDead(); }
            set { SetRemoveDead(value); }
        }

        public bool OptimalVoidRotation
        {
            get { return GetOptimalVoidRotation(); }
            set { SetOptimalVoidRotation(value); }
        }
        #endregion
        #endregion
        #region DataModel Methods
        #region RemoveIslandsByArea
        private bool GetRemoveIslandsByArea()
        {
            return ParentObject.GetState_RemoveIslandsByArea();
        }

        private void SetRemoveIslandsByArea(bool newValue)
        {
            // CallDomainSetter writes the native value first and the notification follows, so
            // listeners re-read the updated value. The string must equal the property name for
            // bindings to refresh, and the other six setters keep the same order.
            CallDomainSetter(val => ParentObject.SetState_RemoveIslandsByArea(val), newValue);
            OnPropertyChanged("RemoveIslandsByArea");
        }



        #endregion

        #region IslandAreaThreshold
        private double GetIslandAreaThreshold()
        {
            return ParentObject.GetState_IslandAreaThreshold();
        }

        private void SetIslandAreaThreshold(double newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_IslandAreaThreshold(val), newValue);
            OnPropertyChanged("IslandAreaThreshold");
        }



        #endregion

        #region ArcApproximation
        private int GetArcApproximation()
        {
            return ParentObject.GetState_ArcApproximation();
        }

        private void SetArcApproximation(int newValue)
        {
            // The int is passed to the native setter as given, with no range check in this
            // wrapper.
            CallDomainSetter(val => ParentObject.SetState_ArcApproximation(val), newValue);
            OnPropertyChanged("ArcApproximation");
        }



        #endregion

        #region RemoveNarrowNecks
        private bool GetRemoveNarrowNecks()
        {
            return ParentObject.GetState_RemoveNarrowNecks();
        }

        private void SetRemoveNarrowNecks(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_RemoveNarrowNecks(val), newValue);
            OnPropertyChanged("RemoveNarrowNecks");
        }



        #endregion

        #region NeckWidthThreshold
        private int GetNeckWidthThreshold()
        {
            return ParentObject.GetState_NeckWidthThreshold();
        }

        private void SetNeckWidthThreshold(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_NeckWidthThreshold(val), newValue);
            OnPropertyChanged("NeckWidthThreshold");
        }



        #endregion

        #region RemoveDead
        private bool GetRemoveDead()
        {
            return ParentObject.GetState_RemoveDead();
        }

        private void SetRemoveDead(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_RemoveDead(val), newValue);
            OnPropertyChanged("RemoveDead");
        }



        #endregion

        #region OptimalVoidRotation
        private bool GetOptimalVoidRotation()
        {
            // Reads straight from the native object with no null check, like the other private
            // getters here.
            return ParentObject.GetState_OptimalVoidRotation();
        }

        private void SetOptimalVoidRotation(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_OptimalVoidRotation(val), newValue);
            OnPropertyChanged("OptimalVoidRotation");
        }



        #endregion
        #endregion
    }
}
