/*
 * Exposes one schematic harness entry to the property editor. Reads come straight from the wrapped
 * ISch_HarnessEntry. Each write is passed as a lambda to the shared data object's
 * InvokeDomainMethod, followed by a change notification or a graphical invalidation. The same data
 * object removes the wrapper on Remove. Font access goes through a SchFontWrapper fetched on first
 * use and then cached.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchHarnessEntryWrapper : BaseExtrernalInterfaceWrapper,
        ISchHarnessEntry, IWrapperGroupEdit<ISchHarnessEntry>, ISchFont
    {
        /// <summary>
        /// Shared owner of the edit session: every setter's write runs through its
        /// InvokeDomainMethod, and Remove hands this wrapper back to it. The empty-value
        /// constructor leaves it null.
        /// </summary>
        private readonly IWrapperGroupEditDataObject<SchHarnessEntryWrapper> dataObject;

        /// <summary>
        /// Raised as the property name whenever HarnessType changes, both by its setter and by
        /// NotifyPropertiesChanged.
        /// </summary>
        public const string HarnessTypePropertyName = "HarnessType";

        public SchHarnessEntryWrapper(object wrappedObject,
            IWrapperGroupEditDataObject<SchHarnessEntryWrapper> dataObject) : base(wrappedObject)
        {
            this.dataObject = dataObject;
            // The group-edit view of a single wrapper is a one-element sequence holding itself.
            Wrappers = new[] { this };
        }

        public SchHarnessEntryWrapper(string emptyValue) : base(emptyValue) { }

        public override string ToString()
        {
            // A wrapper without a wrapped entry has nothing to query, so its placeholder text is
            // shown instead.
            if (WrappedObject == null)
            {
                return EmptyValue;
            }

            return HarnessEntry.GetState_Name();
        }

        /// <summary>
        /// Raises change notifications for both editable properties, Entry and HarnessType, without
        /// writing anything to the entry.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Entry));
            NotifyPropertyChanged(HarnessTypePropertyName);
        }

        public void Remove()
        {
            dataObject.RemoveWrapper(this);
        }

        public string Entry
        {
            get
            {
                return HarnessEntry.GetState_Name();
            }
            set
            {
                // The write runs inside the data object's domain method; the notification then
                // lets bound views re-read the name through the getter.
                dataObject.InvokeDomainMethod(() => HarnessEntry.SetState_Name(value));
                NotifyPropertyChanged(nameof(Entry));
            }
        }

        public bool IsDefinedValue => true;

        public string HarnessType
        {
            get
            {
                return HarnessEntry.GetState_HarnessType();
            }
            set
            {
                dataObject.InvokeDomainMethod(() => HarnessEntry.SetState_HarnessType(value));
                NotifyPropertyChanged(HarnessTypePropertyName);
            }
        }

        /// <summary>
        /// Cast on every access, so a wrapped object that is not an ISch_HarnessEntry throws
        /// InvalidCastException here.
        /// </summary>
        private ISch_HarnessEntry HarnessEntry => (ISch_HarnessEntry)WrappedObject;

        private SchFontWrapper font;
        public SchFontWrapper Font
        {
            get
            {
                // Created on first access and reused afterwards.
                if (font == null)
                {
                    font = SchFontWrapper.GetFont(this);
                }

                return font;
            }
        }

        public int GetFontId()
        {
            return HarnessEntry.GetState_TextFontID();
        }

        public void SetFontId(int fontId)
        {
            dataObject.InvokeDomainMethod(() => HarnessEntry.SetState_TextFontID(fontId));
            // Invalidation follows the domain method, so the entry is redrawn with the new font.
            HarnessEntry.GraphicallyInvalidate();
        }

        public TextJustification TextJustification
        {
            // Justification is not exposed for harness entries; both reading and writing throw.
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public uint GetTextColor()
        {
            return HarnessEntry.GetState_TextColor();
        }

        public void SetTextColor(uint textColor)
        {
            dataObject.InvokeDomainMethod(() => HarnessEntry.SetState_TextColor(textColor));
            HarnessEntry.GraphicallyInvalidate();
        }

        public string FontPropertyName => nameof(Font);

        public IEnumerable<ISchHarnessEntry> Wrappers { get; }
    }

    /// <summary>
    /// Group-edit collection over ISchHarnessEntry built from data objects; all its behaviour comes
    /// from the base class.
    /// </summary>
    public class SchHarnessEntryWrapperCollection : SchViewModelWrapperGroupEditCollection<ISchHarnessEntry>
    {
        public SchHarnessEntryWrapperCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects) { }
    }
}
