using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Rt_Schematic;

namespace InteractiveProperties.Sch.Views.NewWorkflow.Data
{
    /// <summary>
    /// The new workflow shows the schematic's own drawing objects and nothing else.
    /// </summary>
    public class SchExternalObjectSupportInfo : IExternalObjectSupportInfo
    {
        public ExternalObjectSupportInfo GetExternalObjectSupportInfo(object externalObject)
        {
            return externalObject is ISch_BasicContainer ? ExternalObjectSupportInfo.Full : ExternalObjectSupportInfo.None;
        }
    }
}
