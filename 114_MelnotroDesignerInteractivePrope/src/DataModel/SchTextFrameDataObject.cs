using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a text frame: the rectangle's properties with the frame's text,
    /// its font, alignment, margin, border and wrapping. The size is the distance from the frame's
    /// location to its corner.
    /// </summary>
    public class SchTextFrameDataObject : SchRectangleDataObject, ISchFont
    {
        private SchFontWrapper font;

        public SchTextFrameDataObject()
        {
        }

        public SchTextFrameDataObject(ISch_TextFrame parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Null when the wrapped object is not a text frame.
        /// </summary>
        protected new ISch_TextFrame ParentObject => base.ParentObject as ISch_TextFrame;

        public override int ObjectId => (int)TObjectId.eTextFrame;

        public string Text
        {
            get => ParentObject.GetState_Text();
            set => Set(val => ParentObject.SetState_Text(val), value);
        }

        public bool WordWrap
        {
            get => ParentObject.GetState_WordWrap();
            set => Set(val => ParentObject.SetState_WordWrap(val), value);
        }

        public bool ClipToRect
        {
            get => ParentObject.GetState_ClipToRect();
            set => Set(val => ParentObject.SetState_ClipToRect(val), value);
        }

        public bool ShowBorder
        {
            get => ParentObject.GetState_ShowBorder();
            set => Set(val => ParentObject.SetState_ShowBorder(val), value);
        }

        public THorizontalAlign Alignment
        {
            get => ParentObject.GetState_Alignment();
            set => Set(val => ParentObject.SetState_Alignment(val), value);
        }

        public int TextMargin
        {
            get => ParentObject.GetState_TextMargin();
            set => Set(val => ParentObject.SetState_TextMargin(val), value);
        }

        public IEnumerable<string> SpecialStrings => SchParameterHelper.GetSpecialStrings(Document);

        public string FontPropertyName => "Font";

        public SchFontWrapper Font => font ??= SchFontWrapper.GetFont(this);

        public int GetFontId() => ParentObject.GetState_FontId();

        public void SetFontId(int fontId) => InvokeDomainMethod(() => ParentObject.SetState_FontId(fontId));

        public uint GetTextColor() => ParentObject.GetState_TextColor();

        public void SetTextColor(uint textColor) => InvokeDomainMethod(() => ParentObject.SetState_TextColor(textColor));

        /// <summary>
        /// Writes through the domain setter, then tells the panel which property changed.
        /// </summary>
        private void Set<T>(System.Action<T> setter, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            CallDomainSetter(setter, value);
            OnPropertyChanged(propertyName);
        }
    }
}
