/*
 * Base data object for a schematic wire that also carries parameters. It delegates all parameter
 * work to a shared parametrized-group implementation bound to the wire as a parameter group. Both
 * constructors build that implementation with a filter that admits only plain parameters and a
 * wrapper builder from an overridable factory. They then expose a Rules collection holding only
 * this object. The public parameter methods forward unchanged to the implementation.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public abstract class SchWireWithParamsDataObject : SchWireDataObject, IWrapperGroupEditDataObject<SchParameterWrapper>, ISchParametrizedGroupDataObject
    {
        #region Fields

        /// <summary>
        /// Owns the parameter list and its edits; it is created in the constructor, so it exists
        /// before any parameter method runs.
        /// </summary>
        protected readonly SchParametrizedGroupDataObjectImplementation parametrizedGroupImplementation;

        protected SchWireWithParamsDataObject()
        {
            // The virtual builder factory is called here, before the derived class's constructor
            // body runs, so an override must not rely on values assigned in that body.
            this.parametrizedGroupImplementation = new SchParametrizedGroupDataObjectImplementation(
                this, (ISch_ParametrizedGroup)this.ParentObject, x => this.IsSupportedParameter(x), this.CreateSchParameterWrapperBuilder());
            // The single-element array makes Rules a collection over this object alone.
            this.Rules = new SchParameterWrapperCollection(new[] { this });
        }

        protected virtual ISchParameterWrapperBuilder CreateSchParameterWrapperBuilder() => null;

        protected SchWireWithParamsDataObject(ISch_Wire parentObject, IDataObjectHelper dataObjectHelper) :
            base(parentObject, dataObjectHelper)
        {
            this.parametrizedGroupImplementation = new SchParametrizedGroupDataObjectImplementation(
                this, (ISch_ParametrizedGroup)this.ParentObject, x => this.IsSupportedParameter(x), this.CreateSchParameterWrapperBuilder());
            this.Rules = new SchParameterWrapperCollection(new[] { this });
        }

        #endregion

        #region Wrapped Parent Objects

        public SCHInterfaces.ISchDocument CurrentDocument => this.Document as SCHInterfaces.ISchDocument;

        public SCHInterfaces.IGraphicalObject WrappedGraphicalObject => this.ParentObject as SCHInterfaces.IGraphicalObject;

        /// <summary>
        /// Null when the parent wire is null; otherwise it is the wire's container cast to the
        /// graphical interface, which may also be null.
        /// </summary>
        public SCHInterfaces.IGraphicalObject WrappedContainerGraphicalObject => this.ParentObject?.GetState_SchBasicContainer() as SCHInterfaces.IGraphicalObject;

        #endregion

        #region Properties

        /// <summary>
        /// Virtual so derived wires can expose a different set; by default it returns the
        /// implementation's collection.
        /// </summary>
        public virtual SchParameterWrapperCollection Parameters => this.parametrizedGroupImplementation.Parameters;

        /// <summary>
        /// This property is only meant for the SchParameterControl
        /// </summary>
        public SchParameterWrapperCollection Rules { get; }

        #endregion

        #region Methods

        private bool IsSupportedParameter(ISch_Parameter parameter)
        {
            // Only parameters classified as a plain Parameter pass; other kinds reported by the
            // helper are left out of Parameters.
            return SchParameterHelper.GetParameterType(parameter) == ParameterType.Parameter;
        }

        /// <summary>
        /// Reload all parameters, mainly useful when the key is changed
        /// </summary>
        public virtual void ReloadParameters()
        {
            this.parametrizedGroupImplementation.ReloadParameters();
        }

        public SchParameterWrapper AddParameter(string name, string value)
        {
            return this.parametrizedGroupImplementation.AddParameter(name, value);
        }

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter)
        {
            return this.parametrizedGroupImplementation.AddParameterCopy(parameter);
        }

        public bool EditParameter(SchParameterWrapper parameter)
        {
            return this.parametrizedGroupImplementation.EditParameter(parameter);
        }

        public bool ExistsParameterName(string parameterName)
        {
            return this.parametrizedGroupImplementation.ExistsParameterName(parameterName);
        }

        public void UpdateParameter(SchParameterWrapper source, SchParameterWrapper destination)
        {
            this.parametrizedGroupImplementation.UpdateParameter(source, destination);
        }

        public void RemoveWrapper(SchParameterWrapper parameter)
        {
            this.parametrizedGroupImplementation.RemoveWrapper(parameter);
        }
        #endregion
    }
}
