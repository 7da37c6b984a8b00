/*
 * Shows a drawing rectangle in the property view: its position, size, line style and fill style.
 * It also takes line style settings and thickness presets from the ILineStyleHolder side of the
 * same object. Getters read from the rectangle on every access. Setters write through
 * CallDomainSetter and then call OnPropertyChanged with the property name.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
	using Melnotro.Designer.InteractiveProperties.Contracts;
	using Melnotro.Designer.InteractiveProperties.DataModel;
    using global::InteractiveProperties.Providers.SD.DataModel.Wrappers;
    using Rt_SystemDesign;
    using ToDs;

    public class SdRectangleDataObject : StyleHolderGeometryObject
	{
		#region Methods
		/// <summary>
		/// Falls back to DefaultLineStyleSettings when the parent is null or returns null settings.
		/// The explicit cast throws if the parent does not implement ILineStyleHolder.
		/// </summary>
		public override LineStyleSettings GetLineStyleSettings()
		{
			return ((ILineStyleHolder)ParentObject)?.GetLineStyleSettings() ?? DefaultLineStyleSettings;
		}

		/// <summary>
		/// Unlike the settings above, this has no default: a null parent gives null presets.
		/// </summary>
		public override LineThicknessPreset[] GetLineThicknessPresets()
		{
			return ((ILineStyleHolder)ParentObject)?.GetLineThicknessPresets();
		}
		#endregion


		#region Constructors
		public SdRectangleDataObject()
			: base()
		{
		}

		public SdRectangleDataObject(IDrawingObjectRectangle parentObject, IDataObjectHelper DataObjectHelper)
			: base(parentObject, DataObjectHelper)
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// The as cast gives null for a parent that is not a rectangle. The helpers below
		/// dereference the rectangle directly, so they need a rectangle parent.
		/// </summary>
		protected new IDrawingObjectRectangle ParentObject
		{
			get { return base.ParentObject as IDrawingObjectRectangle; }
		}

		public override int ObjectId
		{
			get { return (int)ObjectIds.eRectangle; }
		}

		public double StartPointX
		{
			get { return GetStartPointX(); }
			set { SetStartPointX(value); }
		}

		public double StartPointY
		{
			get { return GetStartPointY(); }
			set { SetStartPointY(value); }
		}

		public double Width
		{
			get { return GetWidth(); }
			set { SetWidth(value); }
		}

		public double Height
		{
			get { return GetHeight(); }
			set { SetHeight(value); }
		}

		public LineStyle LineStyle
		{
			get { return GetLineStyle(); }
			set { SetLineStyle(value); }
		}

		public FillStyle FillStyle
		{
			get { return GetFillStyle(); }
			set { SetFillStyle(value); }
		}

		#endregion

		#region Internal methods

		private double GetStartPointX()
		{
			return ParentObject.GetStartPointX();
		}

		private void SetStartPointX(double newValue)
		{
			CallDomainSetter<double>(val => ParentObject.SetStartPointX(val), newValue);
			OnPropertyChanged(nameof(StartPointX));
		}

		private double GetStartPointY()
		{
			return ParentObject.GetStartPointY();
		}

		private void SetStartPointY(double newValue)
		{
			CallDomainSetter<double>(val => ParentObject.SetStartPointY(val), newValue);
			OnPropertyChanged(nameof(StartPointY));
		}

		private double GetWidth()
		{
			return ParentObject.GetWidth();
		}

		private void SetWidth(double newValue)
		{
			CallDomainSetter<double>(val => ParentObject.SetWidth(val), newValue);
			OnPropertyChanged(nameof(Width));
		}

		private double GetHeight()
		{
			return ParentObject.GetHeight();
		}

		private void SetHeight(double newValue)
		{
			CallDomainSetter<double>(val => ParentObject.SetHeight(val), newValue);
			OnPropertyChanged(nameof(Height));
		}

		/// <summary>
		/// Line style is read through the rectangle's ILineStyleHolder view, while fill style below
		/// comes from IDrawingObjectRectangle itself.
		/// </summary>
		private LineStyle GetLineStyle()
		{
			return ((ILineStyleHolder)ParentObject).GetLineStyle();
		}

		private void SetLineStyle(LineStyle newValue)
		{
			// The type argument of CallDomainSetter is inferred from newValue as LineStyle.
			CallDomainSetter(val => ((ILineStyleHolder)ParentObject).SetLineStyle(val), newValue);
			OnPropertyChanged(nameof(LineStyle));
		}

		private FillStyle GetFillStyle()
		{
			return ParentObject.GetFillStyle();
		}

		private void SetFillStyle(FillStyle newValue)
		{
			CallDomainSetter(val => ParentObject.SetFillStyle(val), newValue);
			OnPropertyChanged(nameof(FillStyle));
		}
		#endregion

		#region Document
		/// <summary>
		/// There is no null check here: ParentObject must be set and must implement
		/// IDrawingPrimitive, or reading Document throws.
		/// </summary>
		public override IDrawingDocument Document => ((IDrawingPrimitive)ParentObject).GetGraphicalDocument();
		#endregion
	}
}
