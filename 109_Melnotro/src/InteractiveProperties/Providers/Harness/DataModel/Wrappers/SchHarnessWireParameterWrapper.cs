using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers
{
    public class SchHarnessWireParameterWrapper : SchParameterWrapper
    {
        public SchHarnessWireParameterWrapper(object wrappedObject, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject) : base(wrappedObject,
            dataObject)
        {
        }

        public SchHarnessWireParameterWrapper(object wrappedObject, bool isReadOnly, ISch_ParameterSet parameterSet,
            IWrapperGroupEditDataObject<SchParameterWrapper> dataObject) : base(wrappedObject, isReadOnly, parameterSet, dataObject)
        {
        }
        
        /// <summary>
        /// The partial wire the parameter is shown on, where the parameter itself belongs to the
        /// compound wire; null for a plain wire.
        /// </summary>
        public ISch_BasicContainer OverrideContainer { get; set; }

        public override ISch_BasicContainer Container => OverrideContainer ?? base.Container;

        /// <summary>
        /// The secondary and tertiary colour parameters never offer a visibility toggle.
        /// </summary>
        public override bool ShowVisible
        {
            get
            {
                return !string.Equals(this.Name, "Secondary Color") && !string.Equals(this.Name, "Tertiary Color");
            }
        }
    }
}
