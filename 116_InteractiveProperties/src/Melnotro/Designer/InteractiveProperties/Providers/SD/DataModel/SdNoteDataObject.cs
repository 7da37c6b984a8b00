/*
 * Shows a drawing note in the property view as bindable properties. Each property getter reads
 * straight from the note that ParentObject returns. Each setter passes the new value through
 * CallDomainSetter to the matching note setter, then calls OnPropertyChanged with the property
 * name. Element edits such as adding, removing and reordering are passed on to the note.
 * NoteElements builds a new numbered wrapper collection from the note's elements on every read, so
 * it always shows the note's current order.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
	using System.Collections.Generic;
	using System.Linq;

	using Melnotro.Designer.InteractiveProperties.Contracts;
	using Melnotro.Designer.InteractiveProperties.DataModel;
    using global::InteractiveProperties.Providers.SD.DataModel.Wrappers;
    using Rt_SystemDesign;
    using ToDs;

    public class SdNoteDataObject : SdGeometryDataObject
	{
		#region Methods
		/// <summary>
		/// Passes the call to the note. When ParentObject is null, which includes a base parent
		/// that is not a note, the ?. makes this do nothing.
		/// </summary>
		public void AddElement(int borderStyle, string value)
		{
			ParentObject?.AddElement(borderStyle, value);
		}

		public void RemoveElement(IDrawingObjectNoteElement element)
		{
			ParentObject?.RemoveElement(element);
		}

		private IDrawingObjectNoteElement[] GetElements()
		{
			return ParentObject?.GetElements();
		}

		/// <summary>
		/// The reordering happens inside the note. Each read of NoteElements builds a new
		/// collection, so a view shows the new order only after it reads NoteElements again.
		/// </summary>
		public void MoveUpElement(IDrawingObjectNoteElement element)
		{
			ParentObject?.MoveUpElement(element);
		}

		public void MoveDownElement(IDrawingObjectNoteElement element)
		{
			ParentObject?.MoveDownElement(element);
		}

		public ViewModelWrapperCollection<SdNoteElementWrapper> NoteElements
		{
			get
			{
				// Numbers are one-based strings taken from each element's position in the note's
				// current order: three elements get "1", "2" and "3". When ParentObject is null,
				// wrappers is null.
				IEnumerable<SdNoteElementWrapper> wrappers = ParentObject?.GetElements().Select((c, index) => new SdNoteElementWrapper(c) { Number = $"{index + 1}"});
				return new ViewModelWrapperCollection<SdNoteElementWrapper>(new[] { this }, wrappers);
			}
		}
		#endregion

		#region Document
		/// <summary>
		/// A null parent gives a null document, but a note that does not implement
		/// IDrawingPrimitive makes the explicit cast throw.
		/// </summary>
		public override IDrawingDocument Document => ((IDrawingPrimitive)ParentObject)?.GetGraphicalDocument();
		#endregion

		#region Constructors
		public SdNoteDataObject()
			: base()
		{
		}

		public SdNoteDataObject(IDrawingObjectNote parentObject, IDataObjectHelper DataObjectHelper)
			: base(parentObject, DataObjectHelper)
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Hides the base property behind a note-typed view. The as cast gives null when the base
		/// parent is not an IDrawingObjectNote. The element methods above skip that case with ?.,
		/// but the Get and Set helpers below dereference the note directly, so they need a note
		/// parent.
		/// </summary>
		protected new IDrawingObjectNote ParentObject
		{
			get { return base.ParentObject as IDrawingObjectNote; }
		}

		/// <summary>
		/// A fixed type identifier taken from ObjectIds.eNote, the same for every instance.
		/// </summary>
		public override int ObjectId
		{
			get { return (int)ObjectIds.eNote; }
		}

		/// <summary>
		/// Every property from here on follows one pattern: the getter calls a private Get helper
		/// and the setter calls a private Set helper, and both go to the note.
		/// </summary>
		public string TitleText
		{
			get { return GetTitleText(); }
			set { SetTitleText(value); }
		}

		public bool TitleVisible
		{
			get { return GetTitleVisible(); }
			set { SetTitleVisible(value); }
		}

		public bool TitleUseDocumentFont
		{
			get { return GetTitleUseDocumentFont(); }
			set { SetTitleUseDocumentFont(value); }
		}

		public FontStyle TitleFontStyle
		{
			get { return GetTitleFontStyle(); }
			set { SetTitleFontStyle(value); }
		}

		public bool ElementUseDocumentFont
		{
			get { return GetElementUseDocumentFont(); }
			set { SetElementUseDocumentFont(value); }
		}

		public FontStyle ElementFontStyle
		{
			get { return GetElementFontStyle(); }
			set { SetElementFontStyle(value); }
		}

		public double ElementHorizontalSpacing
		{
			get { return GetElementHorizontalSpacing(); }
			set { SetElementHorizontalSpacing(value); }
		}

		public double ElementVerticalSpacing
		{
			get { return GetElementVerticalSpacing(); }
			set { SetElementVerticalSpacing(value); }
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

		#endregion

		#region Internal methods

		private string GetTitleText()
		{
			return ParentObject.GetTitle();
		}

		/// <summary>
		/// The note is written first and OnPropertyChanged comes after, so a listener that reads
		/// TitleText sees the new title. All the other setters keep this same order.
		/// </summary>
		private void SetTitleText(string newValue)
		{
			CallDomainSetter<string>(val => ParentObject.SetTitle(val), newValue);
			OnPropertyChanged(nameof(TitleText));
		}

		private bool GetTitleVisible()
		{
			return ParentObject.GetTitleVisible();
		}

		private void SetTitleVisible(bool newValue)
		{
			CallDomainSetter<bool>(val => ParentObject.SetTitleVisible(val), newValue);
			OnPropertyChanged(nameof(TitleVisible));
		}

		private bool GetTitleUseDocumentFont()
		{
			return ParentObject.GetTitleUseDocumentFont();
		}

		private void SetTitleUseDocumentFont(bool newValue)
		{
			CallDomainSetter<bool>(val => ParentObject.SetTitleUseDocumentFont(val), newValue);
			OnPropertyChanged(nameof(TitleUseDocumentFont));
		}

		private FontStyle GetTitleFontStyle()
		{
			return ParentObject.GetTitleFontStyle();
		}

		private void SetTitleFontStyle(FontStyle newValue)
		{
			CallDomainSetter<FontStyle>(val => ParentObject.SetTitleFontStyle(val), newValue);
			OnPropertyChanged(nameof(TitleFontStyle));
		}

		private bool GetElementUseDocumentFont()
		{
			return ParentObject.GetElementeUseDocumentFont();
		}

		private void SetElementUseDocumentFont(bool newValue)
		{
			CallDomainSetter<bool>(val => ParentObject.SetElementUseDocumentFont(val), newValue);
			OnPropertyChanged(nameof(ElementUseDocumentFont));
		}

		/// <summary>
		/// The element font style is read through the note's GetElementTitleFontStyle and written
		/// through SetElementFontStyle.
		/// </summary>
		private FontStyle GetElementFontStyle()
		{
			return ParentObject.GetElementTitleFontStyle();
		}

		private void SetElementFontStyle(FontStyle newValue)
		{
			CallDomainSetter<FontStyle>(val => ParentObject.SetElementFontStyle(val), newValue);
			OnPropertyChanged(nameof(ElementFontStyle));
		}

		private double GetElementHorizontalSpacing()
		{
			return ParentObject.GetElementHorizontalSpacing();
		}

		private void SetElementHorizontalSpacing(double newValue)
		{
			CallDomainSetter<double>(val => ParentObject.SetElementHorizontalSpacing(val), newValue);
			OnPropertyChanged(nameof(ElementHorizontalSpacing));
		}

		private double GetElementVerticalSpacing()
		{
			return ParentObject.GetElementVerticalSpacing();
		}

		private void SetElementVerticalSpacing(double newValue)
		{
			CallDomainSetter<double>(val => ParentObject.SetElementVerticalSpacing(val), newValue);
			OnPropertyChanged(nameof(ElementVerticalSpacing));
		}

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

		/// <summary>
		/// Width and the start point are read from the note on every access and never cached here,
		/// so a change made to the note elsewhere shows on the next read.
		/// </summary>
		private double GetWidth()
		{
			return ParentObject.GetWidth();
		}

		private void SetWidth(double newValue)
		{
			CallDomainSetter<double>(val => ParentObject.SetWidth(val), newValue);
			OnPropertyChanged(nameof(Width));
		}
		#endregion
    }
}
