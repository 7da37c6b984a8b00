/*
 * Exposes a via's properties and its pad/via template link to a properties panel, reading every
 * value directly from the COM via held in TemplateVia. Setters route the change through
 * InvokeDomainMethod or CallDomainSetter and then raise OnPropertyChanged with the property's
 * name. Outside the Server display modes, InvokeDomainMethod brackets each change with BeginModify
 * and EndModify on the parent primitive and redraws it. Per-layer diameter collections are built
 * on first request for each pad mode and then cached. Thermal relief calls are forwarded to a
 * helper object built in the constructors, and Dispose releases the via.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Edp.Classes.DataHelpers;
using Melnotro.Edp.Classes.Utils;
using Basic;
using PCB;
using RT_PCB;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
	public abstract partial class PcbViaTemplateBasedDataObject :
		PcbPrimitiveDataObject,
		IViaBasedDataObject,
		IDrillPairDataObject,
		IDataObject,
		IPcbPrimitiveDataObject,
		IHoleDataObject,
		IMeasurementSystemProvider,
		IViaStackDataObject,
		IBaseStackDataObject,
		IPcbThermalReliefDataObject,
		ITemplateBasedDataObject,
		ITemplateDataObject,
		IStackSolderMaskDataObject,
		IPrimitiveSolderMaskDataObject
	{
		/// <summary>
		/// Built by OnCreating when the object is constructed; the thermal relief wrapper members
		/// forward their calls to it.
		/// </summary>
		private ThermalRelieafDataObject thermalRelief;

		/// <summary>
		/// The via whose state every getter and setter reads and writes; Dispose releases it and
		/// sets it to null.
		/// </summary>
		public IPCB_Via TemplateVia { get; set; }

		/// <summary>
		/// Re-exposes the base class's parent as IPCB_Primitive; when it is null,
		/// InvokeDomainMethod runs nothing and SetStackSizeOnLayer returns early.
		/// </summary>
		protected IPCB_Primitive ParentObject => base.ParentObject;

	   protected override void Dispose(bool disposing)
		{
			// The via is released and cleared before base.Dispose runs, so the base teardown never
			// sees a reference that has already been released.
			ComObjectReleaser.ReleaseComObject(TemplateVia);
			TemplateVia = null;

			base.Dispose(disposing);
		}

		#region PadViaTemplate

		public PcbPadViaTemplateInterfaceWrapper PadViaTemplate
		{
			get => GetPadViaTemplate();
			set => SetPadViaTemplate(value);
		}

		/// <summary>
		/// This function detaches the via from its template library
		/// Calls IPCB_Board.UnlinkFromTemplate
		/// </summary>
		public void UnlinkFromTemplate()
		{
			// The link check and the unlink run inside one modify bracket on the parent.
			InvokeDomainMethod(() =>
			{
				var libraryObject =
					DataObjectHelper.PcbHelperService.GetPadViaTemplateForPrimitive(TemplateVia, Board);
				// A via that is not linked returns early, so UnlinkFromTemplate is only called on
				// a linked via.
				if (!GetIsLinkedToLibrary(libraryObject))
					return;
				Board.UnlinkFromTemplate(TemplateVia);
			});
		}

		protected PcbPadViaTemplateInterfaceWrapper GetPadViaTemplate() 
		{
			// Looks the template up on the parent's board; null means no template was found, and
			// the property then reports null instead of an empty wrapper.
			var template = DataObjectHelper.PcbHelperService.GetPadViaTemplateForPrimitive(TemplateVia, ParentObject.GetState_Board());
			if (template != null)
				return new PcbPadViaTemplateInterfaceWrapper(template);
			return null;
		}

		private void SetPadViaTemplate(PcbPadViaTemplateInterfaceWrapper newValue) 
		{
			// The wrapped object is cast with as, so a wrapped object that is not an
			// IPCB_PadViaTemplate reaches SetTemplate as null.
			var template = newValue.WrappedObject as IPCB_PadViaTemplate;

			SetTemplate(template);
		}

		private string GetLibraryName(IPCB_PadViaTemplate template)
		{
			// Without a pad/via library manager there is no library to name, so null is returned.
			var libMngr = PcbIntf.GetState_PadViaLibraryManager();
			if (libMngr == null)
				return null;

			// The releaser frees the library manager when the method exits, which is after
			// GetLibraryName has used it.
			using var lm = new ComObjectReleaser(libMngr);

			return libMngr.GetLibraryName(Board, template);
		}

		public string GetPadLibraryName()
		{
			// Returns null when the via has no template; otherwise it asks the library manager for
			// the template's library name.
			var template = DataObjectHelper.PcbHelperService.GetPadViaTemplateForPrimitive(TemplateVia, ParentObject.GetState_Board());
			if (template == null)
				return null;

			return GetLibraryName(template);
		}

		/// <summary>
		/// This function checks is via linked to PadVia Library
		/// </summary>
		public bool IsLinkedToLibrary
		{
			get
			{
				var libraryObject =
					DataObjectHelper.PcbHelperService.GetPadViaTemplateForPrimitive(TemplateVia, ParentObject.GetState_Board());

				return GetIsLinkedToLibrary(libraryObject);
			}
		}

		/// <summary>
		/// This function checks is via linked to PadVia Library
		/// </summary>
		public bool GetIsLinkedToLibrary(IPCB_PadViaTemplate template)
		{
			// Returns false when no library manager is available; otherwise the answer comes from
			// the manager's GetLinkedToLibrary for TemplateVia.
			var libMngr = PcbIntf.GetState_PadViaLibraryManager();
			if (libMngr == null)
				return false;

			using var lm = new ComObjectReleaser(libMngr);

			return libMngr.GetLinkedToLibrary(TemplateVia);
		}

		/// <summary>
		/// This function checks is via linked to PadVia Library
		/// </summary>
		public bool GetIsLinkedToLibrary(PcbPadViaTemplateInterfaceWrapper templateWrapper)
		{
			// A null wrapper counts as not linked and never reaches the library manager.
			if (templateWrapper == null)
				return false;

			return GetIsLinkedToLibrary(templateWrapper.WrappedObject as IPCB_PadViaTemplate);
		}

		public string GetLibraryName(PcbPadViaTemplateInterfaceWrapper templateWrapper)
		{
			// A null wrapper gives null, the same result as a via that has no template.
			if (templateWrapper == null)
				return null;

			return GetLibraryName(templateWrapper.WrappedObject as IPCB_PadViaTemplate);
		}
			
		#endregion

		public bool UseSameExpansions 
		{
			get => GetUseSameExpansions();
			set => SetUseSameExpansions(value);
		}

		private void SetCache(TV7_PadCache newValue)
		{
			// The new cache is written and the stack object's cache invalidated inside one modify
			// bracket, so the cached stack data gets rebuilt from the values just written.
			InvokeDomainMethod(() =>
			{
				TemplateVia.SetState_Cache(newValue);
				(TemplateVia as IPCB_StackObject).InvalidateCache();
			});
		}

		public int SolderMaskExpansionBottom
		{
			get => GetSolderMaskExpansionBottom();
			set => SetSolderMaskExpansionBottom(value);
		}

		#region Layer diameters

		/// <summary>
		/// Holds one layer collection per pad mode, each built the first time GetLayerDiameters is
		/// asked for that mode.
		/// </summary>
		private readonly Dictionary<TPadMode, INotifyEnumerator<PcbLayerRadiusWrapper>> dictionaryDiameters = new Dictionary<TPadMode, INotifyEnumerator<PcbLayerRadiusWrapper>>();

		public INotifyEnumerator<PcbLayerRadiusWrapper> GetLayerDiameters(TPadMode mode)
		{
			// A cache hit returns the collection already built, so later requests for the same
			// mode get the same instance.
			if (!dictionaryDiameters.TryGetValue(mode, out INotifyEnumerator<PcbLayerRadiusWrapper> wrapperCollection))
			{
				wrapperCollection = GetLayerDiametersInternal(mode);
				dictionaryDiameters.Add(mode, wrapperCollection);
			}

			return wrapperCollection;
		}

		private void RefreshLayersInfo()
		{
			// Passed to every collection as its refresh callback, so a refresh from any one
			// collection notifies all cached collections with false.
			foreach (var value in dictionaryDiameters.Values)
				value.NotifyPropertiesChanged(false);
		}

		private INotifyEnumerator<PcbLayerRadiusWrapper> GetLayerDiametersInternal(TPadMode mode)
		{
			var result = new PcbLayerWrapperCollection<PcbLayerRadiusWrapper>(RefreshLayersInfo);

			V7_Layer layer;
			// Simple gives one entry (top), TopMiddleBottom gives three (top, mid layer 1,
			// bottom), FullStack gives one per signal layer including hidden ones, and any other
			// mode gives an empty collection.
			switch (mode) 
			{
				case TPadMode.ePadMode_Simple:
					layer = new V7_Layer(TV6_Layer.eTopLayer);
					result.Add(WrapLayerDiameter(layer));
					break;
				case TPadMode.ePadMode_TopMiddleBottom:
					layer = new V7_Layer(TV6_Layer.eTopLayer); 
					result.Add(WrapLayerDiameter(layer));
					layer = new V7_Layer(TV6_Layer.eMidLayer1);
					result.Add(WrapLayerDiameter(layer));
					layer = new V7_Layer(TV6_Layer.eBottomLayer);
					result.Add(WrapLayerDiameter(layer));
					break;
				case TPadMode.ePadMode_FullStack:
					// The callback runs once for each layer the helper iterates, so the collection
					// follows the board's signal layer order.
					DataObjectHelper.PcbHelperService.IterateSignalLayersIncludeHidden(Board,
						(layer) =>
						{
							result.Add(WrapLayerDiameter(layer));
						});
					break;
			}

			return result;
		}

		private PcbLayerRadiusWrapper WrapLayerDiameter(IPCB_LayerObject layerObj)
		{
			// Layer objects from the board supply their own name, and the V7 layer ID is converted
			// to the layer data that the wrapper keeps.
			return PcbLayerRadiusWrapper.WrapLayerDiameter(layerObj.GetState_LayerName(), new V7_Layer(layerObj.V7_LayerID()).Data, this);
		}

		private PcbLayerRadiusWrapper WrapLayerDiameter(V7_Layer layer)
		{
			// Fixed layers built from the V6 enum are named by V7_Layer.ToString.
			return PcbLayerRadiusWrapper.WrapLayerDiameter(layer.ToString(), layer.Data, this);
		}

		public void IterateSignalLayersIncludeHidden(System.Action<IPCB_LayerObject> action)
			=> DataObjectHelper.PcbHelperService.IterateSignalLayersIncludeHidden(Board, action);

		public int GetStackSizeOnLayer(TV7_Layer layer)
		{
			return TemplateVia.GetState_StackSizeOnLayer(layer);
		}

		public void SetStackSizeOnLayer(TV7_Layer layer, int radius)
		{
			// Without a parent primitive the size is not written at all.
			if (ParentObject is null)
				return;

			InvokeDomainMethod(() => TemplateVia.SetState_StackSizeOnLayer(layer, radius));
		}

		private void RadiusOnLayerChanged(PcbLayerRadiusWrapper wrapper)
		{
			// The wrapper's object is taken to be the TV7_Layer, and its radius is cast to int
			// before being stored as the stack size on that layer.
			SetStackSizeOnLayer((TV7_Layer)wrapper.WrappedObject, (int)wrapper.Radius);
		}

		private void IsCustomThermalReliefOnLayerChanged(PcbLayerRadiusWrapper wrapper)
		{
			if (ParentObject != null) 
			{
				InvokeDomainMethod(() =>
				{
					// Only vias that implement IPCB_PolygonThermalRelief have per-layer thermal
					// relief; for any other via nothing is written.
					if (TemplateVia is IPCB_PolygonThermalRelief polyTR)
					{
						TV7_Layer layer = (TV7_Layer)wrapper.WrappedObject;
						if (wrapper.IsCustomThermalRelief)
						{
							// Turning custom on reads the layer's current data and changes only
							// DefinedType, so the other relief values stay as they were; turning
							// it off resets the data type to the default.
							var thermalReliefData = polyTR.GetProperty_ThermalReliefData(layer);
							thermalReliefData.DefinedType = TThermalReliefDefinedType.eThermalReliefDefinedType_Custom;
							polyTR.SetProperty_ThermalReliefData(layer, thermalReliefData);
						}
						else
							polyTR.SetProperty_ThermalReliefDataType(layer, TPadViaThermalReliefDataType.eViaThermalReliefData_Default);
					}
				});
			}
		}

		private void ThermalReliefDataOnLayerChanged(PcbLayerRadiusWrapper wrapper)
		{
			if (ParentObject != null)
			{
				InvokeDomainMethod(() =>
				{
					if (TemplateVia is IPCB_PolygonThermalRelief polyTR)
					{
						TV7_Layer layer = (TV7_Layer)wrapper.WrappedObject;
						// Writes the wrapper's whole thermal relief data to its layer in one call.
						polyTR.SetProperty_ThermalReliefData(layer, wrapper.PcbThermalRelief.ThermalReliefData);
					}
				});
			}
		}

		#endregion

		public void RunDrillPairsDialog() 
		{
			InvokeDomainMethod(() => 
			{
				DataObjectHelper.PcbHelperService.RunDrillPairsDialog(Board);
			});
		}

		public void RunLSMDialog(string parameters = null)
		{
			InvokeDomainMethod(() =>
			{
				DataObjectHelper.PcbHelperService.OpenLayerStackManagerDialog(parameters);
			});
		}

		public IEnumerable<PcbDrillPairInterfaceWrapper> GetDrillPairs() 
		{
			var list = new List<PcbDrillPairInterfaceWrapper>();
			// Wraps each drill pair the helper returns for the board, in the order it returns
			// them.
			foreach (var drillPair in DataObjectHelper.PcbHelperService.GetDrillPairs(Board))
			{
				list.Add(new PcbDrillPairInterfaceWrapper(drillPair));
			}
			
			return list;
		}
		
		public PcbDrillPairInterfaceWrapper DrillPair
		{
			get => GetDrillPair();
			set => SetDrillPair(value);
		}

		public IPCB_DrillLayerPair GetPcbDrillLayerPair()
		{
			// Finds the board's layer pair that matches the via's low layer, high layer and drill
			// pair type; the result may be null when none matches.
			return Board.GetState_LayerPairByPairEx(TemplateVia.GetState_LowLayer(),
				TemplateVia.GetState_HighLayer(), TemplateVia.GetState_DrillLayerPairType());
		}
		
		public void SetPcbDrillLayerPair(IPCB_DrillLayerPair pcbLayerPair)
		{
			InvokeDomainMethod(() =>
			{
				// Reads the V7 layers straight from the pair, so no V6-to-V7 conversion is needed
				// here, unlike in SetDrillPair.
				TemplateVia.SetState_LowLayer(pcbLayerPair.GetState_LowLayerV7());
				TemplateVia.SetState_HighLayer(pcbLayerPair.GetState_HighLayerV7());
				TemplateVia.SetState_DrillLayerPairType(pcbLayerPair.GetState_DrillLayerPairType());
			});
		}

		/// <summary>
		/// Retrieves the id of the layer stack that holds the parent primitive
		/// </summary>
		public string LayerStackId 
			=> (Board as IPCB_BoardEx2)?.GetLayerStackForPrimitive(ParentObject)?.Id();

		private PcbDrillPairInterfaceWrapper GetDrillPair()
		{
			// Both a missing board and a via whose layers match no pair give the Empty wrapper
			// rather than null.
			if (Board is null)
				return PcbDrillPairInterfaceWrapper.Empty;

			var pair = Board.GetState_LayerPairByPairEx(TemplateVia.GetState_LowLayer(),
				TemplateVia.GetState_HighLayer(), TemplateVia.GetState_DrillLayerPairType());
			if (pair is null)
				return PcbDrillPairInterfaceWrapper.Empty;

			return new PcbDrillPairInterfaceWrapper(pair);
		}

		private void SetDrillPair(PcbDrillPairInterfaceWrapper newValue)
		{
			InvokeDomainMethod(() =>
			{
				// The pair's V6 layers are converted to V7 before they are stored on the via.
				TemplateVia.SetState_LowLayer(V7_Layer.V6ToV7((newValue.WrappedObject as IPCB_DrillLayerPair).GetState_LowLayer()));
				TemplateVia.SetState_HighLayer(V7_Layer.V6ToV7((newValue.WrappedObject as IPCB_DrillLayerPair).GetState_HighLayer()));
				TemplateVia.SetState_DrillLayerPairType((newValue.WrappedObject as IPCB_DrillLayerPair).GetState_DrillLayerPairType());
			});

			// The change is announced after the invoke whether or not the invoke ran anything.
			OnPropertyChanged("DrillPair");
		}

		#region Solder mask expansion mode

		protected override TMaskExpansionMode GetSolderMaskExpansionMode()
		{
			// FollowLayerStack is reported as FollowRules, so the panel shows both modes as
			// FollowRules; any other mode is returned unchanged.
			var maskMode = (TemplateVia as IPCB_Primitive2).GetState_SolderMaskExpansionMode();
			if (maskMode == TMaskExpansionMode.PCB_SolderMask_FollowLayerStack)
				return TMaskExpansionMode.PCB_SolderMask_FollowRules;
			return maskMode;
		}

		protected override void SetSolderMaskExpansionMode(TMaskExpansionMode newValue)
		{
			// The setter passes the chosen value through unchanged, so FollowRules is written as
			// FollowRules.
			CallDomainSetter((val) => (TemplateVia as IPCB_Primitive2).SetState_SolderMaskExpansionMode(val), newValue);
			OnPropertyChanged("SolderMaskExpansionMode");
		}

		#endregion

		private bool GetUseSameExpansions()
		{
			// The via stores the opposite flag, UseSeparateExpansions, so true here means that
			// flag is false.
			return !TemplateVia.GetState_Cache().UseSeparateExpansions;
		}

		private void SetUseSameExpansions(bool newValue)
		{
			// The whole cache is read, one field changed and the whole cache written back, so
			// fields this setter does not touch keep the values they had when read.
			var newCache = TemplateVia.GetState_Cache();
			newCache.UseSeparateExpansions = !newValue;
			SetCache(newCache);
			OnPropertyChanged("UseSameExpansions");
		}

		private int GetSolderMaskExpansionBottom() 
		{
			return TemplateVia.GetState_Cache().SolderMaskBottomExpansion;
		}

		private void SetSolderMaskExpansionBottom(int newValue) 
		{
			// For example, setting the bottom expansion leaves the top expansion and the
			// separate-expansions flag as they were when the cache was read.
			var newCache = TemplateVia.GetState_Cache();
			newCache.SolderMaskBottomExpansion = newValue;
			SetCache(newCache);
			OnPropertyChanged("SolderMaskExpansionBottom");
		}

		public int SolderMaskExpansionTop
		{
			get => GetSolderMaskExpansionTop();
			set => SetSolderMaskExpansionTop(value);
		}

		private int GetSolderMaskExpansionTop()
		{
			return TemplateVia.GetState_Cache().SolderMaskExpansion;
		}

		private void SetSolderMaskExpansionTop(int newValue) 
		{
			var newCache = TemplateVia.GetState_Cache();
			// The same read-modify-write as for the bottom side, but on the SolderMaskExpansion
			// field.
			newCache.SolderMaskExpansion = newValue;
			SetCache(newCache);
			OnPropertyChanged("SolderMaskExpansionTop");
		}

		#region Accumulable commands

		public override void ExecuteAccumulableCommand(IAccumulableCommandDescriptor commandDescriptor)
		{
			// The two checks are independent, and a descriptor that matches neither type is
			// ignored.
			if (commandDescriptor is ChangeRadiusOnLayerAccumulableCommandDescriptor commandRadius)
				RadiusOnLayerChanged(commandRadius.Wrapper);
			if (commandDescriptor is ChangeThermalReliefDataOnLayerAccumulableCommandDescriptor commandTR)
				ThermalReliefDataOnLayerChanged(commandTR.Wrapper);
		}
		#endregion

		public override void ApplyCumulativeChanges() 
		{
			// In the Server modes import post-processing is skipped, just as InvokeDomainMethod
			// skips the modify bracket in those modes.
			if (DisplayMode != PropertiesPanelDisplayMode.Server && DisplayMode != PropertiesPanelDisplayMode.ServerInline)
				(ParentObject as IPCB_Primitive2).Import_FromUser_PostProcess();
		}

		public override void BeforeApplyCumulativeChanges()
		{
			// Pre-processing runs before a batch of accumulated changes, and
			// ApplyCumulativeChanges runs the post-processing after it.
			if (DisplayMode != PropertiesPanelDisplayMode.Server && DisplayMode != PropertiesPanelDisplayMode.ServerInline)
				(ParentObject as IPCB_Primitive2).Import_FromUser_PreProcess();
		}

		public override void InvokeDomainMethod(System.Action method)
		{
			// With no parent primitive the method is never run, so every setter routed through
			// here is a no-op.
			if (ParentObject is null)
				return;

			// In the Server modes, or while modification is suspended, the method runs with no
			// BeginModify/EndModify and no redraw.
			if (DisplayMode == PropertiesPanelDisplayMode.Server || DisplayMode == PropertiesPanelDisplayMode.ServerInline || IsModifySuspended)
			{
				method();
				return;
			}

			// An extra RCW reference is taken on the parent, and the releaser below drops it when
			// the method exits.
			var localParentObj = ComObjectReleaser.AddRcwRef(ParentObject);

			using var lParentObj = new ComObjectReleaser(localParentObj);

			// The modify bracket wraps the change so that EndModify always follows BeginModify,
			// even if the method throws.
			localParentObj.BeginModify();
			try
			{
				method();

				// Primitive defaults are not redrawn, and a null board skips the redraw.
				if (!IsPrimitiveDefaults)
					Board?.ViewManager_GraphicallyInvalidatePrimitive(localParentObj);
			}
			finally
			{
				localParentObj.EndModify();
			}
		}

		#region Wrappers

		/// <summary>
		/// Reads go straight to the thermal relief helper with no modify bracket.
		/// </summary>
		public TPadViaThermalReliefData GetThermalReliefData(TV7_Layer layer) => thermalRelief.GetThermalReliefData(layer);

		public void SetThermalReliefData(TV7_Layer layer, TPadViaThermalReliefData thermalReliefData) => thermalRelief.SetThermalReliefData(layer, thermalReliefData);

		public bool GetIsCustomThermalRelief(TV7_Layer layer) => thermalRelief.GetIsCustomThermalRelief(layer);

		/// <summary>
		/// Only this forwarder wraps its helper call in InvokeDomainMethod; the other forwarders
		/// call the helper directly.
		/// </summary>
		public void SetIsCustomThermalRelief(TV7_Layer layer, bool value) => InvokeDomainMethod(() => thermalRelief.SetIsCustomThermalRelief(layer, value));

		public bool EditThremalReliefData(TV7_Layer layer, ref TPadViaThermalReliefData thermalReliefData) => thermalRelief.EditThremalReliefData(layer, ref thermalReliefData);

		public bool IsEditingThremalReliefData => thermalRelief.IsEditingThremalReliefData;

		#endregion

		public PadViaTemplateFilter GetTemplateFilter () 
		{
			// A direct cast, which throws if ViaTemplateFilter holds some other type.
			return (PadViaTemplateFilter)ViaTemplateFilter;
		}

		public void SetTemplate(IPCB_PadViaTemplate template)
		{
			InvokeDomainMethod(() =>
			{
				// The board links the via to the given template inside a modify bracket on the
				// parent.
				Board.LinkToTemplate(TemplateVia, template);
			});
		}

		public IPCB_PadViaTemplate GetTemplate()
		{
			// Asks the helper for the via's template on the parent's board and returns it
			// unwrapped, or null when there is none.
			return DataObjectHelper.PcbHelperService.GetPadViaTemplateForPrimitive(TemplateVia, ParentObject.GetState_Board());
		}

		/// <summary>
		/// Every object of this class reports itself as multi-layer.
		/// </summary>
		public override bool IsMultiLayer => true;

		public PcbViaTemplateBasedDataObject()
		{
			// With no parent, OnCreating gives the thermal relief helper a null board and a null
			// via.
			OnCreating();
		}

		public PcbViaTemplateBasedDataObject(IPCB_Primitive parentObject,
			IDataObjectHelper DataObjectHelper)
			: base(parentObject, DataObjectHelper)
		{
			// OnCreating runs after the base constructor has stored the parent, so it can read the
			// parent's board.
			OnCreating();
		}

		public TPadMode Mode
		{
			get => GetMode();
			set => SetMode(value);
		}

		public int HoleSize
		{
			get => GetHoleSize();
			set => SetHoleSize(value);
		}

		public int HolePositiveTolerance
		{
			get => GetHolePositiveTolerance();
			set => SetHolePositiveTolerance(value);
		}

		public int HoleNegativeTolerance
		{
			get => GetHoleNegativeTolerance();
			set => SetHoleNegativeTolerance(value);
		}

		public bool SolderMaskExpansionFromHoleEdge
		{
			get => GetSolderMaskExpansionFromHoleEdge();
			set => SetSolderMaskExpansionFromHoleEdge(value);
		}

		/// <summary>
		/// Gets/Sets whether the bottom solder mask should be completely removed (tented shut) for this via or not
		/// </summary>
		public bool IsTentingBottom
		{
			get => GetIsTentingBottom();
			set => SetIsTentingBottom(value);
		}
		/// <summary>
		/// Gets/Sets whether the top solder mask should be completely removed (tented shut) for this via or not
		/// </summary>
		public bool IsTentingTop
		{
			get => GetIsTentingTop();
			set => SetIsTentingTop(value);
		}

		private void OnCreating()
		{
			// Passes the parent's board and TemplateVia to the helper; with no parent, both are
			// passed as null.
			if (ParentObject is not null)
				thermalRelief = new ThermalRelieafDataObject(ParentObject.GetState_Board(), TemplateVia);
			else
				thermalRelief = new ThermalRelieafDataObject(null, null);
		}

		private TPadMode GetMode()
		{
			return TemplateVia.GetState_Mode();
		}

		private void SetMode(TPadMode newValue)
		{
			// Changing the mode alters which collection GetLayerDiameters builds, but the
			// collections already cached stay as they are.
			CallDomainSetter((val) => TemplateVia.SetState_Mode(val), newValue);
			OnPropertyChanged("Mode");
		}

		private int GetHoleSize()
		{
			return TemplateVia.GetState_HoleSize();
		}

		private void SetHoleSize(int newValue)
		{
			// The hole settings all follow one pattern: a write through CallDomainSetter, then a
			// change notice under the property's name.
			CallDomainSetter((val) => TemplateVia.SetState_HoleSize(val), newValue);
			OnPropertyChanged("HoleSize");
		}

		private int GetHolePositiveTolerance()
		{
			return TemplateVia.GetState_HolePositiveTolerance();
		}

		private void SetHolePositiveTolerance(int newValue)
		{
			CallDomainSetter((val) => TemplateVia.SetState_HolePositiveTolerance(val), newValue);
			OnPropertyChanged("HolePositiveTolerance");
		}

		private int GetHoleNegativeTolerance()
		{
			return TemplateVia.GetState_HoleNegativeTolerance();
		}

		private void SetHoleNegativeTolerance(int newValue)
		{
			CallDomainSetter((val) => TemplateVia.SetState_HoleNegativeTolerance(val), newValue);
			OnPropertyChanged("HoleNegativeTolerance");
		}

		private bool GetSolderMaskExpansionFromHoleEdge()
		{
			return TemplateVia.GetState_SolderMaskExpansionFromHoleEdge();
		}

		private void SetSolderMaskExpansionFromHoleEdge(bool newValue)
		{
			CallDomainSetter((val) => TemplateVia.SetState_SolderMaskExpansionFromHoleEdge(val), newValue);
			OnPropertyChanged("SolderMaskExpansionFromHoleEdge");
		}

		/// <summary>
		/// Gets/Sets whether the bottom solder mask should be completely removed (tented shut) for this via or not
		/// </summary>
		private bool GetIsTentingBottom()
		{
			// Tenting is read through the IPCB_Primitive interface rather than the via interface.
			return ((IPCB_Primitive)TemplateVia).GetState_IsTenting_Bottom();
		}

		/// <summary>
		/// Gets/Sets whether the bottom solder mask should be completely removed (tented shut) for this via or not
		/// </summary>
		private void SetIsTentingBottom(bool newValue)
		{
			// The bottom tenting flag is written through the same IPCB_Primitive cast used to read
			// it.
			CallDomainSetter((val) => ((IPCB_Primitive)TemplateVia).SetState_IsTenting_Bottom(val), newValue);
			OnPropertyChanged("IsTentingBottom");
		}

		/// <summary>
		/// Gets/Sets whether the top solder mask should be completely removed (tented shut) for this via or not
		/// </summary>
		private bool GetIsTentingTop()
		{
			return ((IPCB_Primitive)TemplateVia).GetState_IsTenting_Top();
		}

		/// <summary>
		/// Gets/Sets whether the top solder mask should be completely removed (tented shut) for this via or not
		/// </summary>
		private void SetIsTentingTop(bool newValue)
		{
			// The top tenting flag likewise goes through IPCB_Primitive, and the change notice
			// names IsTentingTop.
			CallDomainSetter((val) => ((IPCB_Primitive)TemplateVia).SetState_IsTenting_Top(val), newValue);
			OnPropertyChanged("IsTentingTop");
		}
	}
}
