using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using SCHInterfaces;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for the file-name text of a sheet symbol, shown by its location.
    /// </summary>
    public class SchSheetFileNameDataObject : SchComplexTextDataObject, INavigableDataObject
    {
        public SchSheetFileNameDataObject() { }

        public SchSheetFileNameDataObject(ISch_SheetFileName parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eSheetFileName;

        private ISch_BasicContainer OwnerSheetSymbol => (base.ParentObject as ISch_SheetFileName)?.GetState_SchBasicContainer();

        /// <summary>A sheet file name always belongs to a sheet symbol.</summary>
        public string ParentName => "Sheet Symbol";

        public string ParentDesignator => Helpers.BasicContainerHelper.GetDesignator(OwnerSheetSymbol);

        public bool ShowText
        {
            get => (base.ParentObject as ISch_SheetFileName)?.GetState_IsHidden() == false;
            set
            {
                CallDomainSetter(val => (base.ParentObject as ISch_SheetFileName).SetState_IsHidden(!val), value);
                OnPropertyChanged();
            }
        }

        public ISchDocument CurrentDocument => Document as ISchDocument;

        public IGraphicalObject WrappedGraphicalObject => base.ParentObject as IGraphicalObject;

        public IGraphicalObject WrappedContainerGraphicalObject => OwnerSheetSymbol as IGraphicalObject;

        /// <summary>The file of a reuse block's sheet symbol is the block's managed copy, so its name is not edited here.</summary>
        public bool IsFileNameReadOnly => OwnerSheetSymbol is ISch_ReuseSheetSymbol;
    }
}
