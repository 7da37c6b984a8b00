using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a parameter set (a directive), shown by its location.
    /// </summary>
    public class SchParameterSetDataObject : SchParametrizedGroupDataObject
    {
        public SchParameterSetDataObject() { }

        public SchParameterSetDataObject(ISch_ParameterSet parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eParameterSet;
    }
}
