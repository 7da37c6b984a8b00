using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Base of the data objects of schematic objects that own parameters (documents, components,
    /// pins, ports, sheet symbols): the parameter list, its edits and removals go through
    /// <see cref="SchParametrizedGroupDataObjectImplementation"/>, which reads the wrapped group.
    /// </summary>
    public abstract class SchParametrizedGroupDataObject : SchGraphicalObjectDataObject, IParametersDataObject,
        ISchParametrizedGroupDataObject, IWrapperGroupEditDataObject<SchParameterWrapper>
    {
        private SchParametrizedGroupDataObjectImplementation parametrizedGroup;

        protected SchParametrizedGroupDataObject()
        {
        }

        protected SchParametrizedGroupDataObject(ISch_ParametrizedGroup parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
        }

        /// <summary>The builder that picks each parameter's wrapper; null takes the plain builder.</summary>
        protected virtual ISchParameterWrapperBuilder ParameterWrapperBuilder => null;

        protected SchParametrizedGroupDataObjectImplementation ParametrizedGroup =>
            parametrizedGroup ??= new SchParametrizedGroupDataObjectImplementation(
                this, base.ParentObject as ISch_ParametrizedGroup, IsSupportedParameter, ParameterWrapperBuilder);

        /// <summary>Which of the group's parameters the panel lists; every one by default.</summary>
        protected virtual bool IsSupportedParameter(ISch_Parameter parameter) => true;

        public SchParameterWrapperCollection Parameters => ParametrizedGroup.Parameters;

        public virtual SchParameterWrapperCollection Rules => ParametrizedGroup.Rules;

        /// <summary>
        /// Whether the rules were handed to the Constraint Manager, which then owns them; no part
        /// of this program imports them, so an object is never locked by it.
        /// </summary>
        public virtual bool IsLocketByImportToConstraintManager => false;

        public void ReloadParameters() => ParametrizedGroup.ReloadParameters();

        public virtual SchParameterWrapper AddParameter(string name, string value) => ParametrizedGroup.AddParameter(name, value);

        public virtual SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter) => ParametrizedGroup.AddParameterCopy(parameter);

        public virtual bool EditParameter(SchParameterWrapper parameter) => ParametrizedGroup.EditParameter(parameter);

        public bool ExistsParameterName(string parameterName) => ParametrizedGroup.ExistsParameterName(parameterName);

        public void RemoveWrapper(SchParameterWrapper parameter) => ParametrizedGroup.RemoveWrapper(parameter);

        public void UpdateParameter(SchParameterWrapper source, SchParameterWrapper destination) => ParametrizedGroup.UpdateParameter(source, destination);
    }
}
