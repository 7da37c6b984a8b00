/*
 * Exposes a schematic label's text, rotation, justification, mirroring and font to the properties
 * panel. Each setter passes the new value to CallDomainSetter with a lambda that writes it to the
 * wrapped label, then raises a property change. Font, text colour and justification are adapted
 * between the panel's types and the label's.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a text label and the text objects built on it (net labels,
    /// complex texts, hyperlinks): its text, font, justification, rotation and mirroring.
    /// </summary>
    public class SchLabelDataObject : SchGraphicalObjectDataObject, ISchFont
    {
        private SchFontWrapper font;

        public SchLabelDataObject() { }

        public SchLabelDataObject(ISch_Label parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// There is no null check, so the wrapped object must be an ISch_Label; otherwise every
        /// getter and setter below throws.
        /// </summary>
        protected new ISch_Label ParentObject => base.ParentObject as ISch_Label;

        public override int ObjectId => (int)TObjectId.eLabel;

        public string Text
        {
            get => ParentObject.GetState_Text();
            set
            {
                // The label is changed first and only then is the change announced, so listeners
                // read the new value.
                CallDomainSetter(val => ParentObject.SetState_Text(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>What the text can show in place of a value: "=" and a parameter name of the sheet.</summary>
        public IEnumerable<string> SpecialStrings => SchParameterHelper.GetSpecialStrings(Document);

        /// <summary>The address a hyperlink opens; labels without one have none.</summary>
        public string Url => (ParentObject as ISch_Hyperlink)?.GetState_Url();

        public TRotationBy90 Rotation
        {
            get => ParentObject.GetState_Orientation();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Orientation(val), value);
                OnPropertyChanged();
            }
        }

        public TextJustification Justification
        {
            // For example, the schematic justification is converted to the panel's
            // TextJustification here, and converted back inside the setter's lambda.
            get => TextJustificationHelper.FromSchTextJustification(ParentObject.GetState_Justification());
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Justification(TextJustificationHelper.ToSchTextJustification(val)), value);
                OnPropertyChanged();
            }
        }

        public bool IsMirrored
        {
            get => ParentObject.GetState_IsMirrored();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_IsMirrored(val), value);
                OnPropertyChanged();
            }
        }

        #region ISchFont

        /// <summary>
        /// "Font" is the name under which the font wrapper is exposed.
        /// </summary>
        public string FontPropertyName => nameof(Font);

        /// <summary>
        /// The wrapper is built on first read and reused afterwards.
        /// </summary>
        public SchFontWrapper Font => font ??= SchFontWrapper.GetFont(this);

        public int GetFontId() => ParentObject.GetState_FontId();

        public void SetFontId(int fontId) => InvokeDomainMethod(() => ParentObject.SetState_FontId(fontId));

        /// <summary>
        /// The colour comes from the inherited Color, but is written straight to the label through
        /// InvokeDomainMethod, and no property change is raised here.
        /// </summary>
        public uint GetTextColor() => Color;

        public void SetTextColor(uint textColor) => InvokeDomainMethod(() => ParentObject.SetState_Color(textColor));

        #endregion
    }
}
