using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using Basic;
using PCB;
using PCBInterfaces;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
	/// <summary>
	/// Initialize sets the shared PCB server interface and this object's board, so the board-based
	/// members below assume it has run.
	/// </summary>
	public abstract class BasePcbDataObject : BaseDataObject, IMeasurementSystemProvider, IPcbModifiable, IReuseBlockPartDataObject
	{
		#region Fields

		public const int LibraryBoardOrigin = 500000000;
		private static IPCB_ServerInterface pcbIntf;
		private IPCB_Board board;
		private MeasurementSystem? measurementSystem;
		private IPCB_ReuseBlock parentReuseBlock;
		private bool parentReuseBlockWasDetermined;

		#endregion

		#region Construction and Destruction

		public abstract IPCB_Board GetBoard();

		/// <summary>
		///     Class constructor.
		/// </summary>
		static BasePcbDataObject()
		{
			// The PCB server interface is static and shared by every instance, so it is released
			// once at process exit, not in Dispose.
			AppDomain.CurrentDomain.ProcessExit += BasePcbDataObjectStaticDestructor;
		}

		public BasePcbDataObject()
		{
		}

		public BasePcbDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
			: base(parentObject, dataObjectHelper)
		{
		}

		private static void BasePcbDataObjectStaticDestructor(object sender, EventArgs e)
		{
			ComObjectReleaser.ReleaseComObject(PcbIntf);
			PcbIntf = null;
		}

		#endregion

		#region Properties

		protected IPcbDataObjectHelper DataObjectHelper => base.DataObjectHelper as IPcbDataObjectHelper;

		internal static IPCB_ServerInterface PcbIntf
		{
			get { return pcbIntf; }
			private set { pcbIntf = value; }
		}

		protected IPCB_SystemOptions SystemOptions => PcbIntf?.GetState_SystemOptions();

		public IPCB_Board Board
		{
			get { return board; }
			private set { board = value; }
		}
		/// <summary>
		/// Fires when the measurement system is changed.
		/// </summary>
		public event EventHandler<MeasurementChangedEventArgs> MeasurementSystemChanged;

		public override DataObjectDomain GetDomain()
		{
			return DataObjectDomain.CommonTuning;
		}

		/// <summary>
		/// Read lazily from the board's display unit on first use and cached until
		/// ActualizeMeasurementSystem changes it.
		/// </summary>
		public MeasurementSystem MeasurementSystem
		{
			get
			{
				if (!measurementSystem.HasValue)
				{
					measurementSystem = GetMeasurementSystem();
				}
				return measurementSystem.Value;
			}
		}

		#endregion

		#region methods

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			ComObjectReleaser.ReleaseComObject(Board);
			Board = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Actualizes the cached measurement system by resetting it causing a recalculation.
		/// </summary>
		public void ActualizeMeasurementSystem(MeasurementSystem? measurementSystem = null)
		{
			// Null clears the cache so the getter re-reads the board's unit; a value pins it. The
			// event always gets the resulting system.
			this.measurementSystem = measurementSystem;
			OnMeasurementSystemChanged(new MeasurementChangedEventArgs(MeasurementSystem));
		}

		/// <summary>
		/// Called when <see cref="MeasurementSystemChanged" /> event has fired.
		/// </summary>
		/// <param name="args">The <see cref="MeasurementChangedEventArgs" /> instance containing the event data.</param>
		protected virtual void OnMeasurementSystemChanged(MeasurementChangedEventArgs args)
		{
			MeasurementSystemChanged?.Invoke(this, args);
		}

		private MeasurementSystem GetMeasurementSystem()
		{
			// With no board, or no unit reported, imperial is used.
			return Converter.BoardUnitsToMeasurementSystem(Board?.GetState_DisplayUnit() ?? RT_PCB.TUnit.eImperial);
		}

		public override void Initialize()
		{
			base.Initialize();

			// The server module is looked up only while none is held, so later instances reuse it;
			// the board is fetched again on every Initialize.
			if (PcbIntf == null)
			{
				RT_ClientServerInterface.IServerModule module = DXP.GlobalVars.Client.GetServerModuleByName("PCB");
				PcbIntf = module as IPCB_ServerInterface;
			}

			Board = GetBoard();
		}

		/// <summary>
		///     Returns a list of PCB layers for the active doc.
		/// </summary>
		/// <returns>List&lt;BoardLayer&gt;.</returns>
		/// <remarks>
		///     Note, that this method should be called for each setting. I tried to call it in the constructor, and then we got layers from a previous AddLost settings,
		///     because this object was creating before the design document is opened.
		/// </remarks>
		public IEnumerable<PcbLayerWrapper> GetLayerListInDisplayOrder(
			bool includeSignal = true,
			bool includeInternalPlanes = true,
			bool includeMechanical = true,
			bool includeMisc = true,
			bool includeKeepout = false,
			bool addCurrentLayerIfNotInSet = false,
			bool setOriginalName = false,
			bool includeCoverlay = false,
			bool singleLayerModeComponentLayers = false)
		{
			// Without a board there is nothing to list, so callers get an empty sequence rather
			// than null.
			if (Board == null)
				return Enumerable.Empty<PcbLayerWrapper>();

			var layers = new List<PcbLayerWrapper>();
			var list = new List<IPCB_LayerObject>();
			// Layers are added by kind in a fixed order (signal, internal planes, mechanical,
			// misc); the output keeps that order.
			if (includeSignal)
				list.AddRange(DataObjectHelper.PcbHelperService.GetSignalLayers(Board, singleLayerModeComponentLayers).ToList());
			if (includeInternalPlanes)
				list.AddRange(DataObjectHelper.PcbHelperService.GetInternalPlaneLayers(Board).ToList());
			if (includeMechanical)
			{
				IEnumerable<IPCB_LayerObject> mechanicalLayers = DataObjectHelper.PcbHelperService.GetMechanicalLayers(Board).Where(x => x != null);
				if (includeCoverlay)
				{
					list.AddRange(mechanicalLayers);
				}
				else
				{
					foreach (IPCB_LayerObject ly in mechanicalLayers)
					{
						V7_Layer layer = new V7_Layer(ly.V7_LayerID());
						if (!layer.IsCoverlayOutlineLayer())
						{
							list.Add(ly);
						}
					}
				}
			}
			if (includeMisc)
			{
				foreach (IPCB_LayerObject item in DataObjectHelper.PcbHelperService.GetMiscLayers(Board, includeKeepout))
				{
					if (item is IPCB_SolderMaskLayer maskLayer)
					{
						if (includeCoverlay)
						{
							list.Add(item);
						}
						else if (maskLayer.GetState_GetExpansion() <= 0 && maskLayer.GetState_DielectricType() != TDielectricType.eNoDielectric)
						{
							list.Add(item);
						}
					}
					else
					{
						list.Add(item);
					}
				}
			}
			else if (includeKeepout)
			{
				list.Add(DataObjectHelper.PcbHelperService.GetKeepoutLayer(Board));
			}

			// Layers the parent forbids are filtered out before the primitive's own layer is added
			// back.
			list = DataObjectHelper.PcbHelperService.ApplyValidLayerSet(list, ParentObject as IPCB_LayerRestriction).ToList();
			if (addCurrentLayerIfNotInSet)
			{
				// The current layer is added after filtering, so a primitive's own layer stays in
				// the list even when not in the valid set.
				TV7_Layer? layerID = (ParentObject as IPCB_Primitive)?.GetState_V7Layer();
				list = DataObjectHelper.PcbHelperService.AddLayerIfNotInSet(list, layerID, Board).ToList();
			}

			foreach (IPCB_LayerObject layer in list)
			{
				TV7_Layer layerId = layer.V7_LayerID();
				V7_Layer v7Layer = new V7_Layer(layerId);
				string text = layer.GetState_LayerName();
				// The original name takes precedence over the component-layer display name.
				if (setOriginalName)
				{
					text = (layer as IPCB_LayerObject_V7).GetState_LayerOriginalDispalayName();
				}
				else if ((Board as IPCB_BoardEx2).GetState_SeparateComponentLayers() && v7Layer.IsMechanicalLayer())
				{
					text = layer.GetState_LayerDisplayName(TLayerNameDisplayMode.eLayerNameDisplay_EnglishForComponentLayers);
				}

				layers.Add(new PcbLayerWrapper(layerId, text, ColorUtils.PcbColorToColor(Extensions.LayerColor(layerId)), Helpers.LayerHelper.IsRouteToolPathLayer(layerId, Board)));
			}

			return layers;
		}
		/// <summary>
		///     This method should be called in the first line of each Set method in order to start Resume/Suspend notification.
		///     It works the same as the BeginModify() method in the PcbObject.
		/// </summary>
		public virtual void BeginModify()
		{
		}

		/// <summary>
		///     This method should be called at the end the Set method in order to end and the Resume/Suspend notification.
		///     It works the same as the EndModify() method in the PcbObject.
		/// </summary>
		public virtual void EndModify()
		{
		}

		/// <summary>
		///     This method should be called to undo Resume/Suspend notification if there was an exception.
		///     It works the same as the CancelModify() method in the PcbObject.
		/// </summary>
		public virtual void CancelModify()
		{
		}

		public virtual void Invalidate() { }

		public override object GetSourceObject()
		{
			// Callers are handed this data object as the source; GetTrueSourceObject gives the
			// base class's source object.
			return this;
		}
		
		public object GetTrueSourceObject()
		{
			return base.GetSourceObject();
		}

		public string GetLayerDisplayName(IPCB_LayerObject layer)
		{
			string displayedName = layer.GetState_LayerName();
			if ((Board as IPCB_BoardEx2).GetState_SeparateComponentLayers() && new V7_Layer(layer.V7_LayerID()).IsMechanicalLayer())
			{
				displayedName = layer.GetState_LayerDisplayName(TLayerNameDisplayMode.eLayerNameDisplay_EnglishForComponentLayers);
		    }

			return displayedName;
		}

		/// <summary>
		/// A method to get the parent document of the board.
		/// </summary>
		/// <returns>IServerDocument.</returns>
		public RT_ClientServerInterface.IServerDocument GetServerDocument()
		{
			return (Board as IPCB_Board2)?.GetState_ServerWindow() as RT_ClientServerInterface.IServerDocument;
		}

		protected IEnumerable<IPCB_LayerObject> EnumerateSignalLayers()
		{
			return DataObjectHelper.PcbHelperService.GetSignalLayers(Board, false);
		}

		protected IEnumerable<IPCB_LayerObject> EnumerateInternalPlaneLayers()
		{
			return DataObjectHelper.PcbHelperService.GetInternalPlaneLayers(Board);
		}

		protected IEnumerable<IPCB_LayerObject> EnumerateMechanicalLayers(bool includeCoverlay)
		{
			IEnumerable<IPCB_LayerObject> mechanicalLayers = DataObjectHelper.PcbHelperService.GetMechanicalLayers(Board).Where(l => l != null);

			if (includeCoverlay)
				return mechanicalLayers;

			return mechanicalLayers.Where(l => !new V7_Layer(l.V7_LayerID()).IsCoverlayOutlineLayer());
		}

		protected IEnumerable<IPCB_LayerObject> EnumerateMiscLayers(bool includeKeepout, bool includeCoverlay)
		{
			IEnumerable<IPCB_LayerObject> miscLayers = DataObjectHelper.PcbHelperService.GetMiscLayers(Board, includeKeepout);

			if (includeCoverlay)
				return miscLayers;
			return miscLayers.Where(l => IncludeLayer(l) );                                                             
		}

		protected IPCB_LayerObject GetKeepoutLayer()
		{
			return DataObjectHelper.PcbHelperService.GetKeepoutLayer(Board);
		}

		protected IEnumerable<IPCB_LayerObject> ApplyValidLayerSet(IEnumerable<IPCB_LayerObject> layers)
		{
			// Without a layer restriction on the parent, every layer passes unchanged.
			if (!(ParentObject is IPCB_LayerRestriction layerRestriction))
			{
				return layers;
			}
			return layers.Where(l => !layerRestriction.GetState_ForbiddenLayers().Contains(l.V7_LayerID()));
		}

        /// <summary>
        /// In case of a shallow attribute apply it will ensure that the underlying sourceObject data is not recalculated
        /// after each shallow data object manipulation, as this is slow.
        /// </summary>
        public virtual void BeginSuspendModify() {}

        /// <summary>
        /// Resume the update of the underlying sourceObject data.
        /// </summary>
        public virtual void EndSuspendModify() {}


        public virtual void SetSettings(Dictionary<string, string> viewSettings) { }

        /// <summary>
        /// When the lookup finds no block the field stays null, so this getter calls
        /// GetParentReuseBlock again each time.
        /// </summary>
        IPCB_ReuseBlock IReuseBlockPartDataObject.ParentReuseBlock => parentReuseBlock ?? (parentReuseBlock = GetParentReuseBlock());

		protected IPCB_ReuseBlock GetParentReuseBlock()
		{
			// The flag makes repeat calls return null without another lookup, also when the first
			// lookup found no block.
			if (parentReuseBlockWasDetermined)
			{
				return null;
			}

			parentReuseBlockWasDetermined = true;

			if (!(ParentObject is IPCB_Primitive primitive))
			{
				return null;
			}

			var unionIndex = primitive.GetState_UnionIndex();
			// A union index of zero is treated as no union, so no lookup is made.
			if (unionIndex == 0 || !(Board is IPCB_Board2 board))
			{
				return null;
			}

			return board.UnionManager_GetSmartUnionByIndex(unionIndex) as IPCB_ReuseBlock;
		}
        #endregion

        /// <summary>
        /// Non-mask layers always pass; a solder mask passes only with expansion zero or less and a
        /// dielectric type.
        /// </summary>
        internal static bool IncludeLayer(IPCB_LayerObject pcbLayerObject)
        {
	        if (!(pcbLayerObject is IPCB_SolderMaskLayer maskLayer))
		        return true;

			return maskLayer.GetState_GetExpansion() <= 0 && !(maskLayer.GetState_DielectricType() == TDielectricType.eNoDielectric);
        }
    }
}
