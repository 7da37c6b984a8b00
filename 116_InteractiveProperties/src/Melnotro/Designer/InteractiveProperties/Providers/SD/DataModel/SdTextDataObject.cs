/*
 * Exposes the editable properties of a drawing text object to the property view. Each public
 * property forwards its getter to the wrapped IDrawingObjectText and its setter to a private Set
 * method. That method writes through CallDomainSetter and then raises a change notification named
 * after the property. The font wrapper is built lazily and cached, while Document is read from the
 * parent on every access.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    #region Usings
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
    using global::InteractiveProperties.Providers.SD.DataModel.Wrappers;
    using Rt_SystemDesign;

    #endregion
    public class SdTextDataObject : SdBaseDataObject, IDocumentHolder, ISdFont
    {
        #region Private fields
        /// <summary>
        /// Cached wrapper created on the first read of Font; it stays null until then.
        /// </summary>
        private SdFontWrapper font;
        #endregion

        #region Public properties

        /// <summary>
        /// Uses a null-conditional call, so it returns null when no parent is attached, for example
        /// after the parameterless constructor.
        /// </summary>
        public IDrawingDocument Document => ParentObject?.GetGraphicalDocument();

        /// <summary>
        /// Fixed type number 10 for text objects; the virtual module class uses 18.
        /// </summary>
        public override int ObjectId => 10;

        /// <summary>
        /// Fetches the primitive font from the parent only once, and every later read returns the
        /// same wrapper. Unlike Document, this dereferences ParentObject directly, so it needs a
        /// parent.
        /// </summary>
        public SdFontWrapper Font => font ?? (font = new SdFontWrapper(ParentObject.GetPrimitiveFont()));

        /// <summary>
        /// Gives the name "Font" through nameof, so the string follows a rename of the property.
        /// </summary>
        public string FontPropertyName => nameof(Font);

        public double StartPointX
        {
            get => GetStartPointX();
            set => SetStartPointX(value);
        }

        public double StartPointY
        {
            get => GetStartPointY();
            set => SetStartPointY(value);
        }

        public double Width
        {
            get => GetWidth();
            set => SetWidth(value);
        }

        public double Height
        {
            get => GetHeight();
            set => SetHeight(value);
        }

        public bool UseDocumentFont
        {
            get => GetUseDocumentFont();
            set => SetUseDocumentFont(value);
        }

        public FontStyle FontStyle
        {
            get => GetFontStyle();
            set => SetFontStyle(value);
        }

        public string Text
        {
            get => GetText();
            set => SetText(value);
        }

        public bool ClipTextToBounds
        {
            get => GetClipTextToBounds();
            set => SetClipTextToBounds(value);
        }

        /// <summary>
        /// Rotation and both alignments are plain int values passed to and from the parent
        /// unchanged. Nothing here converts them to the rotation or alignment enums.
        /// </summary>
        public int Rotation
        {
            get => GetRotation();
            set => SetRotation(value);
        }

        public int HorizontalAlignment
        {
            get => GetHorizontalAlignment();
            set => SetHorizontalAlignment(value);
        }

        public int VerticalAlignment
        {
            get => GetVerticalAlignment();
            set => SetVerticalAlignment(value);
        }
        #endregion

        /// <summary>
        /// Leaves the base parent unset, so ParentObject is null, and Document is the only member
        /// here that tolerates that.
        /// </summary>
        public SdTextDataObject()
        {
        }

        public SdTextDataObject(IDrawingObjectText parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Reinterprets the base parent with 'as', hiding the base member within this class. It
        /// yields null when the parent is not an IDrawingObjectText, and every getter and setter
        /// below dereferences it directly.
        /// </summary>
        protected IDrawingObjectText ParentObject => base.ParentObject as IDrawingObjectText;

        private double GetStartPointX()
        {
            return ParentObject.GetStartPointX();
        }

        /// <summary>
        /// Every setter follows this pattern: the value goes through CallDomainSetter with a lambda
        /// that calls the parent's setter, and the notification is raised afterwards. There is no
        /// check for an unchanged value, so setting 5.0 over 5.0 still notifies.
        /// </summary>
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

        private bool GetUseDocumentFont()
        {
            return ParentObject.GetUseDocumentFont();
        }

        private void SetUseDocumentFont(bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetUseDocumentFont(val), newValue);
            OnPropertyChanged(nameof(UseDocumentFont));
        }

        private FontStyle GetFontStyle()
        {
            return ParentObject.GetFontStyle();
        }

        /// <summary>
        /// The new style goes straight to the parent; the cached Font wrapper is not reset or
        /// rebuilt here.
        /// </summary>
        private void SetFontStyle(FontStyle newValue)
        {
            CallDomainSetter<FontStyle>(val => ParentObject.SetFontStyle(val), newValue);
            OnPropertyChanged(nameof(FontStyle));
        }

        private string GetText()
        {
            return ParentObject.GetText();
        }

        /// <summary>
        /// Text is handed on as given, including null or empty strings, with no check at this
        /// level.
        /// </summary>
        private void SetText(string newValue)
        {
            CallDomainSetter<string>(val => ParentObject.SetText(val), newValue);
            OnPropertyChanged(nameof(Text));
        }

        private bool GetClipTextToBounds()
        {
            return ParentObject.GetClipTextToBounds();
        }

        private void SetClipTextToBounds(bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetClipTextToBounds(val), newValue);
            OnPropertyChanged(nameof(ClipTextToBounds));
        }

        private int GetRotation()
        {
            return ParentObject.GetRotation();
        }

        private void SetRotation(int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetRotation(val), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private int GetHorizontalAlignment()
        {
            return ParentObject.GetHorizontalAlignment();
        }

        private void SetHorizontalAlignment(int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetHorizontalAlignment(val), newValue);
            OnPropertyChanged(nameof(HorizontalAlignment));
        }

        private int GetVerticalAlignment()
        {
            return ParentObject.GetVerticalAlignment();
        }

        private void SetVerticalAlignment(int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetVerticalAlignment(val), newValue);
            OnPropertyChanged(nameof(VerticalAlignment));
        }
    }
}
