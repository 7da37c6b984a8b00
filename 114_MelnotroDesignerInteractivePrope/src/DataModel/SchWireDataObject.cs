using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a wire: the polyline's properties and, forwarded to a
    /// SchNetRelatedDataObject, those of the net the wire stands on.
    /// </summary>
    public class SchWireDataObject : SchBasicPolylineDataObject, INetParametersSource
    {
        private SchNetRelatedDataObject netRelatedDataObject;

        public SchWireDataObject()
        {
        }

        public SchWireDataObject(ISch_Wire parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Null when the wrapped object is not a wire.
        /// </summary>
        protected new ISch_Wire ParentObject => base.ParentObject as ISch_Wire;

        public override int ObjectId => (int)TObjectId.eWire;

        /// <summary>
        /// The net is looked up on first use, as the wire's handle names it in the compiled
        /// document.
        /// </summary>
        private SchNetRelatedDataObject NetRelatedDataObject => netRelatedDataObject ??= new SchNetRelatedDataObject(this, ParentObject);

        public SchParameterWrapperCollection NetParameters => NetRelatedDataObject.NetParameters;

        public SchParameterWrapperCollection NetRules => NetRelatedDataObject.NetRules;

        public SchParameterWrapperCollection NetClasses => NetRelatedDataObject.NetClasses;

        public uint PhysicalColor
        {
            get => NetRelatedDataObject.PhysicalColor;
            set => NetRelatedDataObject.PhysicalColor = value;
        }

        public string PhysicalName => NetRelatedDataObject.PhysicalName;

        public string NetName => NetRelatedDataObject.NetName;

        public string DifferentialPair => NetRelatedDataObject.GetDifferentialPairName();

        public bool HighSpeed
        {
            get => NetRelatedDataObject.HighSpeed;
            set => NetRelatedDataObject.HighSpeed = value;
        }

        public double HighSpeedValue
        {
            get => NetRelatedDataObject.HighSpeedValue;
            set => NetRelatedDataObject.HighSpeedValue = value;
        }

        public bool PowerNet
        {
            get => NetRelatedDataObject.PowerNet;
            set => NetRelatedDataObject.PowerNet = value;
        }

        public double PowerNetValue
        {
            get => NetRelatedDataObject.PowerNetValue;
            set => NetRelatedDataObject.PowerNetValue = value;
        }

        public bool IsReadOnly => NetRelatedDataObject.IsReadOnly;

        public bool IsPhysicalColorReadOnly => NetRelatedDataObject.IsPhysicalColorReadOnly;

        public SchParameterWrapper AddParameter(string name, string value) => NetRelatedDataObject.AddParameter(name, value);

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter) => NetRelatedDataObject.AddParameterCopy(parameter);

        public bool EditRule(SchParameterWrapper parameter) => NetRelatedDataObject.EditRule(parameter);

        public void RemoveWrapper(SchParameterWrapper wrapper) => NetRelatedDataObject.RemoveWrapper(wrapper);

        /// <summary>
        /// Whether the net's rules were handed to the Constraint Manager, which then owns them; no part
        /// of this program imports them, so a wire is never locked by it.
        /// </summary>
        public bool IsLocketByImportToConstraintManager => false;

        /// <summary>
        /// The net's Constraint Manager rules. They are read through the constraint data object
        /// (SchConstraintsRelatedDataObject), which is not built, so the list stays empty and can't be edited.
        /// </summary>
        public ConstraintParameterWrapperCollection ConstraintNetProperties => constraintNetProperties ??= new ConstraintParameterWrapperCollection(new[] { this });

        private ConstraintParameterWrapperCollection constraintNetProperties;

        /// <summary>
        /// Adding a rule needs the constraint data object as well; with the list not editable nothing
        /// calls this, and no rule is made.
        /// </summary>
        public ConstraintRuleWrapper AddOrUpdateConstraintRule(ConstraintRuleWrapper constraintRuleWrapper) => null;

        public bool IsConstraintClassNameValid(string className) => NetRelatedDataObject.IsConstraintClassNameValid(className);
    }
}
