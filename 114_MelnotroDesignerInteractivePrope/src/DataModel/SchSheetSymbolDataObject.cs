using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Edp.Interfaces.Extensions;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a sheet symbol: its location, border, fill, parameters and the
    /// sheet entries it holds. A name or direction edit of an entry goes back to that entry.
    /// </summary>
    public class SchSheetSymbolDataObject : SchRectangularGroupDataObject, ILineStyleDataObject, IFillDataObject,
        ISheetEntriesDataObject, IWrapperGroupEditDataObject<SchSheetEntryWrapper>
    {
        private SchSheetEntryWrapperCollection sheetEntries;

        public SchSheetSymbolDataObject() { }

        public SchSheetSymbolDataObject(ISch_SheetSymbol parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        protected new ISch_SheetSymbol ParentObject => base.ParentObject as ISch_SheetSymbol;

        public override int ObjectId => (int)TObjectId.eSheetSymbol;

        public string LineStyleName => "Line Style";

        public bool ShowLineStyleVisible => false;

        public bool IsLineVisible { get; set; } = true;

        public bool ShowLineWidth => true;

        public TSize LineWidth
        {
            get => ParentObject.GetState_LineWidth();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_LineWidth(val), value);
                OnPropertyChanged();
            }
        }

        public uint LineColor
        {
            get => Color;
            set => Color = value;
        }

        public bool ShowIsSolid => true;

        public bool IsSolid
        {
            get => ParentObject.GetState_IsSolid();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_IsSolid(val), value);
                OnPropertyChanged();
            }
        }

        public uint FillColor
        {
            get => AreaColor;
            set => AreaColor = value;
        }

        /// <summary>The entries on the symbol's first level, read once and kept until an entry is removed.</summary>
        public SchSheetEntryWrapperCollection SheetEntries
        {
            get
            {
                if (sheetEntries == null)
                {
                    sheetEntries = new SchSheetEntryWrapperCollection(new IDataObject[] { this });
                    sheetEntries.AddRange(GetEntries().Select(entry => new SchSheetEntryWrapper(entry, this,
                        (e, name) => InvokeDomainMethod(e, () => e.SetState_Name(name)),
                        (e, portIo) => InvokeDomainMethod(e, () => e.SetState_IOType(portIo)))));
                }

                return sheetEntries;
            }
        }

        private ISch_SheetEntry[] GetEntries()
        {
            var iterator = ParentObject?.SchIterator_Create();
            if (iterator == null)
            {
                return new ISch_SheetEntry[0];
            }

            try
            {
                var objectSet = new TObjectSet(TObjectId.eSheetEntry);
                iterator.AddFilter_ObjectSet(ref objectSet);
                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                return iterator.GetSchObjects<ISch_SheetEntry>().ToArray();
            }
            finally
            {
                ParentObject.SchIterator_Destroy(ref iterator);
            }
        }

        public void RemoveWrapper(SchSheetEntryWrapper wrapper)
        {
            if (wrapper.WrappedObject is ISch_SheetEntry entry)
            {
                InvokeDomainMethod(() => ParentObject.RemoveSchObject(entry));
                sheetEntries = null;
                OnPropertyChanged(nameof(SheetEntries));
            }
        }
    }
}
