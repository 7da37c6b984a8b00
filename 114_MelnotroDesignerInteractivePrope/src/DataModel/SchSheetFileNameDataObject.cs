using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for the file-name text of a sheet symbol, shown by its location.
    /// </summary>
    public class SchSheetFileNameDataObject : SchComplexTextDataObject
    {
        public SchSheetFileNameDataObject() { }

        public SchSheetFileNameDataObject(ISch_SheetFileName parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eSheetFileName;
    }
}
