/*
 * Builds parameter wrappers for reuse blocks, asking the owning reuse block whether each parameter
 * is read-only.
 */
using Melnotro.Edp.Interfaces.SchematicInterfaces;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.SchParameter;

#nullable enable

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects
{
    /// <summary>
    /// Reuse block variant of the Wrapper Builder, which marks parameters 
    /// read-only as the reuse block requires.
    /// </summary>
    public class SchReuseBlockParameterWrapperBuilder : ISchParameterWrapperBuilder
    {
        public SchParameterWrapper? CreateWrapper(Rt_Schematic.ISch_Parameter? parameter, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
        {
            if (parameter == null)
            {
                return null;
            }

            // A parameter whose container is not an ISchematicReuseBlock stays editable.
            var readOnly = false;

            if (parameter.GetState_SchBasicContainer() is ISchematicReuseBlock rteReuseBlock)
            {
                readOnly = rteReuseBlock.IsParameterReadOnly(parameter.GetState_Name());
            }

            // Unlike SchParameterWrapperBuilder, this builder gives a parameter named CrossRef a
            // plain SchParameterWrapper, not a cross-reference wrapper.
            return new SchParameterWrapper(parameter, readOnly, null, dataObject);
        }
    }
}
