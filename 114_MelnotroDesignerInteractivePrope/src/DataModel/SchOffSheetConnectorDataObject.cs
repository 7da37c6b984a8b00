using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for an off-sheet connector, the power object that carries a net to
    /// another sheet, shown by its location.
    /// </summary>
    public class SchOffSheetConnectorDataObject : SchPowerPortDataObject
    {
        public SchOffSheetConnectorDataObject() { }

        public SchOffSheetConnectorDataObject(ISch_CrossSheetConnector parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eCrossSheetConnector;
    }
}
