using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a simulation probe, a parameter set on a net, shown by its
    /// location.
    /// </summary>
    public class SchProbeDataObject : SchParameterSetDataObject
    {
        public SchProbeDataObject() { }

        public SchProbeDataObject(ISch_Probe parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eProbe;
    }
}
