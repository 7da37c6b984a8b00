/*
 * Adapts one PCB via for a property view: it reads and writes location, drill layer pair,
 * per-layer stack sizes and via structure features by calling the underlying via and board
 * interfaces, with edits wrapped in InvokeDomainMethod. The via manager is fetched from the board
 * once, at construction. Layer diameter collections are cached per pad mode, and each collection
 * gets RefreshLayersInfo as its callback, so a change in one refreshes them all. Via structure
 * edits never touch the live structure directly: a replica is changed and then assigned back. The
 * drill pair getter prefers a board-defined pair and otherwise falls back to the via's layer stack
 * positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Basic;
using PCB;
using PCBInterfaces;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.DataHelpers;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

#region

using RT_PCB;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Via on a PCB 
    /// </summary>
    public class PcbViaDataObject : PcbStackObjectDataObject, IViaBasedDataObject, IDrillPairDataObject, IViaStackDataObject
    {
        /// <summary>
        /// Cache of layer diameter collections keyed by pad mode. LayerDiameters fills an entry on
        /// first access for a mode, and nothing removes entries. The FullStack entry starts empty
        /// and is replaced only by SetExternalStackLayers.
        /// </summary>
        private readonly Dictionary<TPadMode, INotifyEnumerator<PcbLayerRadiusWrapper>> dictionaryDiameters =
            new Dictionary<TPadMode, INotifyEnumerator<PcbLayerRadiusWrapper>>();

        /// <summary>
        /// Stays null when Board is null or is not an IPCB_BoardEx; SetPcbDrillLayerPair treats a
        /// null manager as "always reset the via structure".
        /// </summary>
        private IPCB_ViaManager viaManager;
        
        #region Constructors
        
        public PcbViaDataObject()
        {
            OnCreating();
        }

        /// <summary>
        /// The via is passed to the base as a stack object, and ParentObject casts it back, so
        /// ParentObject is null if the object is not an IPCB_Via.
        /// </summary>
        public PcbViaDataObject(IPCB_Via parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject as IPCB_StackObject, DataObjectHelper)
        {
            OnCreating();
        }

        protected IPCB_Via ParentObject => base.ParentObject as IPCB_Via;

        public override int ObjectId => 3;

        private void OnCreating()
        {
            viaManager = (Board as IPCB_BoardEx)?.GetState_ViaManager();
        }

        #endregion

        public void RunDrillPairsDialog()
        {
            InvokeDomainMethod(() => ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.RunDrillPairsDialog(Board));
        }

        public IEnumerable<PcbDrillPairInterfaceWrapper> GetDrillPairs()
        {
            var drillPairs = new List<PcbDrillPairInterfaceWrapper>();

            foreach (var pair in ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetDrillPairs(Board))
            {
                drillPairs.Add(new PcbDrillPairInterfaceWrapper(pair));
            }

            return drillPairs;
        }

        public PcbDrillPairInterfaceWrapper DrillPair
        {
            get => GetDrillPair();
            set => SetDrillPair(value);
        }

        /// <summary>
        /// Returns 0 when there is no parent via; the same value is reported as
        /// NetElementIndividualLength.
        /// </summary>
        public int Height => ParentObject?.GetState_Height() ?? 0;

        protected override int GetLocationX()
        {
            // For a via that lives in a PCB library and not on the board, stored coordinates are
            // offset by LibraryBoardOrigin. The getters add the offset and the setters subtract
            // it, so a value round-trips: stored 1000 with origin 500 shows 1500, and setting 1500
            // stores 1000 again.
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard()) return ParentObject.GetState_XLocation() + LibraryBoardOrigin;

            return ParentObject.GetState_XLocation();
        }

        protected override int GetLocationY()
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard()) return ParentObject.GetState_YLocation() + LibraryBoardOrigin;

            return ParentObject.GetState_YLocation();
        }

        protected override void SetLocationX(int newValue)
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard()) ParentObject.SetState_XLocation(newValue - LibraryBoardOrigin);
            else ParentObject.SetState_XLocation(newValue);
        }

        protected override void SetLocationY(int newValue)
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard()) ParentObject.SetState_YLocation(newValue - LibraryBoardOrigin);
            else ParentObject.SetState_YLocation(newValue);
        }

        /// <summary>
        /// Returns Empty without a board. Otherwise it wraps the board's matching drill layer pair
        /// if one exists, or else builds a wrapper from the via's low and high stack positions.
        /// </summary>
        private PcbDrillPairInterfaceWrapper GetDrillPair()
        {
            if (Board == null)
                return PcbDrillPairInterfaceWrapper.Empty;

            var drillLayerPair = GetPcbDrillLayerPair();
            
            if (drillLayerPair != null)
            {
                return new PcbDrillPairInterfaceWrapper(drillLayerPair);
            }
            else
            {
                var (lowLayer, highLayer) = GetDrillLayerNumPair();
                return new PcbDrillPairInterfaceWrapper(lowLayer, highLayer);
            }
        }

        private void SetDrillPair(PcbDrillPairInterfaceWrapper newValue)
        {
            // A null value is ignored and no change notification is raised.
            if (newValue == null)
                return;

            IPCB_DrillLayerPair NewLayerPair = newValue.WrappedObject as IPCB_DrillLayerPair;

            SetPcbDrillLayerPair(NewLayerPair);
            OnPropertyChanged("DrillPair");
        }

        public IPCB_DrillLayerPair GetPcbDrillLayerPair()
        {
            // Looks up the board pair by low layer, high layer and pair type; a null result means
            // the board defines no matching pair.
            return Board.GetState_LayerPairByPairEx(ParentObject.GetState_LowLayer(), ParentObject.GetState_HighLayer(), ParentObject.GetState_DrillLayerPairType());
        }

        public (int LowLayerNumber, int HighLayerNumber) GetDrillLayerNumPair()
        {
            var layerStack = Board.GetState_LayerStack();
            // These are positions within the layer stack, not layer IDs.
            var lowNumber = layerStack.LayerNumberInStack(ParentObject.GetState_LowLayer());
            var highNumber = layerStack.LayerNumberInStack(ParentObject.GetState_HighLayer());

            return (lowNumber, highNumber);
        }

        public void SetPcbDrillLayerPair(IPCB_DrillLayerPair pcbLayerPair)
        {
            InvokeDomainMethod(() =>
            {

                // Low layer, high layer and pair type are written in one domain call, so the via
                // never ends up with only part of the new pair applied.
                ParentObject.SetState_LowLayer(PcbLayerHelper.GetState_LowLayerV7(pcbLayerPair));
                ParentObject.SetState_HighLayer(PcbLayerHelper.GetState_HighLayerV7(pcbLayerPair));

                ParentObject.SetState_DrillLayerPairType(pcbLayerPair.GetState_DrillLayerPairType());

                // The via structure is reset to None after a drill pair change unless the manager
                // reports the via as Skip type; with no manager the reset always happens.
                var viaType = viaManager?.GetViaType(ParentObject);
                if (viaManager == null || viaType != TViaType.eViaType_Skip) (Via2 as IPCB_ViaStructureSupport)?.SetState_ViaStructureType(TViaStructureType.eViaStructure_None);
            });
        }

        public INotifyEnumerator<PcbLayerRadiusWrapper> LayerDiameters
        {
            get
            {
                // Keyed by the current Mode, so switching the pad mode shows a different cached
                // collection, built on first use.
                if (!dictionaryDiameters.TryGetValue(Mode, out var diameters))
                {
                    diameters = GetLayerDiameters(Mode);
                    dictionaryDiameters.Add(Mode, diameters);
                }

                return diameters;
            }
        }

        public string LayerStackId => (ParentObject as IPCB_StackObject)?.GetLayerStack()?.Id();

        /// <summary>
        /// Given to every diameter collection as its change callback; it notifies each cached
        /// collection, whatever its mode, passing false.
        /// </summary>
        private void RefreshLayersInfo()
        {
            foreach (var diameters in dictionaryDiameters.Values)
            {
                diameters.NotifyPropertiesChanged(false);
            }
        }

        /// <summary>
        /// Simple mode gives one entry for the top layer, and TopMiddleBottom gives top, mid layer
        /// 1 and bottom. FullStack, like any other mode, yields an empty collection here; its
        /// layers come from SetExternalStackLayers.
        /// </summary>
        private INotifyEnumerator<PcbLayerRadiusWrapper> GetLayerDiameters(TPadMode mode)
        {
            var diameters = new PcbLayerWrapperCollection<PcbLayerRadiusWrapper>(RefreshLayersInfo);

            V7_Layer layer;
            switch (mode)
            {
                case TPadMode.ePadMode_Simple:
                    layer = new V7_Layer(TV6_Layer.eTopLayer);
                    diameters.Add(WrapLayerDiameter(layer));
                    break;
                case TPadMode.ePadMode_TopMiddleBottom:
                    layer = new V7_Layer(TV6_Layer.eTopLayer);
                    diameters.Add(WrapLayerDiameter(layer));

                    layer = new V7_Layer(TV6_Layer.eMidLayer1);
                    diameters.Add(WrapLayerDiameter(layer));

                    layer = new V7_Layer(TV6_Layer.eBottomLayer);
                    diameters.Add(WrapLayerDiameter(layer));
                    break;
                case TPadMode.ePadMode_FullStack:
                    break;
            }

            return diameters;
        }
        
        public void IterateSignalLayersIncludeHidden(Action<IPCB_LayerObject> action)
        {
            ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.IterateSignalLayersIncludeHidden(Board, action);
        }

        /// <summary>
        /// Replaces the FullStack entry unconditionally, even if one is cached. Entries follow the
        /// HashSet's enumeration order.
        /// </summary>
        public void SetExternalStackLayers(HashSet<IPCB_LayerObject> diameters)
        {
            var newLayers = new PcbLayerWrapperCollection<PcbLayerRadiusWrapper>(RefreshLayersInfo);
            foreach (var obj in diameters)
            {
                newLayers.Add(WrapLayerDiameter(obj));
            }

            dictionaryDiameters[TPadMode.ePadMode_FullStack] = newLayers;
        }

        private PcbLayerRadiusWrapper WrapLayerDiameter(IPCB_LayerObject layerObj)
        {
            // The variable radius holds the layer's name, which is passed as the wrapper's first
            // argument.
            var radius = layerObj.GetState_LayerName();
            var layer = new V7_Layer(layerObj.V7_LayerID()).Data;

            return PcbLayerRadiusWrapper.WrapLayerDiameter(radius, layer, this);
        }

        private PcbLayerRadiusWrapper WrapLayerDiameter(V7_Layer layer)
        {
            // Here radius is the layer's string form, used where the other overload uses the board
            // layer name.
            var radius = layer.ToString();
            var layes = layer.Data;

            return PcbLayerRadiusWrapper.WrapLayerDiameter(radius, layes, this);
        }

        public void SetStackSizeOnLayer(TV7_Layer layer, int radius)
        {
            // Does nothing when there is no parent via.
            if (ParentObject != null)
            {
                InvokeDomainMethod(() => 
                {
                    ParentObject.SetState_StackSizeOnLayer(layer, radius);
                });
            }
        }

        public int GetStackSizeOnLayer(TV7_Layer layer)
        {
            return ParentObject.GetState_StackSizeOnLayer(layer);
        }

        public IPCB_Via GetSourceVia()
        {
            return ParentObject;
        }

        private IPCB_Via2 Via2 => ParentObject as IPCB_Via2;
            
        public bool IsThroughHole
        {
            get
            {
                // Uses the layer stack that applies to this primitive; it returns false when the
                // board is not an IPCB_BoardEx2 or has no stack for the via.
                var layerStack = (Board as IPCB_BoardEx2)?.GetLayerStackForPrimitive(ParentObject);

                if (layerStack == null)
                    return false;

                var topLayer = layerStack.GetState_TopSignalLayer();
                var bottomLayer = layerStack.GetState_BottomSignalLayer();

                // Through-hole only when the start layer ID equals the top signal layer ID and the
                // stop layer ID equals the bottom one. A null start or stop layer compares unequal
                // and gives false.
                return ParentObject?.GetState_StartLayer()?.V7_LayerID().ID == topLayer.ID && ParentObject?.GetState_StopLayer()?.V7_LayerID().ID == bottomLayer.ID;
            }
        }

        protected override double GetCalculatedDelay()
        {
            // Delay comes from IPCB_Via2; other vias report 0.
            return (ParentObject as IPCB_Via2) is { } via2 ? via2.GetState_Delay() : 0d;
        }

        #region Via Structure

        public TViaStructureType ViaStructureType
        {
            // Vias without structure support report None, and setting the type on them has no
            // effect.
            get => (Via2 as IPCB_ViaStructureSupport)?.GetState_ViaStructureType() ?? TViaStructureType.eViaStructure_None;
            set => InvokeDomainMethod(() => (Via2 as IPCB_ViaStructureSupport)?.SetState_ViaStructureType(value));
        }

        /// <summary>
        /// Set of wrapper for via structure using in binding.
        /// Via structure is represents as set of separated features like blind via, cavity, anti-pad, etc.
        /// Each feature has its transferId so read only properties can be get for each of them.
        /// </summary>
        public IEnumerable<ViaStructureInterfaceWrapper> ViaFeatures
        {
            get
            {
                var features = GetViaFeatures();
                // With no features an empty list is returned, otherwise the dictionary's wrappers.
                return features.Count == 0 ? new List<ViaStructureInterfaceWrapper>() : features.Values;
            }
        }

        /// <summary>
        /// Returns via structure feature with specified type, can return null if feature not found.
        /// </summary>
        public IPCB_ViaStructureFeature GetPcbViaStructureFeatureByType(TViaStructureFeatureType type)
        {
            var structure = (Via2 as IPCB_ViaStructureSupport)?.GetState_ViaStructure();
            return structure?.GetState_FeatureByType(type);
        }

        private Dictionary<TViaStructureFeatureType, ViaStructureInterfaceWrapper> GetViaFeatures()
        {
            var dictionary = new Dictionary<TViaStructureFeatureType, ViaStructureInterfaceWrapper>();

            var structure = (Via2 as IPCB_ViaStructureSupport)?.GetState_ViaStructure();
            if (structure == null)
                return dictionary;

            // Only the first feature of each type is kept; a later feature with a duplicate type
            // is skipped.
            for (int i = 0; i < structure.GetState_FeaturesCount(); i++)
            {
                var feature = structure.GetState_Feature(i);
                var type = feature.GetState_FeatureType();

                if (!dictionary.ContainsKey(type))
                {
                    /*
                     Create via structure feature wrapper only with source property.
                     Need to create own wrapper instead of using one from library (ViaStructureFeature)
                     because this wrapper allows create feature with set of specific fields
                     for each feature type (set can be empty). It's important when work with shared pad stacks
                     because binding always goes to source via properties that does not creates via structure feature
                     in origin via.
                    */
                    dictionary.Add(type, new ViaStructureInterfaceWrapper(feature, this));
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Can edit feature properties.
        /// </summary>
        public bool CanEditFeature(TViaStructureFeatureType? featureType)
        {
            return CanEditFeatureProperty(featureType, (s, t) => s.GetState_CanEditFeature(t));
        }

        /// <summary>
        /// Can change feature material related to current board operation mode.
        /// </summary>
        public bool CanEditMaterial(TViaStructureFeatureType? featureType)
        {
            return CanEditFeatureProperty(featureType, (s, t) => s.GetState_CanEditMaterial(t));
        }

        /// <summary>
        /// Can change sides of via structure features.
        /// </summary>
        public bool CanEditSide(TViaStructureFeatureType? featureType)
        {
            return CanEditFeatureProperty(featureType, (s, t) => s.GetState_CanEditSide(t));
        }

        /// <summary>
        /// Returns false for a null feature type or a via with no structure; otherwise the given
        /// check runs on the live structure.
        /// </summary>
        private bool CanEditFeatureProperty(TViaStructureFeatureType? featureType, Func<IPCB_ViaStructure, TViaStructureFeatureType, bool> function)
        {
            if (featureType is null)
                return false;

            var structure = (Via2 as IPCB_ViaStructureSupport)?.GetState_ViaStructure();
            if (structure == null)
                return false;

            return function(structure, (TViaStructureFeatureType) featureType);
        }

        /// <summary>
        /// Changes sides of via structure features.
        /// </summary>
        public void ChangeFeatureSide(TViaStructureFeatureSide side)
        {
            // The replica is changed and then written back through a domain call. If the via has
            // no structure support, the method returns without any change.
            var structCopy = (Via2 as IPCB_ViaStructureSupport)?.GetViaStructureReplica();
            if (structCopy == null)
                return;

            structCopy.SetState_FeaturesSide(side);
            InvokeDomainMethod(() => (Via2 as IPCB_ViaStructureSupport)?.SetState_ViaStructure(structCopy));
        }

        /// <summary>
        /// Change material for specific via structure feature.
        /// </summary>
        public void ChangeFeatureMaterial(TViaStructureFeatureType? featureType, string material)
        {
            var structCopy = (Via2 as IPCB_ViaStructureSupport)?.GetViaStructureReplica();
            if (structCopy == null || featureType is null)
                return;

            // If the replica has no feature of that type, the material is left alone, but the
            // replica is still assigned back.
            var feature = structCopy.GetState_FeatureByType((TViaStructureFeatureType)featureType);
            feature?.SetState_Material(material);

            InvokeDomainMethod(() => (Via2 as IPCB_ViaStructureSupport)?.SetState_ViaStructure(structCopy));
        }

        /// <summary>
        /// Returns via structure feature with specifier type.
        /// </summary>
        public ViaStructureInterfaceWrapper GetFeatureByType(TViaStructureFeatureType featureType)
        {
            var features = GetViaFeatures();
            // Builds a fresh feature dictionary on each call, so every call returns a new wrapper.
            return features.ContainsKey(featureType) ? features[featureType] : null;
        }

        /// <summary>
        /// Tents the top side; the via structure's tenting feature follows it, so the features are
        /// announced too.
        /// </summary>
        public void SetIsTentingTopChanged(bool value)
        {
            IsTentingTop = value;
            OnPropertyChanged(nameof(ViaFeatures));
        }

        public void SetIsTentingBottomChanged(bool value)
        {
            // Same as the top side: sets the flag, then announces ViaFeatures, because the
            // features depend on tenting.
            IsTentingBottom = value;
            OnPropertyChanged(nameof(ViaFeatures));
        }

        /// <summary>
        /// The tenting of both sides and the features follow the solder mask mode.
        /// </summary>
        public void OnSelectedSolderMaskChanged(TMaskExpansionMode mode)
        {
            // Only raises notifications so that bindings re-read both tenting flags and the
            // feature list.
            OnPropertyChanged(nameof(IsTentingTop));
            OnPropertyChanged(nameof(IsTentingBottom));
            OnPropertyChanged(nameof(ViaFeatures));
        }

        #endregion

        /// <summary>
        /// Net element values: delay comes from CalculatedDelay, length is the via Height, and
        /// resistance is the selected resistance.
        /// </summary>
        public override double NetElementIndividualDelay => CalculatedDelay;
        public override long NetElementIndividualLength => Height;
        public override double NetElementIndividualResistance => SelectedResistance;

        public override PadViaTemplateFilter GetTemplateFilter() => (PadViaTemplateFilter) ViaTemplateFilter;
    }
}
