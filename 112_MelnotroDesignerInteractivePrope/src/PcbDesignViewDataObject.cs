/*
 * Exposes a PCB viewport primitive as bindable properties: getters read the viewport through
 * GetState_ calls, and setters write through CallDomainSetter or InvokeDomainMethod and then raise
 * a change notification. The viewport may reference a child board. When it does, that board's
 * origin offsets the Area properties, and its copper layers fill the shared layers collection.
 * Visibility edits rewrite the viewport's visible-layer set. Source is computed lazily by
 * comparing the child and host board file names. Both constructors create the layers collection,
 * which Layers refills and SetVisibleLayers reads, so Layers should be read before visibility is
 * set.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using Melnotro.Dxp.Interfaces;
    using Melnotro.Edp.Classes;
    using Melnotro.Edp.Classes.Utils;
    using Basic;
    using Melnotro.Designer.InteractiveProperties.Common;
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
    using Melnotro.Designer.InteractiveProperties.DataModel;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
    using System;
    using System.Collections.Generic;
    using System.Linq;

	public class PcbDesignViewDataObject : PcbPrimitiveWithLocationDataObject, IPcbTextHeightDataObject, ITextDataObject, IDocumentPathDataObject, ILayersDataObject
    {
		/// <summary>
		/// Kept as one instance for the object's lifetime; GetLayers clears and refills it rather
		/// than replacing it.
		/// </summary>
		private ViewModelWrapperCollection<PcbLayerViewPortWrapper> layers;
		/// <summary>
		/// Null until first read or set; the getter then fills it from the board file names.
		/// </summary>
		private PcbDesignViewSource? source;

		public const string RotationPropertyName = "Rotation";

		public PcbDesignViewSource Source
		{
			get
			{
				// Computed once from the file names; later reads return the cached value until the
				// setter changes it.
				source ??= GetSourceBasedOnFileName();
				return source.Value;
			}
			set
			{
				if (source != value)
				{
					source = value;
					// Whichever source is chosen, DocumentPath is reset to the host board's file
					// name.
					DocumentPath = GetBoardFileName();
					OnPropertyChanged(nameof(Source));
				}
			}
		}

		public FontNameWrapper TitleFontName
		{
			get => GetTitleFontName();
			set => SetTitleFontName(value);
		}

		public string FontNameStr 
		{ 
			// Same state as TitleFontName but as a raw string, and its setter raises no change
			// notification.
			get => ParentObject.GetState_TitleFontName(); 
			set => CallDomainSetter(x => ParentObject.SetState_TitleFontName(x), value); 
		}

		public bool Mirrored
		{
			get => GetMirrored();
			set => SetMirrored(value);
		}

		public int AreaX
		{
			// Relative to the child board origin, e.g. viewport x1 = 1500 with XOrigin = 1000
			// gives AreaX = 500.
			get { return ViewportRect.x1 - XOrigin; }
			set
			{
				if(AreaX != value)
				{
					// Passes the current values of the other three Area properties so only this
					// one changes.
					ChangeViewPortSize(value, AreaY, AreaWidth, AreaHeight);
					OnPropertyChanged(nameof(AreaX));
				}
			}
		}

		public int AreaY
		{
			get { return ViewportRect.y1 - YOrigin; }
			set
			{
				if (AreaY != value)
				{
					ChangeViewPortSize(AreaX, value, AreaWidth, AreaHeight);
					OnPropertyChanged(nameof(AreaY));
				}
			}
		}

		public int AreaWidth
		{
			get { return ViewportRect.Width(); }
			set
			{
				if (AreaWidth != value)
				{
					ChangeViewPortSize(AreaX, AreaY, value, AreaHeight);
					OnPropertyChanged(nameof(AreaWidth));
				}
			}
		}

		public int AreaHeight
		{
			get { return ViewportRect.Height(); }
			set
			{
				if (AreaHeight != value)
				{
					ChangeViewPortSize(AreaX, AreaY, AreaWidth, value);
					OnPropertyChanged(nameof(AreaHeight));
				}
			}
		}

		public void DefineViewportRectGraphically()
		{
			// Does nothing when the parent is not a viewport.
			ParentObject?.DefineViewportRectGraphically();
		}

		#region Layers
		public ViewModelWrapperCollection<PcbLayerViewPortWrapper> Layers
		{
			get => GetLayers();
		}

		public void SetVisibleLayers(IEnumerable<PcbLayerViewPortWrapper> pcbLayers)
		{
			// A null list maps to null, which the other overload treats as "show no requested
			// layers".
			SetVisibleLayers(pcbLayers?.Select(l => l.V7Layer));
		}

		public void SetVisibleLayers(IEnumerable<TV7_Layer> visibleLayersToSet)
		{
			// Without a child board the call is ignored.
			if (HasChildBoard)
			{
				var visibleLayers = ParentObject.GetState_VisibleLayers();
				InvokeDomainMethod(() =>
				{
					// Clears every category first, so only layers included below stay visible.
					visibleLayers.ExcludeAllLayers();
					visibleLayers.ExcludeSignalLayers();
					visibleLayers.ExcludeInternalPlaneLayers();
					visibleLayers.ExcludeMechanicalLayers();

					// Uses the cached collection from the last Layers read; if Layers was never
					// read it is empty and nothing extra is excluded.
					foreach (var layer in layers)
					{
						visibleLayers.Exclude(layer.V7Layer);
					}

					if (visibleLayersToSet != null)
					{
						foreach (var layer in visibleLayersToSet)
						{
							visibleLayers.Include(layer);
						}
					}
				});
			}
		}

		private ViewModelWrapperCollection<PcbLayerViewPortWrapper> GetLayers()
		{
			var wrapperLayers = new List<PcbLayerViewPortWrapper>();
			// No child board: the shared collection is emptied and returned.
			if (!HasChildBoard)
			{
				layers.Clear();
				return layers;
			}

			if (HasChildBoard)
			{
				foreach (var layer in EnumerateLayers())
				{
					var wrapper = new PcbLayerViewPortWrapper(layer.Layer, layer.Name, Melnotro.Designer.InteractiveProperties.Common.ColorUtils.PcbColorToColor(layer.Layer.LayerColor())) { IsVisible = layer.Visible };
					wrapperLayers.Add(wrapper);
				}
			}

			layers.Clear();
			// Sorted by Category so layers of one kind sit together in the view.
			layers.AddRange(wrapperLayers.OrderBy(l => l.Category));

			return layers;
		}

		/// <summary>
		/// Lazy iterator over the child board's copper layers; the caller must ensure a child board
		/// exists, since ChildBoard is dereferenced directly. Visibility is taken from the
		/// viewport's visible-layer set read once at the start.
		/// </summary>
		public IEnumerable<(TV7_Layer Layer, string Name, bool Visible)> EnumerateLayers()
		{
			var visibleLayers = ParentObject.GetState_VisibleLayers();
			var layerObjectIterator = ChildBoard.LayerObjectIterator(TV6_LayerIteratorDefs.eLIDF_AllLayers).QueryInterface<RT_PCB.IPCB_LayerObjectIterator>();
			// Disposed when the loop ends or the enumerator is disposed early, covering every
			// layer object tracked below.
			using (var objReleaser = new ComObjectReleaser())
			{
				var layerPartition = new RT_PCB.TLayerPartition[1]
				{
					RT_PCB.TLayerPartition.ePartition_PCB_Copper
				};

				// Single-element array whose slot receives each next layer id by ref from the
				// iterator.
				var layerIdArray = new int[1]
				{
					0
				};

				while (layerObjectIterator.MelnotroSuccessNextLayer(layerPartition, ref layerIdArray[0]))
				{
					var pcbLayerId = layerIdArray[0];
					var v7Layer = ChildBoard.LayerObject(pcbLayerId);
					// Tracked before yielding, so the layer object is still in use while the
					// caller handles the tuple.
					objReleaser.Track(v7Layer);

					var layerName = v7Layer.Name;

					var isVisible = visibleLayers.Contains(v7Layer.V7_LayerID);
					yield return (v7Layer, layerName, isVisible);
				}
			}
		}
		#endregion

		protected override int GetLocationX() => ParentObject.GetState_XLocation();
		protected override int GetLocationY() => ParentObject.GetState_YLocation();
		protected override void SetLocationX(int newValue) => ParentObject.SetState_XLocation(newValue);
		protected override void SetLocationY(int newValue) => ParentObject.SetState_YLocation(newValue);

		public RightAngleRotation Rotation
		{
			get => GetRotation();
			set => SetRotation(value);
		}

		private RightAngleRotation GetRotation()
		{
			// Derived from the raw angle each time, so it reflects changes made through
			// RotationAngle.
			return RightAngleRotationHelper.ToRightAngleRotation(this.RotationAngle);
		}

		private void SetRotation(RightAngleRotation newValue)
		{
			var rotationAngle = RightAngleRotationHelper.ToDouble(newValue);
			CallDomainSetter(x => ParentObject.SetState_Rotation(x), rotationAngle);
			OnPropertyChanged(nameof(X));
		}

		private PcbDesignViewSource GetSourceBasedOnFileName()
		{
			// A child board from a different file (case-insensitive compare) means another
			// document was specified; equal names, including both null, mean this document.
			if (!string.Equals(GetChildBoardFileName(), GetBoardFileName(), StringComparison.OrdinalIgnoreCase))
			{
				return PcbDesignViewSource.SpecifyDocument;
			}

			return PcbDesignViewSource.ThisDocument;
		}

		private RT_PCB.IPCB_Board ChildBoard => ParentObject?.GetState_ChildBoard(); 

		public bool HasChildBoard => ChildBoard != null; 

		public string GetChildBoardFileName()
		{
			return ChildBoard?.GetState_FileName();
		}

		private string GetBoardFileName()
		{
			return ParentObject?.GetState_Board()?.GetState_FileName();
		}

		/// <summary>
		/// 0 when there is no child board, so the Area properties then equal the raw viewport
		/// coordinates.
		/// </summary>
		private int XOrigin => ChildBoard?.GetState_XOrigin() ?? 0;

		private int YOrigin => ChildBoard?.GetState_YOrigin() ?? 0;

		private void ChangeViewPortSize(int x, int y, int width, int height)
		{
			// E.g. x = 500, width = 300 gives x1 = 500 and x2 = 800 before the origin translation.
			var viewportRect = new TCoordRect
			{
				x1 = x,
				y1 = y,
				x2 = x + width,
				y2 = y + height
			};

			// Translated by the child board origin so the stored rect is in the viewport's own
			// coordinates.
			ViewportRect = viewportRect.Translate(XOrigin, YOrigin);
		}

		private FontNameWrapper GetTitleFontName()
		{
			return new FontNameWrapper(ParentObject.GetState_TitleFontName());
		}

		private void SetTitleFontName(FontNameWrapper newValue)
		{
			CallDomainSetter(x => ParentObject.SetState_TitleFontName((string)x), newValue.WrappedObject);
			OnPropertyChanged(nameof(TitleFontName));
		}

		private bool GetMirrored()
		{
			return ParentObject.GetState_Mirror();
		}

		private void SetMirrored(bool newValue)
		{
			// Runs the compare, flip and move as one domain call; the notification below is raised
			// even when nothing changed.
			InvokeDomainMethod(() =>
			{
				if (ParentObject.GetState_Mirror() != newValue)
				{
					ParentObject.SetState_Mirror(newValue);
					if (newValue)
					{
						// Shifts by the viewport width so it keeps covering the same area, e.g. X1
						// = 100 and X2 = 400 move it 300 right; clearing the mirror moves it back
						// left.
						ParentObject.MoveByXY(ParentObject.GetState_X2Location() - ParentObject.GetState_X1Location(), 0);
					}
					else
					{
						ParentObject.MoveByXY(ParentObject.GetState_X1Location() - ParentObject.GetState_X2Location(), 0);
					}
				}
			});
			OnPropertyChanged(nameof(Mirrored));
		}

		public PcbDesignViewDataObject()
		{
			OnCreating();
		}

		public PcbDesignViewDataObject(RT_PCB.IPCB_Viewport parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
		{
			OnCreating();
		}

		protected new RT_PCB.IPCB_Viewport ParentObject
		{
			get
			{
				// Null when the base object is not a viewport; members using ?. tolerate this, the
				// others dereference it directly.
				return base.ParentObject as RT_PCB.IPCB_Viewport;
			}
		}

		public override int ObjectId => 4097;

		public double RotationAngle
		{
			get => GetRotationAngle();
			set => SetRotationAngle(value);
		}

		public string DocumentPath
		{
			get => GetDocumentPath();
			set => SetDocumentPath(value);
		}

		public double Scale
		{
			get => GetScale();
			set => SetScale(value);
		}

		public string ViewportTitle
		{
			get => GetViewportTitle();
			set => SetViewportTitle(value);
		}

		public int TextHeight
		{
			get => GetTextHeight();
			set => SetTextHeight(value);
		}

		public uint TitleFontColor
		{
			get => GetTitleFontColor();
			set => SetTitleFontColor(value);
		}

		public TCoordRect ViewportRect
		{
			get => GetViewportRect();
			set => SetViewportRect(value);
		}

		private void OnCreating()
		{
			// Must run in every constructor because Layers and SetVisibleLayers use this field
			// without a null check.
			layers = new ViewModelWrapperCollection<PcbLayerViewPortWrapper>(new[] { this });
		}

		private double GetRotationAngle()
		{
			return ParentObject.GetState_Rotation();
		}

		private void SetRotationAngle(double newValue)
		{
			CallDomainSetter(x => ParentObject.SetState_Rotation((double)x), newValue);
			OnPropertyChanged(nameof(RotationAngle));
		}

		private string GetDocumentPath()
		{
			return ParentObject.GetState_DocumentPath();
		}

		private void SetDocumentPath(string newValue)
		{
			CallDomainSetter(x => ParentObject.SetState_DocumentPath((string)x), newValue);
			OnPropertyChanged(nameof(DocumentPath));
		}

		private double GetScale()
		{
			return ParentObject.GetState_Scale();
		}

		private void SetScale(double newValue)
		{
			CallDomainSetter(x => ParentObject.SetState_Scale((double)x), newValue);
			OnPropertyChanged(nameof(Scale));
		}

		private string GetViewportTitle()
		{
			return ParentObject.GetState_ViewportTitle();
		}

		private void SetViewportTitle(string newValue)
		{
			CallDomainSetter(x => ParentObject.SetState_ViewportTitle((string)x), newValue);
			OnPropertyChanged(nameof(ViewportTitle));
		}

		private int GetTextHeight()
		{
			// TextHeight is backed by the title font size.
			return ParentObject.GetState_TitleFontSize();
		}

		private void SetTextHeight(int newValue)
		{
			CallDomainSetter(x => ParentObject.SetState_TitleFontSize((int)x), newValue);
			OnPropertyChanged(nameof(TextHeight));
		}

		private uint GetTitleFontColor()
		{
			return ParentObject.GetState_TitleFontColor();
		}

		private void SetTitleFontColor(uint newValue)
		{
			CallDomainSetter(x => ParentObject.SetState_TitleFontColor((uint)x), newValue);
			OnPropertyChanged(nameof(TitleFontColor));
		}

		private TCoordRect GetViewportRect()
		{
			return ParentObject.GetState_ViewportRect();
		}

		private void SetViewportRect(TCoordRect newValue)
		{
			// Direct setter; the Area properties build their rect in ChangeViewPortSize and route
			// it through here.
			CallDomainSetter(x => ParentObject.SetState_ViewportRect((TCoordRect)x), newValue);
			OnPropertyChanged(nameof(ViewportRect));
		}
	}
}
