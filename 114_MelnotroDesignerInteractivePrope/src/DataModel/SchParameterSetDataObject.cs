using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a parameter set (a directive), shown by its location. Its own
    /// parameters are split three ways: the "Rule" parameters are its rules, the class names
    /// ("ClassName", "CompClassName", "DifferentialPairClassName") its classes, and the others its
    /// parameters. A set with a "DifferentialPair" parameter is a differential pair directive. The
    /// rules the Constraint Manager holds for the directive come through its directive data object.
    /// </summary>
    public class SchParameterSetDataObject : SchParametrizedGroupDataObject
    {
        private const string DifferentialPairParameterName = "DifferentialPair";
        private static readonly string[] ClassParameterNames = { "ClassName", "CompClassName", "DifferentialPairClassName" };

        private SchParametrizedGroupDataObjectImplementation rules;
        private SchParametrizedGroupDataObjectImplementation classes;
        private SchDirectiveRelatedDataObject directive;

        public SchParameterSetDataObject() { }

        public SchParameterSetDataObject(ISch_ParameterSet parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eParameterSet;

        private new ISch_ParameterSet ParentObject => base.ParentObject as ISch_ParameterSet;

        protected override bool IsSupportedParameter(ISch_Parameter parameter) =>
            SchParameterHelper.GetParameterType(parameter) == ParameterType.Parameter && !IsClass(parameter);

        public override SchParameterWrapperCollection Rules => Reloaded(ref rules, parameter => SchParameterHelper.GetParameterType(parameter) == ParameterType.Rule);

        public SchParameterWrapperCollection Classes => Reloaded(ref classes, IsClass);

        public bool IsDifferentialPair =>
            SchHelper.GetAllParameters(ParentObject, true).Any(parameter => string.Equals(parameter.GetState_Name(), DifferentialPairParameterName, StringComparison.OrdinalIgnoreCase));

        public string Name
        {
            get => ParentObject?.GetState_Name();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Name(val), value);
                OnPropertyChanged(nameof(Name));
            }
        }

        public TRotationBy90 Rotation
        {
            get => ParentObject?.GetState_Orientation() ?? TRotationBy90.eRotate0;
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Orientation(val), value);
                OnPropertyChanged(nameof(Rotation));
            }
        }

        public TParameterSetStyle Style
        {
            get => ParentObject?.GetState_Style() ?? default;
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Style(val), value);
                OnPropertyChanged(nameof(Style));
            }
        }

        /// <summary>The Constraint Manager's rules, classes and differential pairs of the directive.</summary>
        public ConstraintParameterWrapperCollection ConstraintNetProperties => Directive.ConstraintNetProperties;

        public ConstraintRuleWrapper AddOrUpdateConstraintRule(ConstraintRuleWrapper constraintRuleWrapper) =>
            Directive.AddOrUpdateConstraintRule(constraintRuleWrapper);

        public bool IsConstraintClassNameValid(string className) => Directive.IsConstraintClassNameValid(className);

        private SchDirectiveRelatedDataObject Directive => directive ??= new SchDirectiveRelatedDataObject(this, ParentObject);

        private static bool IsClass(ISch_Parameter parameter) =>
            ClassParameterNames.Contains(parameter?.GetState_Name() ?? string.Empty, StringComparer.OrdinalIgnoreCase);

        /// <summary>The part of the set's parameters that the filter takes, read anew, as adding or deleting one changes it.</summary>
        private SchParameterWrapperCollection Reloaded(ref SchParametrizedGroupDataObjectImplementation group, Func<ISch_Parameter, bool> filter)
        {
            group ??= new SchParametrizedGroupDataObjectImplementation(this, ParentObject, filter);
            group.ReloadParameters();
            return group.Parameters;
        }
    }
}
