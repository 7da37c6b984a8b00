using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a pie: an arc closed to its centre, shown by its location.
    /// </summary>
    public class SchPieDataObject : SchArcDataObject
    {
        public SchPieDataObject() { }

        public SchPieDataObject(ISch_Pie parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.ePie;
    }
}
