/*
 * Exposes a harness entry's state to the properties panel as bindable properties. Each getter
 * reads the host entry directly. Each setter passes the new value through CallDomainSetter and
 * then raises a change for that property. The font and text color are reached through the ISchFont
 * members, and Font's wrapper is built with this object as its ISchFont source. The harness type
 * choices come from the project that owns the entry's document.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for an entry of a harness connector: its name, place on the connector,
    /// harness type, text style and font, read from and written to the host entry.
    /// </summary>
    public class SchHarnessEntryDataObject : SchGraphicalObjectDataObject, ISchFont
    {
        /// <summary>
        /// Cached font wrapper, built on the first read of Font and kept for the life of this data
        /// object.
        /// </summary>
        private SchFontWrapper font;

        public SchHarnessEntryDataObject() { }

        public SchHarnessEntryDataObject(ISch_HarnessEntry parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eHarnessEntry;

        /// <summary>
        /// Typed view of the parent that hides the base ParentObject. The members below dereference
        /// it without a null check, so they require the parent to be a harness entry.
        /// </summary>
        protected new ISch_HarnessEntry ParentObject => base.ParentObject as ISch_HarnessEntry;

        public string Name
        {
            get => ParentObject.GetState_Name();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Name(val), value);
                OnPropertyChanged();
            }
        }

        public int DistanceFromTop
        {
            get => ParentObject.GetState_DistanceFromTop();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_DistanceFromTop(val), value);
                OnPropertyChanged();
            }
        }

        public TBusTextStyle TextStyle
        {
            get => ParentObject.GetState_TextStyle();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_TextStyle(val), value);
                OnPropertyChanged();
            }
        }

        public string HarnessType
        {
            get => ParentObject.GetState_HarnessType();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_HarnessType(val), value);
                OnPropertyChanged();
            }
        }

        public bool HarnessTypeInferred
        {
            // Returns false when the entry does not implement IBasicEntry. In that case the setter
            // writes nothing to the host, but it still raises the change.
            get => (ParentObject as SCHInterfaces.IBasicEntry)?.GetState_HarnessTypeInferred() ?? false;
            set
            {
                CallDomainSetter(val => (ParentObject as SCHInterfaces.IBasicEntry)?.SetState_HarnessTypeInferred(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>The harness types of the project of the entry's document, each in a new wrapper.</summary>
        public IEnumerable<SchHarnessTypeWrapper> HarnessTypes =>
            DataObjectHelper.SchHelperService.GetHarnessListFromProject(Document?.GetState_DocumentName()).Select(h => new SchHarnessTypeWrapper(h));

        public string FontPropertyName => "Font";

        public SchFontWrapper Font => font ??= SchFontWrapper.GetFont(this);

        public int GetFontId() => ParentObject.GetState_TextFontID();

        /// <summary>
        /// Font id and text color are written inside a domain method call and raise no property
        /// change of their own.
        /// </summary>
        public void SetFontId(int fontId) => InvokeDomainMethod(() => ParentObject.SetState_TextFontID(fontId));

        public uint GetTextColor() => ParentObject.GetState_TextColor();

        public void SetTextColor(uint textColor) => InvokeDomainMethod(() => ParentObject.SetState_TextColor(textColor));
    }
}
