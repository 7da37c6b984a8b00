using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for an entry of a harness connector; it shows no section of its own.
    /// </summary>
    public class SchHarnessEntryDataObject : SchGraphicalObjectDataObject
    {
        public SchHarnessEntryDataObject() { }

        public SchHarnessEntryDataObject(ISch_HarnessEntry parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eHarnessEntry;
    }
}
