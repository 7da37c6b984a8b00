using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a power port, a label that names a net, shown by its location.
    /// </summary>
    public class SchPowerPortDataObject : SchLabelDataObject
    {
        public SchPowerPortDataObject() { }

        public SchPowerPortDataObject(ISch_PowerObject parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.ePowerObject;
    }
}
