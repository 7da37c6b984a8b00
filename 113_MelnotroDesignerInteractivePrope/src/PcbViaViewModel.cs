/*
 * Shows the properties of one or more selected PCB vias in a property panel and writes edits back
 * to every selected via data object. Values are read through the base class's
 * GetDataObjectPropertyValue and written through SetDataObjectPropertyValue. This class intercepts
 * that write path for two cases: Layer edits during placement, and the coupled tenting, structure
 * type and solder mask expansion mode properties, which must stay consistent inside one atomic
 * update. Suppression flags stop the HoleSize, DrillPair and ViaStructureType setters from
 * re-entering themselves, and tentingSyncronization stops feature-side changes and tenting flag
 * changes from echoing back into each other. Per-layer diameter and thermal relief edits arrive as
 * wrapper notifications and are copied to every selected via, and a cached preview is rebuilt
 * lazily after such changes or after a reload.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Basic;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Interfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// The selection is exposed through DataObjects as PcbViaDataObject instances. Most displayed
    /// values and lists come from the first selected via, while writes and net aggregations span
    /// the whole selection.
    /// </summary>
    [WarmUp]
    public class PcbViaViewModel : PcbStackObjectViewModel, IPcbNetHolder
    {
        /// <summary>
        /// Reused across reloads: OnReload clears it and refills it with the board's signal layers,
        /// hidden ones included, before handing it to each via in layer stack mode. Being a set, a
        /// layer reported twice is stored once.
        /// </summary>
        private System.Collections.Generic.HashSet<RT_PCB.IPCB_LayerObject> boardLayers =
        new System.Collections.Generic.HashSet<RT_PCB.IPCB_LayerObject>();

        /// <summary>
        /// Writes to these names skip the base setter and go through
        /// SetDataObjectPropertyValueImpl, because changing one of them has to adjust the others
        /// (tenting flags, feature sides, structure type, mask mode) in the same atomic update.
        /// nameof(ViaStructureType) yields the same string for the view-model property and the data
        /// object property.
        /// </summary>
        private static readonly HashSet<string> IPCAtomicProperties = new()
        {
            nameof(PcbViaDataObject.IsTentingTop),
            nameof(PcbViaDataObject.IsTentingBottom),
            nameof(PcbViaDataObject.SolderMaskExpansionMode),
            nameof(ViaStructureType)
        };

        /// <summary>
        /// A change to any property named here, outside loading, clears the cached PrimitiveData so
        /// the preview is rebuilt with the new hole size.
        /// </summary>
        private static readonly HashSet<string> padRenderAffectedProperties = new()
        {
            nameof(HoleSize)
        };

        /// <summary>
        /// Structure types that are reset to eViaNone when the solder mask expansion mode is set to
        /// MANUAL; see OnSolderMaskExpansionModeChangedImpl.
        /// </summary>
        private static readonly TViaStructureType[] FeaturesWithTenting = new[]
        {
            TViaStructureType.eViaFilled,
            TViaStructureType.eViaCovered
        };

        private readonly IPcbHelperService pcbHelperService;

        /// <summary>
        /// Re-entrancy guards, each true only while its setter runs. A change notification that
        /// writes the same property again during the write is ignored, and each setter clears its
        /// flag in finally so an exception cannot leave the property locked.
        /// </summary>
        private bool supressHoleSize;
        private bool supressDrillPair;
        private bool supressViaStructureType;
        /// <summary>
        /// While true, the tenting branch of SetDataObjectPropertyValueImpl does nothing. This
        /// means tenting writes made while syncing from feature sides or from a structure type
        /// change are not turned back into feature-side changes.
        /// </summary>
        private bool tentingSyncronization;
        /// <summary>
        /// Created on the first read of LsmDialogCommand and reused afterwards.
        /// </summary>
        private ICommand runLsmDialogCommand;

        /// <summary>
        /// Shared by the possible-values lookup, wrapper inspection, wrapper change routing and
        /// GetLayersPropertyName; it must match the name of the LayerDiameters property.
        /// </summary>
        public const string LayerDiametersPropertyName = "LayerDiameters";

        /// <summary>
        /// Cached preview data; null means it is rebuilt on the next PrimitiveData read.
        /// </summary>
        private PadViaVisualizerData primitiveData;

        /// <summary>
        /// pcbHelperService is kept for opening the layer stack manager dialog and for enumerating
        /// board signal layers; the other services go to the base class.
        /// </summary>
        public PcbViaViewModel(IPcbHelperService pcbHelperService, INavigationPcbService navigationPcbService, ISettingsService settingsService) : base(navigationPcbService, settingsService)
        {
            this.pcbHelperService = pcbHelperService;
        }

        /// <summary>
        /// Behavior types attached to this view model; a new list is built on each call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(LocationBehavior),
                typeof(PcbNetActionBehavior),
                typeof(PcbStackObjectPasteMaskExpansionBehavior),
                typeof(PcbStackObjectSolderMaskExpansionBehavior),
                typeof(PcbStackObjectLinkedToLibraryBehavior),
                typeof(PcbViaBehavior),
                typeof(PcbLibraryPrimitiveBehavior),
                typeof(PcbNetPrimitiveBehavior),
            };
        }

        #region Hole Size
        /// <summary>
        /// A write that arrives while SetHoleSize is still running returns at once instead of
        /// writing the data objects a second time.
        /// </summary>
        [DisplayName("Hole Size")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> HoleSize
        {
            get => GetHoleSize();
            set
            {
                if (supressHoleSize)
                {
                    return;
                }
                try
                {
                    supressHoleSize = true;
                    SetHoleSize(value);
                }
                finally
                {
                    supressHoleSize = false;
                }
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Null when nothing is selected or when the first data object is not a PcbViaDataObject.
        /// </summary>
        public PcbViaDataObject FirstPcbViaDataObject => this.DataObjectsInternal?.FirstOrDefault() as PcbViaDataObject;

        /// <summary>
        /// Supplies the choices for list-valued properties. Template, drill pair and layer diameter
        /// choices come from the first selected object only; any other property falls back to the
        /// base class.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case nameof(PadViaTemplate):
                    return (this.DataObjectsInternal?.FirstOrDefault() as PcbPrimitiveDataObject)?.GetPadViaTemplates(PcbPrimitiveDataObject.ViaTemplateFilter);

                case nameof(DrillPair):
                    return FirstPcbViaDataObject?.GetDrillPairs();

                case LayerDiametersPropertyName:
                    return DataObjects?.FirstOrDefault()?.LayerDiameters;

                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        /// <summary>
        /// Lists the drill pairs known to the first via for a selector. When there is no list, an
        /// empty array is returned. When the view model's current DrillPair is not in the list, the
        /// first via's DrillPair is appended.
        /// </summary>
        public IEnumerable<PcbDrillPairInterfaceWrapper> DrillPairs
        {
            get
            {
                var drillPairs = FirstPcbViaDataObject?.GetDrillPairs();
                if (drillPairs == null)
                {
                    return Array.Empty<PcbDrillPairInterfaceWrapper>();
                }
                // Copied to a list so the extra entry can be appended without changing the
                // sequence returned by the data object.
                var drillPairsList = drillPairs.ToList();

                var activeDrillPair = FirstPcbViaDataObject?.DrillPair;
                if (!drillPairsList.Contains(DrillPair))
                {
                    drillPairsList.Add(activeDrillPair);
                }
                return drillPairsList;
            }
        }

        /// <summary>
        /// Features are editable only when every via is through-hole and the linked-to-library
        /// value is defined for the selection and false.
        /// </summary>
        public bool CanEditViaFeatures => IsThroughHole && IsPropertyValueDefined(nameof(IsLinkedToLibrary)) && !IsLinkedToLibrary;

        /// <summary>
        /// Hidden when the structure type value is not defined for the selection, or when any
        /// selected via has no structure.
        /// </summary>
        public bool CanViewViaFeatures => IsPropertyValueDefined(nameof(ViaStructureType)) && !IsNoneStructureType;

        /// <summary>
        /// A null selection gives false; an empty one gives true, because All holds for an empty
        /// sequence.
        /// </summary>
        public bool IsThroughHole => DataObjects?.All(x => x.IsThroughHole) == true;

        /// <summary>
        /// True if at least one selected via has eViaNone; a null selection gives false.
        /// </summary>
        public bool IsNoneStructureType => DataObjects?.Any(s => s.ViaStructureType == TViaStructureType.eViaNone) == true;

        /// <summary>
        /// Returns the first via's feature wrappers and subscribes to each one. An edit made in the
        /// panel is then spread to every selected via by OnViaFeaturePropertyChanged. An empty list
        /// is returned when features cannot be viewed or there are none.
        /// </summary>
        public IEnumerable<ViaStructureInterfaceWrapper> ViaFeatures
        {
            get
            {
                if (!CanViewViaFeatures)
                {
                    return new List<ViaStructureInterfaceWrapper>();
                }

                var features = FirstPcbViaDataObject?.ViaFeatures;

                if (features == null)
                {
                    return new List<ViaStructureInterfaceWrapper>();
                }

                foreach (var feature in features)
                {
                    // The handler is removed before it is added, so repeated reads keep a single
                    // subscription that OnReload removes.
                    feature.WrapperPropertyChanged -= OnViaFeaturePropertyChanged;
                    feature.WrapperPropertyChanged += OnViaFeaturePropertyChanged;
                }
                return features;
            }
        }

        /// <summary>
        /// Copies a feature edit from a wrapper in the panel to the matching feature of each
        /// selected via. For tenting features, or for capping when the selection is single-sided,
        /// it also turns the feature side into the two tenting flags; for example, side Bottom
        /// gives IsTentingTop false and IsTentingBottom true. All changes share one atomic update,
        /// which finally always ends, even when the sender is not a wrapper.
        /// </summary>
        private void OnViaFeaturePropertyChanged(object sender, WrapperPropertyChangedEventArgs args)
        {
            BeginAtomicUpdate();
            try
            {
                var feature = sender as ViaStructureInterfaceWrapper;
                if (feature == null)
                {
                    return;
                }

                foreach (var viaDataObject in DataObjects)
                {
                    // Features are matched by type. A wrapper without a type looks up eViaNone,
                    // and vias lacking the feature are skipped.
                    var viaStructureInterfaceWrapper = viaDataObject.GetFeatureByType(feature.FeatureTypeInternal.GetValueOrDefault(TViaStructureFeatureType.eViaNone));

                    if (viaStructureInterfaceWrapper == null)
                    {
                        continue;
                    }

                    // Only the property named in the event is copied, so a side edit does not
                    // overwrite the material and the other way round.
                    if (args.PropertyName == nameof(ViaStructureInterfaceWrapper.FeatureSide))
                    {
                        viaStructureInterfaceWrapper.SetFeatureSide(feature.FeatureSide);
                    }

                    if (args.PropertyName == nameof(ViaStructureInterfaceWrapper.Material))
                    {
                        viaStructureInterfaceWrapper.SetMaterial(feature.Material);
                    }

                    var viaObject = viaDataObject;
                    // ViaStructureType here is the view model's value for the whole selection, not
                    // the type of the via in the loop.
                    if (viaObject != null && (feature.FeatureType == ViaStructureFeatureType.ViaStructureFeatureTypeTenting
                        ||
                        (feature.FeatureType == ViaStructureFeatureType.ViaStructureFeatureTypeCapping &&
                         ViaStructureType == TViaStructureType.eViaSingleSided)))
                    {
                        // Set around the flag writes and reset in finally, so an exception in a
                        // setter cannot leave tenting handling switched off.
                        tentingSyncronization = true;
                        try
                        {
                            // A side value other than these three leaves both flags unchanged.
                            switch (feature.FeatureSide)
                            {
                                case ViaStructureFeatureSide.ViaStructureFeatureSideTop:
                                    viaObject.IsTentingTop = true;
                                    viaObject.IsTentingBottom = false;
                                    break;
                                case ViaStructureFeatureSide.ViaStructureFeatureSideBottom:
                                    viaObject.IsTentingTop = false;
                                    viaObject.IsTentingBottom = true;
                                    break;
                                case ViaStructureFeatureSide.ViaStructureFeatureSideBoth:
                                    viaObject.IsTentingTop = true;
                                    viaObject.IsTentingBottom = true;
                                    break;
                            }
                        }
                        finally
                        {
                            tentingSyncronization = false;
                        }
                    }
                }
            }
            finally
            {
                EndAtomicUpdate(true);
            }
        }

        /// <summary>
        /// Single-sided structure types offer the reduced side list. Every other type, including
        /// the enum's zero value returned when nothing is selected, offers all sides.
        /// </summary>
        public Dictionary<ViaStructureFeatureSide, string> ViaStructureFeatureSideSource
        {
            get
            {
                switch (ViaStructureType)
                {
                    case TViaStructureType.eViaSingleSided:
                    case TViaStructureType.eViaSingleSidedCloseEnded:
                    case TViaStructureType.eViaPluggedSingleSided:
                    case TViaStructureType.eViaPluggedCoveredSingleSided:
                    case TViaStructureType.eViaFilledCoveredSingleSided:
                        return ViaStructureInterfaceWrapper.SingleViaFeatureSides;
                    default:
                        return ViaStructureInterfaceWrapper.AllViaFeatureSides;
                }
            }
        }

        /// <summary>
        /// Routes writes. A Layer edit (name compared case-insensitively) made during placement is
        /// redirected to ActiveLayer. The coupled properties go to SetDataObjectPropertyValueImpl,
        /// and everything else goes to the base class.
        /// </summary>
        protected override void SetDataObjectPropertyValue(string propName, object value)
        {
            if (string.Equals(propName, nameof(PcbViaDataObject.Layer), StringComparison.OrdinalIgnoreCase)
                && IsPlacing)
            {
                SetDataObjectPropertyValue(nameof(PcbViaDataObject.ActiveLayer), value);
                return;
            }

            if (IPCAtomicProperties.Contains(propName))
            {
                SetDataObjectPropertyValueImpl(propName, value);
                return;
            }

            base.SetDataObjectPropertyValue(propName, value);
        }

        /// <summary>
        /// Applies one coupled property to all selected objects inside a timed atomic update, then
        /// marks the property defined and updates its dependents. Nothing happens when the view
        /// model is not editable. With no selection, the return inside try still runs finally,
        /// ending the update and stopping the timer, but SetValueDefined and
        /// UpdateDependentProperties after it are skipped.
        /// </summary>
        private void SetDataObjectPropertyValueImpl(string propName, object value)
        {
            if (!IsEditable)
            {
                return;
            }

            var sw = StartRecordTime();
            BeginAtomicUpdate();

            try
            {
                if (DataObjectsInternal == null || FirstPcbViaDataObject == null)
                {
                    return;
                }

                // For a via with an editable tenting feature and a single-sided structure, exactly
                // one side stays tented and the feature side follows. For example, writing
                // IsTentingTop false leaves the bottom tented and sets the side to Bottom. An
                // editable feature on a via that is not single-sided gets no write here. A via
                // with no editable tenting feature gets the value written by reflection.
                if (propName == nameof(PcbViaDataObject.IsTentingTop) ||
                    propName == nameof(PcbViaDataObject.IsTentingBottom))
                {
                    foreach (var dataObject in DataObjectsInternal)
                    {
                        if (dataObject is PcbViaDataObject viaObject && !tentingSyncronization)
                        {
                            var viaFeature = viaObject.GetFeatureByType(TViaStructureFeatureType.ViaStructureFeatureTypeTenting);

                            if (viaFeature != null && viaFeature.CanEditFeature)
                            {
                                // Only the flag being written takes the new value; the other flag
                                // keeps the via's current state.
                                bool newTopTenting = propName == nameof(PcbViaDataObject.IsTentingTop) ? (bool)value : viaObject.IsTentingTop;
                                bool newBottomTenting = propName == nameof(PcbViaDataObject.IsTentingBottom) ? (bool)value : viaObject.IsTentingBottom;

                                if (viaObject.ViaStructureType.IsSingleSide())
                                {
                                    if (propName == nameof(PcbViaDataObject.IsTentingTop))
                                    {
                                        if (newTopTenting)
                                        {
                                            viaObject.IsTentingTop = true;
                                            viaObject.IsTentingBottom = false;

                                            viaFeature.SetFeatureSide(ViaStructureFeatureSide.ViaStructureFeatureSideTop);
                                        }
                                        else
                                        {
                                            viaObject.IsTentingTop = false;
                                            viaObject.IsTentingBottom = true;
                                            viaFeature.SetFeatureSide(ViaStructureFeatureSide.ViaStructureFeatureSideBottom);
                                        }
                                    }
                                    else
                                    {
                                        // IsTentingBottom
                                        if (newBottomTenting)
                                        {
                                            viaObject.IsTentingBottom = true;
                                            viaObject.IsTentingTop = false;
                                            viaFeature.SetFeatureSide(ViaStructureFeatureSide.ViaStructureFeatureSideBottom);
                                        }
                                        else
                                        {
                                            viaObject.IsTentingBottom = false;
                                            viaObject.IsTentingTop = true;
                                            viaFeature.SetFeatureSide(ViaStructureFeatureSide.ViaStructureFeatureSideTop);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The requested flag is written as given, with no pairing of
                                // sides.
                                GetPropertyByName(dataObject, propName).SetValue(dataObject, value);
                            }
                        }
                    }
                }

                // The type is written to every object first, so that OnViaStructureTypeChangedImpl
                // reads the new selection-wide value when it resets mask mode and tenting. The
                // view-model property is then marked defined, since all objects now agree.
                if (propName == nameof(PcbViaDataObject.ViaStructureType))
                {
                    foreach (var dataObject in DataObjectsInternal)
                    {
                        GetPropertyByName(dataObject, propName).SetValue(dataObject, value);
                    }

                    OnViaStructureTypeChangedImpl();
                    var propertyByName = GetPropertyByName(propName);
                    if (propertyByName != null) SetValueDefined(propertyByName);
                }

                // The mode is written before OnSolderMaskExpansionModeChangedImpl runs, so that
                // switching to MANUAL then clears filled or covered structures.
                if (propName == nameof(PcbViaDataObject.SolderMaskExpansionMode))
                {
                    foreach (var dataObject in DataObjectsInternal)
                    {
                        GetPropertyByName(dataObject, propName).SetValue(dataObject, value);
                    }

                    OnSolderMaskExpansionModeChangedImpl((TMaskExpansionMode)value);
                }

            }
            finally
            {
                // Both calls run in finally, so a throwing write does not leave the atomic update
                // open or the timer running.
                EndAtomicUpdate(true);
                StopRecordTime(sw, propName);
            }

            // Reached only when the try block completes, so the property shows as defined for the
            // selection and its dependent properties refresh.
            SetValueDefined(propName);

            UpdateDependentProperties(propName);
        }

        /// <summary>
        /// With MANUAL mode, any via with a filled or covered structure is reset to eViaNone. Other
        /// modes change nothing.
        /// </summary>
        private void OnSolderMaskExpansionModeChangedImpl(TMaskExpansionMode value)
        {
            if (value == TMaskExpansionMode.MANUAL)
            {
                foreach (var via in DataObjects)
                {
                    if (FeaturesWithTenting.Contains(via.ViaStructureType))
                    {
                        via.ViaStructureType = TViaStructureType.eViaNone;
                    }
                }
            }
        }

        /// <summary>
        /// Brings mask mode and tenting in line with the selection's structure type. Single-sided
        /// types set ATTACHED_RULE and tent only the side named by each editable tenting feature:
        /// Top tents the top only, and any other side tents the bottom only. Double types set
        /// ATTACHED_RULE, tent both sides and set the feature side to Both. Other types change
        /// nothing. tentingSyncronization stays set throughout, so these flag writes bypass the
        /// tenting logic in SetDataObjectPropertyValueImpl.
        /// </summary>
        private void OnViaStructureTypeChangedImpl()
        {
            tentingSyncronization = true;
            try
            {
                switch (ViaStructureType)
                {
                    case TViaStructureType.eViaSingleSided:
                    case TViaStructureType.eViaSingleSidedCloseEnded:

                        SolderMaskExpansionMode = TMaskExpansionMode.ATTACHED_RULE;

                        foreach (var viaObject in DataObjects)
                        {
                            var viaFeature = viaObject.GetFeatureByType(TViaStructureFeatureType.ViaStructureFeatureTypeTenting);

                            // Vias without an editable tenting feature keep their current flags.
                            if (viaFeature == null || !viaFeature.CanEditFeature || viaObject == null)
                            {
                                continue;
                            }

                            if (viaFeature.FeatureSide == ViaStructureFeatureSide.ViaStructureFeatureSideTop)
                            {
                                viaObject.IsTentingTop = true;
                                viaObject.IsTentingBottom = false;
                            }
                            else
                            {
                                viaObject.IsTentingTop = false;
                                viaObject.IsTentingBottom = true;
                            }
                        }

                        break;

                    case TViaStructureType.eViaDouble:
                    case TViaStructureType.eViaDoubleCloseEnded:
                        {
                            SolderMaskExpansionMode = TMaskExpansionMode.ATTACHED_RULE;

                            foreach (var via in DataObjects)
                            {
                                var viaFeature = via.GetFeatureByType(TViaStructureFeatureType.ViaStructureFeatureTypeTenting);

                                if (viaFeature == null || !viaFeature.CanEditFeature)
                                {
                                    continue;
                                }

                                if (via != null)
                                {
                                    via.IsTentingTop = true;
                                    via.IsTentingBottom = true;
                                }

                                // Unlike the single-sided case, the feature side is written here
                                // so that it matches the two tented sides.
                                viaFeature.FeatureSide = ViaStructureFeatureSide.ViaStructureFeatureSideBoth;
                            }

                            break;
                        }
                }
            }
            finally
            {
                tentingSyncronization = false;
            }
        }
        #endregion

        #region Multiple laters

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        public bool IsSelectedMultiLayer { get; set; }

        #endregion

        /// <summary>
        /// Created lazily; its can-execute check reads CanOpenLsmDialog, which is false in dialog
        /// mode.
        /// </summary>
        public ICommand LsmDialogCommand =>
            runLsmDialogCommand ?? (runLsmDialogCommand =
                new SimpleCommand(RunLsmDialog, () => CanOpenLsmDialog));

        public bool CanOpenLsmDialog => !IsDialogMode;

        #region Functions


        /// <summary>
        /// Builds the pipe-separated parameter string for the layer stack manager dialog, opening
        /// on the vias tab. When the first via has a layer stack id, its surrounding braces are
        /// trimmed and the id is appended; for example, id "{ABC}" gives
        /// "TabName=Vias|TabIndex=2|LayerStack=ABC".
        /// </summary>
        private void RunLsmDialog()
        {
            string layerStackId = DataObjects?.FirstOrDefault()?.LayerStackId;
            var lsmParameters = "TabName=Vias|TabIndex=2";
            if (!string.IsNullOrEmpty(layerStackId))
            {
                lsmParameters += "|LayerStack=" + layerStackId.Trim('{', '}');
            }
            pcbHelperService.OpenLayerStackManagerDialog(lsmParameters);
        }

        #endregion

        #region LayerRadius

        /// <summary>
        /// Each read fetches the wrapper collection from the data objects and registers it for
        /// wrapper inspection, so that edits to its items reach ProcessWrapperPropertyChange.
        /// </summary>
        public INotifyEnumerator<PcbLayerRadiusWrapper> LayerDiameters => GetLayerDiameters();

        private INotifyEnumerator<PcbLayerRadiusWrapper> GetLayerDiameters()
        {
            var wrapper = (INotifyEnumerator<PcbLayerRadiusWrapper>)GetDataObjectPropertyValue(LayerDiametersPropertyName);
            WrapperInspect(LayerDiametersPropertyName, wrapper);
            return wrapper;
        }

        /// <summary>
        /// Stops inspecting the old layer diameter collection before the selection is replaced, so
        /// edits to stale wrappers are no longer routed.
        /// </summary>
        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();
            RemoveWrapperInspect(LayerDiametersPropertyName);
        }

        /// <summary>
        /// Spreads a per-layer edit made on one wrapper to every selected via. The layer is looked
        /// up by id in each via's list, and the stack size or thermal relief is written to the via.
        /// The via's own wrapper is updated as well when it is not the wrapper that was edited. The
        /// preview cache is cleared afterwards so the next read rebuilds it.
        /// </summary>
        public override void ProcessWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper,
            string wrapperPropertyName)
        {
            if (string.Equals(viewModelPropertyName, LayerDiametersPropertyName))
            {
                var layerRadiusWrapper = wrapper as PcbLayerRadiusWrapper;
                if (layerRadiusWrapper != null)
                {
                    var activeLayer = (TV7_Layer)layerRadiusWrapper?.WrappedObject;
                    foreach (var dataObject in DataObjects)
                    {
                        var dataObjectLayerRadius = dataObject.LayerDiameters.FirstOrDefault(l => l.LayerId == activeLayer.ID);
                        // True for each via whose wrapper is a different instance from the edited
                        // one, whose displayed value therefore still has to be updated.
                        var isMultiSelectedLayerActive = !ReferenceEquals(layerRadiusWrapper, dataObjectLayerRadius);
                        if (dataObjectLayerRadius != null)
                        {
                            var layer = (TV7_Layer)dataObjectLayerRadius.WrappedObject;
                            switch (wrapperPropertyName)
                            {
                                case nameof(PcbLayerRadiusWrapper.Radius):
                                    // Written to the via first, then mirrored into that via's own
                                    // wrapper when needed.
                                    dataObject.SetStackSizeOnLayer(layer, (int)layerRadiusWrapper.Radius);
                                    if (isMultiSelectedLayerActive)
                                    {
                                        dataObjectLayerRadius.Radius = layerRadiusWrapper.Radius;
                                    }
                                    break;
                                // Thermal relief edits are matched by a literal property name
                                // rather than by nameof.
                                case "ThermalReliefData":
                                    dataObject.SetThermalReliefData(layer, layerRadiusWrapper.PcbThermalRelief.ThermalReliefData);
                                    if (isMultiSelectedLayerActive)
                                    {
                                        dataObjectLayerRadius.PcbThermalRelief.ThermalReliefData = layerRadiusWrapper.PcbThermalRelief.ThermalReliefData;
                                    }
                                    break;
                            }
                        }
                    }
                }
                primitiveData = null;
            }
        }
        #endregion

        #region VisualizerData

        /// <summary>
        /// Built on first read from the first via's source via and cached until primitiveData is
        /// cleared; hidden when several objects are selected.
        /// </summary>
        [HiddenForMultiselection]
        public PadViaVisualizerData PrimitiveData => primitiveData ?? (primitiveData =
                                                         new PadViaVisualizerData
                                                         {
                                                             SourcePrimitive = DataObjects?.FirstOrDefault()?.GetSourceVia()
                                                         });

        /// <summary>
        /// A Mode change also raises a change for LayerDiameters. Hole size changes outside loading
        /// drop the preview cache.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (string.Equals(propertyName, nameof(Mode)))
            {
                OnPropertyChanged(LayerDiametersPropertyName);
            }

            if (!IsLoading)
            {
                if (padRenderAffectedProperties.Contains(propertyName))
                {
                    primitiveData = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Unsubscribes from the current feature wrappers, refreshes board layers and layer
        /// diameters, and lets the base class reload. The preview is rebuilt only when the first
        /// via's source via is a different object than before. With no selected object, nothing
        /// beyond the unsubscription happens, the base reload included.
        /// </summary>
        protected override void OnReload()
        {
            // Reading ViaFeatures subscribes once more, so the loop below leaves each wrapper with
            // no subscription at all.
            var viaFeatures = ViaFeatures;
            foreach (var feature in viaFeatures)
            {
                feature.WrapperPropertyChanged -= OnViaFeaturePropertyChanged;
            }

            // Captured before reloading, so the comparison below can detect a change of source
            // via.
            var oldPrimitive = primitiveData?.SourcePrimitive;

            var dataObject = DataObjects?.FirstOrDefault();

            if (dataObject != null)
            {
                boardLayers.Clear();
                pcbHelperService.IterateSignalLayersIncludeHidden(
                    dataObject.GetBoard(),
                    layer =>
                        boardLayers.Add(layer));

                // In layer stack mode, every via gets the collected board signal layers as its
                // external stack layers.
                if (Mode == TPadMode.ePadMode_LayerStack)
                {
                    foreach (var viaObject in DataObjects)
                    {
                        viaObject.SetExternalStackLayers(boardLayers);
                    }
                }

                LayerDiameters.NotifyPropertiesChanged();

                base.OnReload();

                OnPropertyChanged(nameof(CanOpenLsmDialog));

                var newPrimitive = dataObject?.GetSourceVia();
                // Reference comparison: the same source object keeps the cached preview.
                if (newPrimitive != oldPrimitive)
                {
                    primitiveData = null;
                    OnPropertyChanged(nameof(PrimitiveData));
                }
            }
        }

        /// <inheritdoc />
        public override void ImmediateCleanupExternalObjects()
        {
            // Replaces the preview with one that has no source via, dropping the cache's reference
            // to it, and raises a change so the view picks up the empty preview.
            primitiveData = new PadViaVisualizerData
            {
                SourcePrimitive = null
            };
            OnPropertyChanged(nameof(PrimitiveData));
        }
        #region Preview

        [HiddenForMultiselection]
        public bool IsPreviewShown { get; set; }

        /// <summary>
        /// Simple pad mode focuses the layer diameters editor first; every other mode focuses the
        /// hole size.
        /// </summary>
        public override string DefaultFocusedPropertyName => Mode == TPadMode.ePadMode_Simple
            ? nameof(LayerDiameters)
            : nameof(HoleSize);
        /// <summary>
        /// The first layer diameter wrapper stands for the active size and shape; the result is
        /// null when there are none.
        /// </summary>
        protected override InteractiveProperties.Contracts.IBaseWrapper GetActiveSizeAndShape()
        {
            var dataObject = LayerDiameters;
            return dataObject?.FirstOrDefault();
        }

        protected override string GetLayersPropertyName()
        {
            return LayerDiametersPropertyName;
        }

        /// <summary>
        /// When the whole selection is on one net, the delays of all vias are added. Otherwise, or
        /// if an OverflowException is thrown, the base value is used.
        /// </summary>
        protected override double GetSelectedDelay()
        {
            try
            {
                return AllSelectedObjectHaveSameNet()
                    ? DataObjects.Sum(x => x.CalculatedDelay)
                    : base.GetSelectedDelay();
            }
            catch (OverflowException)
            {
                return base.GetSelectedDelay();
            }
        }

        /// <summary>
        /// Follows the delay rule, summing via heights as the selected length. For example, two
        /// vias of height 1000 on one net give 2000.
        /// </summary>
        protected override SmartNumericValue<long> GetSelectedLength()
        {
            try
            {
                return AllSelectedObjectHaveSameNet()
                    ? DataObjects.Sum(x => x.Height)
                    : base.GetSelectedLength();
            }
            catch (OverflowException)
            {
                return base.GetSelectedLength();
            }
        }
        #endregion

        #region Hole Size

        /// <summary>
        /// Null with no selection; otherwise the value combined from the data objects, cast to int.
        /// </summary>
        private SmartNumericValue<int> GetHoleSize()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (int)GetDataObjectPropertyValue(nameof(HoleSize));
        }

        /// <summary>
        /// The change is raised explicitly after the write so the panel re-reads the value.
        /// </summary>
        private void SetHoleSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(HoleSize), newValue);
            OnPropertyChanged(nameof(HoleSize));
        }
        #endregion

        #region Net Information

        /// <summary>
        /// Registers two rows in the net information panel, maximum current and resistance, each
        /// with its formatter, its value and its selection value.
        /// </summary>
        protected override void RegisterNetInformationProperties(NetInformationSourceViewModel source)
        {
            source.RegisterNetInformationProperty(
                Resources.NetInfoEditor_MaxCurrent, 
                NetInformationSourceViewModel.CurrentFormatter,
                Current, 
                SelectedCurrent);

            source.RegisterNetInformationProperty(
                Resources.NetInfoEditor_Resistance,
                NetInformationSourceViewModel.ResistanceFormatter,
                Resistance, 
                SelectedResistance);
        }

        protected override double GetSelectedCurrent()
        {
            try
            {
                // The largest via current is reported across the selection, as the net
                // information panel does for vias.
                return AllSelectedObjectHaveSameNet()
                    ? DataObjects.Max(x => x.SelectedCurrent)
                    : base.GetSelectedCurrent();
            }
            catch (OverflowException)
            {
                return base.GetSelectedCurrent();
            }
        }

        /// <summary>
        /// Resistances are added across the selection when all vias share one net; other cases, and
        /// an OverflowException, fall back to the base value.
        /// </summary>
        protected override double GetSelectedResistance()
        {
            try
            {
                return AllSelectedObjectHaveSameNet()
                    ? DataObjects.Sum(x => x.SelectedResistance)
                    : base.GetSelectedResistance();
            }
            catch (OverflowException)
            {
                return base.GetSelectedResistance();
            }
        }

        #endregion


        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbViaDataObject);
        /// <summary>
        /// Each read casts the base collection again, with no caching. The setter compares by
        /// reference and raises a change only for a different collection.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbViaDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<PcbViaDataObject>();
            set
            {
                if (this.DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Via";

        #region DrillPair

        /// <summary>
        /// Guarded against re-entry in the same way as HoleSize.
        /// </summary>
        [DisplayName(nameof(PcbDrillPairInterfaceWrapper.Name))]
        public PcbDrillPairInterfaceWrapper DrillPair
        {
            get => GetDrillPair();
            set
            {
                if (supressDrillPair)
                {
                    return;
                }
                try
                {
                    supressDrillPair = true;
                    SetDrillPair(value);
                }
                finally
                {
                    supressDrillPair = false;
                }
            }
        }

        /// <summary>
        /// Null with no selection; otherwise the combined value from the data objects.
        /// </summary>
        private PcbDrillPairInterfaceWrapper GetDrillPair()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (PcbDrillPairInterfaceWrapper)GetDataObjectPropertyValue(nameof(DrillPair));
        }

        private void SetDrillPair(PcbDrillPairInterfaceWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(DrillPair), newValue);
            OnPropertyChanged(nameof(DrillPair));
        }
        #endregion

        /// <summary>
        /// Same re-entrancy guard. A write goes through SetDataObjectPropertyValue, and its name is
        /// in IPCAtomicProperties, so it reaches SetDataObjectPropertyValueImpl, which then updates
        /// mask mode and tenting.
        /// </summary>
        public TViaStructureType ViaStructureType
        {
            get => GetViaStructureType();
            set
            {
                if (supressViaStructureType)
                {
                    return;
                }
                try
                {
                    supressViaStructureType = true;
                    SetViaStructureType(value);
                }
                finally
                {
                    supressViaStructureType = false;
                }
            }
        }

        /// <summary>
        /// With no selection, the enum's zero value is returned.
        /// </summary>
        private TViaStructureType GetViaStructureType()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }
            return (TViaStructureType)GetDataObjectPropertyValue(nameof(ViaStructureType));
        }

        private void SetViaStructureType(TViaStructureType newValue)
        {
            SetDataObjectPropertyValue(nameof(ViaStructureType), newValue);
            OnPropertyChanged(nameof(ViaStructureType));
        }
    }
}
