using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Schematic parameter helpers shared by the factory and the data objects.
    /// </summary>
    public static class SchParameterHelper
    {
        /// <summary>
        /// The object the panel edits for a parameter: its safe parameter object, or the parameter
        /// itself when it has none.
        /// </summary>
        public static ISch_BasicContainer GetSafeParameterObject(ISch_Parameter parameter)
        {
            return parameter?.GetSafeParameterObject() ?? parameter;
        }
    }
}
