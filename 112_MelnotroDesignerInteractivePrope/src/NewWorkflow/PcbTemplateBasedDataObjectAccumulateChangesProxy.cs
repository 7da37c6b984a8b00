/*
 * Collects edits to a template-based pad/via PCB object in pending fields instead of writing them
 * through, then replays them onto the wrapped object on request. Each setter compares the new
 * value with the wrapped object's current value and keeps it only when it differs; otherwise it
 * drops any pending value. Getters return the pending value when there is one and the wrapped
 * value otherwise. SendChangesAndClear writes every pending value in a fixed order, runs the
 * subclass hook and then resets all pending state. Begin/End update calls reach the wrapped object
 * only between SetApplyingAccumulationChanges and UnsetApplyingAccumulationChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Basic;
using PCBInterfaces;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow
{
    /// <summary>
    /// Abstract so that subclasses can add their own pending state through the three Override
    /// hooks, which the base send, clear and has-changes methods call last.
    /// </summary>
    internal abstract class PcbTemplateBasedDataObjectAccumulateChangesProxy : IAccumulateChangesProxyDataObject, IDrillPairDataObject, IPcbPrimitiveDataObject, INetItemDataObject,
        IHoleDataObject, IViaStackDataObject, IBaseStackDataObject, IPcbThermalReliefDataObject, ITemplateBasedDataObject, IStackSolderMaskDataObject, IPrimitiveSolderMaskDataObject
    {
        /// <summary>
        /// Wrapped object: it supplies the comparison baseline for every setter, answers reads of
        /// unchanged values and receives every pending value at send time.
        /// </summary>
        private readonly PcbViaTemplateBasedDataObject original;
        /// <summary>
        /// Gates the four Begin/End update methods so that they reach the wrapped object only while
        /// accumulated changes are being applied.
        /// </summary>
        private bool isApplyingAccumulatedChanges;

        protected PcbTemplateBasedDataObjectAccumulateChangesProxy(PcbViaTemplateBasedDataObject original)
        {
            this.original = original;
        }

        /// <summary>
        /// Writes pending values in this order: template, then unlink, drill pair, net, hole
        /// values, mode, per-layer thermal and stack data, solder mask, base stack, and finally the
        /// subclass hook. Values are not compared with the wrapped object again here, because each
        /// setter already dropped values equal to the wrapped object's value when they were set.
        /// </summary>
        public void SendChangesAndClear()
        {
            if (tempTemplate != null)
            {
                // The template is set before the unlink is applied, so when both are pending the
                // new template is assigned first and then unlinked.
                original.SetTemplate(tempTemplate);
            }
            if (tempUnlinkFromTemplate)
            {
                original.UnlinkFromTemplate();
            }
            if (tempDrillLayerPair != null)
            {
                original.SetPcbDrillLayerPair(tempDrillLayerPair);
            }
            if (hasNetUpdate)
            {
                // The net is applied on the flag and not on a null check, so a pending null net is
                // written as well.
                original.Net = tempNet;
            }
            // Null means no pending change, so a pending value of 0 is still sent.
            if (tempHoleSize != null)
            {
                original.HoleSize = tempHoleSize.Value;
            }
            if (tempHolePositiveTolerance != null)
            {
                original.HolePositiveTolerance = tempHolePositiveTolerance.Value;
            }
            if (tempHoleNegativeTolerance != null)
            {
                original.HoleNegativeTolerance = tempHoleNegativeTolerance.Value;
            }
            if (tempMode != null)
            {
                original.Mode = tempMode.Value;
            }
            foreach (var isCustomThermalRelief in tempIsCustomThermalReliefs)
            {
                original.SetIsCustomThermalRelief(isCustomThermalRelief.Key, isCustomThermalRelief.Value);
            }
            foreach (var editedThermalRelief in tempEditedThermalReliefs)
            {
                original.SetThermalReliefData(editedThermalRelief.Key, editedThermalRelief.Value);
            }
            foreach (var stackSizeOnLayer in tempStackSizeOnLayers)
            {
                original.SetStackSizeOnLayer(stackSizeOnLayer.Key, stackSizeOnLayer.Value);
            }

            // IPrimitiveSolderMaskDataObject

            if (tempSolderMaskExpansionMode != null)
            {
                original.SolderMaskExpansionMode = tempSolderMaskExpansionMode.Value;
            }
            if (tempSolderMaskExpansionTop != null)
            {
                original.SolderMaskExpansionTop = tempSolderMaskExpansionTop.Value;
            }
            if (tempSolderMaskExpansionBottom != null)
            {
                original.SolderMaskExpansionBottom = tempSolderMaskExpansionBottom.Value;
            }
            if (tempIsTentingTop != null)
            {
                original.IsTentingTop = tempIsTentingTop.Value;
            }
            if (tempIsTentingBottom != null)
            {
                original.IsTentingBottom = tempIsTentingBottom.Value;
            }
            if (tempUseSameExpansions != null)
            {
                original.UseSameExpansions = tempUseSameExpansions.Value;
            }
            if (tempSolderMaskExpansionFromHoleEdge != null)
            {
                original.SolderMaskExpansionFromHoleEdge = tempSolderMaskExpansionFromHoleEdge.Value;
            }

            // IBaseStackDataObject
            if (tempSolderMaskExpansion != null)
            {
                original.SolderMaskExpansion = tempSolderMaskExpansion.Value;
            }
            if (tempSolderMaskExpansionEnabled != null)
            {
                original.SolderMaskExpansionEnabled = tempSolderMaskExpansionEnabled.Value;
            }

            // Runs after the base values have been written and before any pending state is reset,
            // so subclass values are sent last.
            SendChangesOverride();
            // Passes false so that the subclass hook can tell that this clear follows a send and
            // not a cancellation.
            ClearChanges(false);
        }

        /// <summary>
        /// Resets all pending state without touching the wrapped object. Calling it alone discards
        /// the edits, and fromCancellation is passed unchanged to the subclass hook.
        /// </summary>
        public void ClearChanges(bool fromCancellation)
        {
            tempTemplate = null;
            tempUnlinkFromTemplate = false;
            tempDrillLayerPair = null;
            // The flag is needed because null is a valid target net, so tempNet alone cannot
            // separate "set no net" from "no change".
            hasNetUpdate = false;
            tempNet = null;
            tempHoleSize = null;
            tempHolePositiveTolerance = null;
            tempHoleNegativeTolerance = null;
            tempMode = null;
            tempIsCustomThermalReliefs.Clear();
            tempEditedThermalReliefs.Clear();
            tempStackSizeOnLayers.Clear();

            // IPrimitiveSolderMaskDataObject
            tempSolderMaskExpansionMode = null;
            tempSolderMaskExpansionTop = null;
            tempSolderMaskExpansionBottom = null;
            tempIsTentingTop = null;
            tempIsTentingBottom = null;
            tempUseSameExpansions = null;
            tempSolderMaskExpansionFromHoleEdge = null;

            // IBaseStackDataObject
            tempSolderMaskExpansionEnabled = null;
            tempSolderMaskExpansion = null;

            ClearChangesOverride(fromCancellation);
        }

        public void SetApplyingAccumulationChanges()
        {
            isApplyingAccumulatedChanges = true;
        }

        public void UnsetApplyingAccumulationChanges()
        {
            isApplyingAccumulatedChanges = false;
        }

        /// <summary>
        /// True if any base pending field is set or the subclass reports changes. Setting a
        /// property back to the wrapped object's value drops its pending entry, so that property no
        /// longer counts here.
        /// </summary>
        public bool HasAccumulatedChanges()
        {
            return tempTemplate != null ||
                   tempUnlinkFromTemplate ||
                   tempDrillLayerPair != null ||
                   hasNetUpdate ||
                   tempHoleSize != null ||
                   tempHolePositiveTolerance != null ||
                   tempHoleNegativeTolerance != null ||
                   tempMode != null ||
                   tempIsCustomThermalReliefs.Any() ||
                   tempEditedThermalReliefs.Any() ||
                   tempStackSizeOnLayers.Any() ||

                   // IPrimitiveSolderMaskDataObject
                   tempSolderMaskExpansionMode != null ||
                   tempSolderMaskExpansionTop != null ||
                   tempSolderMaskExpansionBottom != null ||
                   tempIsTentingTop != null ||
                   tempIsTentingBottom != null ||
                   tempUseSameExpansions != null ||
                   tempSolderMaskExpansionFromHoleEdge != null ||

                   // IBaseStackDataObject
                   tempSolderMaskExpansionEnabled != null ||
                   tempSolderMaskExpansion != null ||

                   HasAccumulatedChangesOverride();
        }

        /// <summary>
        /// Called at the end of SendChangesAndClear to send subclass-specific pending values.
        /// </summary>
        protected abstract void SendChangesOverride();
        /// <summary>
        /// Called at the end of ClearChanges.
        /// </summary>
        protected abstract void ClearChangesOverride(bool fromCancellation);
        /// <summary>
        /// Evaluated last, and only when no base field is pending, because || short-circuits.
        /// </summary>
        protected abstract bool HasAccumulatedChangesOverride();


        public DataObjectDomain GetDomain()
        {
            return original.GetDomain();
        }

        public ExternalObjectType GetExternalObjectType()
        {
            return original.GetExternalObjectType();
        }

        public int ObjectId => original.ObjectId;

        public Guid ObjectTypeId => original.ObjectTypeId;

        /// <summary>
        /// Always throws NotSupportedException on this proxy.
        /// </summary>
        public long GetWrappedObjectHashCode()
        {
            throw new NotSupportedException("is not supposed to be used for this class");
        }


        /// <summary>
        /// While accumulating, this does nothing, so gathering edits never opens update scopes on
        /// the wrapped object.
        /// </summary>
        public void BeginGroupUpdate()
        {
            if (isApplyingAccumulatedChanges)
            {
                original.BeginGroupUpdate();
            }
        }

        public void EndGroupUpdate()
        {
            if (isApplyingAccumulatedChanges)
            {
                original.EndGroupUpdate();
            }
        }

        public void BeginUpdate()
        {
            if (isApplyingAccumulatedChanges)
            {
                original.BeginUpdate();
            }
        }

        public void EndUpdate()
        {
            if (isApplyingAccumulatedChanges)
            {
                original.EndUpdate();
            }
        }

        /// <summary>
        /// Forwarded directly and not gated by the applying flag.
        /// </summary>
        public void ApplyCumulativeChanges()
        {
            original.ApplyCumulativeChanges();
        }

        public void BeforeApplyCumulativeChanges()
        {
            original.BeforeApplyCumulativeChanges();
        }

        /// <summary>
        /// Always throws, so accumulable commands cannot be run through the proxy.
        /// </summary>
        public void ExecuteAccumulableCommand(IAccumulableCommandDescriptor commandDescriptor)
        {
            throw new NotSupportedException("is not supposed to be used for this class");
        }


        /// <summary>
        /// Forwarded directly, so domain setters and methods change the wrapped object at once and
        /// are never accumulated.
        /// </summary>
        public void CallDomainSetter(Action<object> setter, object newValue)
        {
            original.CallDomainSetter(setter, newValue);
        }

        public void InvokeDomainMethod(Action method)
        {
            original.InvokeDomainMethod(method);
        }

        public void InvokeDomainMethod_WithoutModify(Action method)
        {
            original.InvokeDomainMethod_WithoutModify(method);
        }


        public bool IsDeprecated => original.IsDeprecated;

        public bool IsMultiSelectAvailable => original.IsMultiSelectAvailable;

        /// <summary>
        /// The setter writes through immediately and is not part of the pending state.
        /// </summary>
        public PropertiesPanelDisplayMode DisplayMode
        {
            get => original.DisplayMode;
            set => original.DisplayMode = value;
        }

        public bool IsPrimitiveDefaults => original.IsPrimitiveDefaults;

        public bool IsEmbeddedProperties => original.IsEmbeddedProperties;

        /// <summary>
        /// Like DisplayMode, the setter writes straight to the wrapped object.
        /// </summary>
        public long DocumentHash
        {
            get => original.DocumentHash;
            set => original.DocumentHash = value;
        }

        public bool IsEditable => original.IsEditable;

        public bool IsAvailable => original.IsAvailable;

        public void SetSpecialStringForSelectedObject(string value, object attribute, object[] documents)
        {
            original.SetSpecialStringForSelectedObject(value, attribute, documents);
        }

        public object GetObjectDocument()
        {
            return original.GetObjectDocument();
        }

        /// <summary>
        /// Returns the wrapped object's GetTrueSourceObject result, not its GetSourceObject.
        /// </summary>
        public object GetSourceObject()
        {
            return original.GetTrueSourceObject();
        }

        public IDataObject GetAccumulateChangesProxy(bool isPlacing)
        {
            // Always throws, so a proxy cannot hand out another proxy.
            throw new NotSupportedException("is not supposed to be used for this class");
        }

        public bool ShouldChangeDisplayModeWhenPlacing()
        {
            return original.ShouldChangeDisplayModeWhenPlacing();
        }

        /// <summary>
        /// Handlers are attached to and removed from the wrapped object's event.
        /// </summary>
        public event EventHandler<MeasurementChangedEventArgs> MeasurementSystemChanged
        {
            add => original.MeasurementSystemChanged += value;
            remove => original.MeasurementSystemChanged -= value;
        }

        public MeasurementSystem MeasurementSystem => original.MeasurementSystem;

        public void ActualizeMeasurementSystem(MeasurementSystem? measurementSystem = null)
        {
            original.ActualizeMeasurementSystem(measurementSystem);
        }


        /// <summary>
        /// Pending base values; null, or false for the two flags, means no pending change.
        /// </summary>
        protected IPCB_PadViaTemplate tempTemplate;
        protected bool tempUnlinkFromTemplate;
        protected IPCB_DrillLayerPair tempDrillLayerPair;
        protected bool hasNetUpdate;
        protected IPCB_Net tempNet;
        protected int? tempHoleSize;
        protected int? tempHolePositiveTolerance;
        protected int? tempHoleNegativeTolerance;
        protected TPadMode? tempMode;
        /// <summary>
        /// Per-layer pending values. A layer has an entry only while its value differs from the
        /// wrapped object's value.
        /// </summary>
        protected readonly Dictionary<TV7_Layer, bool> tempIsCustomThermalReliefs = new Dictionary<TV7_Layer, bool>();
        protected readonly Dictionary<TV7_Layer, TPadViaThermalReliefData> tempEditedThermalReliefs = new Dictionary<TV7_Layer, TPadViaThermalReliefData>();
        protected readonly Dictionary<TV7_Layer, int> tempStackSizeOnLayers = new Dictionary<TV7_Layer, int>();


        public PadViaTemplateFilter GetTemplateFilter()
        {
            return original.GetTemplateFilter();
        }

        /// <summary>
        /// Compares full template IDs. Choosing a template with the same ID as the current one
        /// clears the pending template, and if the wrapped object has no template, any template
        /// whose ID is not null is kept. The template must not be null, because GetFullTemplateID
        /// is called on it.
        /// </summary>
        public void SetTemplate(IPCB_PadViaTemplate template)
        {
            tempTemplate = template.GetFullTemplateID() != original.GetTemplate()?.GetFullTemplateID() ? template : null;
        }

        public IPCB_PadViaTemplate GetTemplate()
        {
            if (tempTemplate != null)
            {
                return tempTemplate;
            }
            return original.GetTemplate();
        }

        public string GetPadLibraryName()
        {
            return original.GetPadLibraryName();
        }

        /// <summary>
        /// Reports false as soon as an unlink is pending, even though the wrapped object is still
        /// linked.
        /// </summary>
        public bool IsLinkedToLibrary => !tempUnlinkFromTemplate && original.IsLinkedToLibrary;

        /// <summary>
        /// Only ClearChanges resets the flag again; a later SetTemplate does not undo a pending
        /// unlink.
        /// </summary>
        public void UnlinkFromTemplate()
        {
            tempUnlinkFromTemplate = true;
        }

        public IEnumerable<IPCB_PadViaTemplate> EnumeratePadViaTemplates(PadViaTemplateFilter getTemplateFilter)
        {
            return original.EnumeratePadViaTemplates(getTemplateFilter);
        }

        public IPCB_Primitive WrappedPcbObject => original.WrappedPcbObject;

        public IPCB_Board2 CurrentBoard => original.CurrentBoard;

        public TV7_Layer Layer => original.Layer;

        public void SetPcbDrillLayerPair(IPCB_DrillLayerPair pcbLayerPair)
        {
            // Compares drill pairs by state name and not by instance. When the wrapped object has
            // no pair, a named pair is always kept. The argument must not be null.
            tempDrillLayerPair = original.GetPcbDrillLayerPair()?.GetState_Name() != pcbLayerPair.GetState_Name() ? pcbLayerPair : null;
        }

        public IPCB_DrillLayerPair GetPcbDrillLayerPair()
        {
            if (tempDrillLayerPair != null)
            {
                return tempDrillLayerPair;
            }
            return original.GetPcbDrillLayerPair();
        }

        public string LayerStackId => original.LayerStackId;

        public IPCB_Net Net
        {
            get
            {
                // Uses the flag rather than tempNet, so a pending null net reads as null.
                if (hasNetUpdate)
                {
                    return tempNet;
                }
                return original.Net;
            }
            set
            {
                // Compares nets by state name. A different instance with the same name as the
                // wrapped net is not recorded, while null against a named net records a change
                // whose target is null.
                hasNetUpdate = original.Net?.GetState_Name() != value?.GetState_Name();
                tempNet = hasNetUpdate ? value : null;
            }
        }

        /// <summary>
        /// Reads only the wrapped object, so it does not show a pending net.
        /// </summary>
        public string NetName => original.NetName;

        public IEnumerable<IPCB_Net> EnumerateNets()
        {
            return original.EnumerateNets();
        }

        public int HoleSize
        {
            get
            {
                if (tempHoleSize != null)
                {
                    return tempHoleSize.Value;
                }
                return original.HoleSize;
            }
            // For example, if the wrapped HoleSize is 100, setting 120 stores 120; setting 100
            // afterwards stores null, and no hole-size change is pending any more.
            set => tempHoleSize = original.HoleSize != value ? value : (int?)null;
        }

        public int HolePositiveTolerance
        {
            get
            {
                if (tempHolePositiveTolerance != null)
                {
                    return tempHolePositiveTolerance.Value;
                }
                return original.HolePositiveTolerance;
            }
            set => tempHolePositiveTolerance = original.HolePositiveTolerance != value ? value : (int?)null;
        }

        public int HoleNegativeTolerance
        {
            get
            {
                if (tempHoleNegativeTolerance != null)
                {
                    return tempHoleNegativeTolerance.Value;
                }
                return original.HoleNegativeTolerance;
            }
            set => tempHoleNegativeTolerance = original.HoleNegativeTolerance != value ? value : (int?)null;
        }

        public TPadMode Mode
        {
            get => tempMode ?? original.Mode;
            // Setting the wrapped object's current mode clears any pending mode instead of storing
            // it.
            set => tempMode = value != original.Mode ? value : (TPadMode?)null;
        }

        public bool IsMultiLayer => original.IsMultiLayer;

        public TPadViaThermalReliefData GetThermalReliefData(TV7_Layer layer)
        {
            // Starts from the pending data for the layer, or from the wrapped object's data when
            // none is pending.
            var thermalReliefData = tempEditedThermalReliefs.TryGetValue(layer, out var data) ? data : original.GetThermalReliefData(layer);
            // A pending custom flag overrides DefinedType, so the flag wins over the DefinedType
            // inside the pending data. For example, true yields cvCustomThermalRelief.
            if (tempIsCustomThermalReliefs.TryGetValue(layer, out var newValue))
            {
                thermalReliefData.DefinedType = newValue ? TThermalReliefDefinedType.cvCustomThermalRelief : TThermalReliefDefinedType.cvDefaultThermalRelief;
            }
            return thermalReliefData;
        }

        public void SetThermalReliefData(TV7_Layer layer, TPadViaThermalReliefData thermalReliefData)
        {
            // Compared with the wrapped object's data for this layer using Equals. Equal data
            // removes the layer's pending entry, so the layer does not count as changed.
            if (!thermalReliefData.Equals(original.GetThermalReliefData(layer)))
            {
                tempEditedThermalReliefs[layer] = thermalReliefData;
            }
            else
            {
                tempEditedThermalReliefs.Remove(layer);
            }
        }

        public bool GetIsCustomThermalRelief(TV7_Layer layer)
        {
            // Returns the pending flag for the layer if there is one, otherwise the wrapped value.
            return tempIsCustomThermalReliefs.TryGetValue(layer, out bool result) ? result : original.GetIsCustomThermalRelief(layer);
        }

        public void SetIsCustomThermalRelief(TV7_Layer layer, bool value)
        {
            // A flag equal to the wrapped value removes the pending entry, so only real
            // differences are sent.
            if (!value.Equals(original.GetIsCustomThermalRelief(layer)))
            {
                tempIsCustomThermalReliefs[layer] = value;
            }
            else
            {
                tempIsCustomThermalReliefs.Remove(layer);
            }
        }

        public bool EditThremalReliefData(TV7_Layer layer, ref TPadViaThermalReliefData thermalReliefData)
        {
            // Forwarded directly; its result is not recorded as a pending change.
            return original.EditThremalReliefData(layer, ref thermalReliefData);
        }

        public bool IsEditingThremalReliefData => original.IsEditingThremalReliefData;

        public void IterateSignalLayersIncludeHidden(Action<IPCB_LayerObject> action)
        {
            original.IterateSignalLayersIncludeHidden(action);
        }

        public int GetStackSizeOnLayer(TV7_Layer layer)
        {
            // The pending per-layer size, or the wrapped object's size for layers without an
            // entry.
            return tempStackSizeOnLayers.TryGetValue(layer, out int result) ? result : original.GetStackSizeOnLayer(layer);
        }

        public void SetStackSizeOnLayer(TV7_Layer layer, int radius)
        {
            // Stored only when it differs from the wrapped object's size on that layer; otherwise
            // the layer's entry is removed.
            if (!radius.Equals(original.GetStackSizeOnLayer(layer)))
            {
                tempStackSizeOnLayers[layer] = radius;
            }
            else
            {
                tempStackSizeOnLayers.Remove(layer);
            }
        }

        // IPrimitiveSolderMaskDataObject

        protected TMaskExpansionMode? tempSolderMaskExpansionMode;
        protected int? tempSolderMaskExpansionTop;
        protected int? tempSolderMaskExpansionBottom;
        protected bool? tempIsTentingTop;
        protected bool? tempIsTentingBottom;
        protected bool? tempUseSameExpansions;
        protected bool? tempSolderMaskExpansionFromHoleEdge;

        public TMaskExpansionMode SolderMaskExpansionMode
        {
            get => tempSolderMaskExpansionMode ?? original.SolderMaskExpansionMode; 
            // The same pattern as the other properties: a value equal to the wrapped one clears
            // the pending value, and the getter falls back through ??.
            set => tempSolderMaskExpansionMode = original.SolderMaskExpansionMode != value ? value : (TMaskExpansionMode?)null;
        }

        public int SolderMaskExpansionTop
        {
            get => tempSolderMaskExpansionTop ?? original.SolderMaskExpansionTop;
            set => tempSolderMaskExpansionTop = original.SolderMaskExpansionTop != value ? value : (int?)null;
        }

        public int SolderMaskExpansionBottom
        {
            get => tempSolderMaskExpansionBottom ?? original.SolderMaskExpansionBottom;
            set => tempSolderMaskExpansionBottom = original.SolderMaskExpansionBottom != value ? value : (int?)null;
        }

        public bool IsTentingTop
        {
            get => tempIsTentingTop ?? original.IsTentingTop;
            // Top and bottom tenting are kept apart, so changing one leaves the other's pending
            // state untouched.
            set => tempIsTentingTop = original.IsTentingTop != value ? value : (bool?)null;
        }

        public bool IsTentingBottom
        {
            get => tempIsTentingBottom ?? original.IsTentingBottom;
            set => tempIsTentingBottom = original.IsTentingBottom != value ? value : (bool?)null;
        }

        public bool UseSameExpansions
        {
            get => tempUseSameExpansions ?? original.UseSameExpansions;
            // Stored separately from the top and bottom expansions, and nothing here links it to
            // them.
            set => tempUseSameExpansions = original.UseSameExpansions != value ? value : (bool?)null;
        }

        public bool SolderMaskExpansionFromHoleEdge
        {
            get => tempSolderMaskExpansionFromHoleEdge ?? original.SolderMaskExpansionFromHoleEdge;
            set => tempSolderMaskExpansionFromHoleEdge = original.SolderMaskExpansionFromHoleEdge != value ? value : (bool?)null;
        }

        // IBaseStack

        protected bool? tempSolderMaskExpansionEnabled;
        protected int? tempSolderMaskExpansion;

        public bool SolderMaskExpansionEnabled
        {
            get => tempSolderMaskExpansionEnabled ?? original.SolderMaskExpansionEnabled;
            // A value equal to the wrapped one stores null, so the property does not count as a
            // pending change.
            set => tempSolderMaskExpansionEnabled = original.SolderMaskExpansionEnabled != value ? value : (bool?)null;
        }

        public int SolderMaskExpansion
        {
            get => tempSolderMaskExpansion ?? original.SolderMaskExpansion;
            // For example, with a wrapped expansion of 4, setting 6 records 6 and setting 4 again
            // clears the record.
            set => tempSolderMaskExpansion = original.SolderMaskExpansion != value ? value : (int?)null;
        }
    }
}
