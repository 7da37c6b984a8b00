/*
 * Keeps a schematic object's constraint data (clearance matrix entries, rules, net classes,
 * differential pairs and their classes) as a collection of editable wrappers, and applies edits to
 * it. Subclasses supply the constraint source and the parameter set it belongs to. Each edit runs
 * inside InvokeDomainMethod, which opens a transaction and sends robot-manager messages around the
 * change. InitializeConstraintData is called after each add, update or removal so that
 * ConstraintNetProperties is rebuilt from the source.
 */
using System;
using System.Text;
using Melnotro.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.Interfaces;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Interfaces.Extenstions;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.ConstraintProperties;
using RT_PCB;
using RT_SchConstraintsManager;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects
{
    public abstract class SchConstraintsRelatedDataObject :
        BaseSchDataObject,
        ISchConstraintGroupEditDataObject
    {
        /// <summary>
        /// Graphical object whose data this is. It is passed to every rebuilt collection and
        /// supplies the measurement system when rule parameters are decoded; the parameterless
        /// constructor leaves it null.
        /// </summary>
        private readonly SchGraphicalObjectDataObject ownerObject;

        protected abstract ConstraintPropertiesAdapter ConstraintProperties { get; }

        public abstract ISch_ParameterSet OwnerParameterSet { get; }
        public ConstraintParameterWrapperCollection ConstraintNetProperties { get; private set; }
        /// <summary>
        /// The as-cast gives null when the owner is null or is not an ISch_BasicContainer, and then
        /// no document is returned.
        /// </summary>
        protected override ISch_Document Document => (this.ownerObject as ISch_BasicContainer)?.GetState_OwnerSchDocument();

        protected SchConstraintsRelatedDataObject()
        {

        }

        protected SchConstraintsRelatedDataObject(SchGraphicalObjectDataObject ownerObject)
        {
            this.ownerObject = ownerObject;
        }
        /// <summary>
        /// Returns a new wrapper for the stored constraint, not the instance held in
        /// ConstraintNetProperties, or null when nothing was stored; the collection is rebuilt in
        /// either case.
        /// </summary>
        public ConstraintRuleWrapper AddOrUpdateConstraintRule(ConstraintRuleWrapper constraintRuleWrapper)
        {
            // Clearance matrix rules are refused here: null comes back and the collection is not
            // rebuilt.
            if (constraintRuleWrapper?.IsClearanceMatrixRule ?? false)
            {
                return null;
            }

            ISchConstraint resultConstraint = null;

            this.InvokeDomainMethod(() =>
            {
                // A null wrapper means a new rule: it gets a fresh Guid string as its name and the
                // kind text "Undefined". Otherwise the existing constraint is decoded.
                var parameters = constraintRuleWrapper == null ?
                    SchHelper.DecodeRuleParameters(Guid.NewGuid().ToString(), "Undefined", string.Empty,
                        this.ownerObject.MeasurementSystem, out StringBuilder errors) :
                    SchHelper.DecodeRuleParameters(constraintRuleWrapper.SchConstraint,
                        this.ownerObject.MeasurementSystem, out errors);

                parameters.SetParameters(errors.ToString());

                // Each early return leaves resultConstraint null, so the caller gets null, but the
                // transaction still closes normally.
                if (parameters.Count == 0)
                {
                    return;
                }

                SchHelper.UpdateRuleString(parameters, out string newRuleName, out string newRuleScope);

                var nameParam = parameters.FindParameter("Name");
                if (nameParam == null)
                {
                    return;
                }

                var ruleKindParam = parameters.FindParameter("RuleKind");

                if (ruleKindParam == null)
                {
                    return;
                }

                // RuleKind is stored as text; a value with no entry in StringToRuleKinds stops the
                // update.
                if (!SchHelper.StringToRuleKinds.TryGetValue(ruleKindParam.Value, out var ruleKind))
                {
                    return;
                }

                // Name and RuleKind have already been read, so removing the parameters the
                // constraint manager does not need only changes the text serialized below.
                SchHelper.ConstraintManagerNonRequiredParametersNames.ForEach(parameters.RemoveParameter);
                
                // A result that is not an ISchConstraint, including null, counts as a failed
                // update.
                if(!(this.ConstraintProperties.AddOrUpdateConstraintRule(
                        newRuleName,
                        (int)ruleKind,
                        nameParam.Value,
                        newRuleScope,
                        parameters.ToString()) is ISchConstraint constraint))
                {
                    return;
                }

                resultConstraint = constraint;
            }
            );

            // Rebuilt after the transaction has ended, so the new collection reflects the
            // committed state.
            this.InitializeConstraintData();

            return resultConstraint is null ?
                null :
                this.WrapConstraintRule(resultConstraint);

        }

        /// <summary>
        /// Only rule wrappers can be removed; any other wrapper type, or null, is ignored without
        /// opening a transaction.
        /// </summary>
        public void RemoveWrapper(IConstraintParameter wrapper)
        {
            if (!(wrapper is ConstraintRuleWrapper constraintRulewrapper))
            {
                return;
            }

            this.InvokeDomainMethod(() =>
                this.ConstraintProperties.RemoveConstraintRule(constraintRulewrapper.SchConstraint));
            this.InitializeConstraintData();
        }

        /// <summary>
        /// Reads without a transaction. Unmatched wrapper types and null give false.
        /// </summary>
        public bool GetConstraintObjectVisibility(IConstraintParameter wrapper)
        {
            switch (wrapper)
            {
                case ConstraintRuleWrapper constraintRulewrapper:
                    return this.ConstraintProperties.GetConstraintObjectVisibility(constraintRulewrapper.SchConstraint);
                case ConstraintDifferentialPairWrapper diffPairwrapper:
                    return this.ConstraintProperties.GetConstraintObjectVisibility(diffPairwrapper.SchConstraintDifferentialPair);
                case ConstraintClassWrapper constraintClassWrapper:
                    return this.ConstraintProperties.GetConstraintObjectVisibility(constraintClassWrapper.SchConstraintClass);
            }

            return false;
        }
        /// <summary>
        /// The transaction is opened even when the wrapper type matches no case, in which case
        /// nothing is changed.
        /// </summary>
        public void SetConstraintObjectVisibility(IConstraintParameter wrapper, bool isVisible)
        {
            this.InvokeDomainMethod(() =>
            {
                switch (wrapper)
                {
                    case ConstraintRuleWrapper constraintRulewrapper:
                        this.ConstraintProperties.SetConstraintObjectVisibility(constraintRulewrapper.SchConstraint, isVisible);
                        break;
                    case ConstraintDifferentialPairWrapper diffPairwrapper:
                        this.ConstraintProperties.SetConstraintObjectVisibility(diffPairwrapper.SchConstraintDifferentialPair, isVisible);
                        break;
                    case ConstraintClassWrapper constraintClassWrapper:
                        this.ConstraintProperties.SetConstraintObjectVisibility(constraintClassWrapper.SchConstraintClass, isVisible);
                        break;
                }
            });
        }

        /// <summary>
        /// Only class and differential-pair wrappers can be renamed; any other type returns false
        /// without a transaction. The collection is not rebuilt after a rename.
        /// </summary>
        public bool SetConstraintClassName(IConstraintParameter constraintParameterWrapper, string newClassName)
        {
            bool result = false;
            switch (constraintParameterWrapper)
            {
                case ConstraintClassWrapper constraintClassWrapper:

                    this.InvokeDomainMethod(() =>
                    {
                        result = this.ConstraintProperties.SetConstraintClassName(constraintClassWrapper.SchConstraintClass, newClassName);
                    });

                    break;
                case ConstraintDifferentialPairWrapper constraintDifferentialPair:

                    this.InvokeDomainMethod(() =>
                    {
                        result = this.ConstraintProperties.SetConstraintClassName(constraintDifferentialPair.SchConstraintDifferentialPair, newClassName);
                    });
                    break;
            }
            
            return result;
        }

        public bool IsConstraintClassNameValid(string className)
        {
            return this.ConstraintProperties.IsConstraintClassNameValid(className);
        }
        
        public override DataObjectDomain GetDomain()
        {
            return DataObjectDomain.DigitalHarness;
        }
        /// <summary>
        /// Replaces the whole collection on each call. The five groups are added in a fixed order:
        /// clearance matrix, rules, net classes, differential pairs, differential pair classes.
        /// </summary>
        protected void InitializeConstraintData()
        {

            this.ConstraintNetProperties =
                new ConstraintParameterWrapperCollection(new[] { this.ownerObject })
                {
                    // Editing is allowed only when the subclass reports an owning parameter set.
                    CanEditConstrainParameters = this.OwnerParameterSet != null
                };

            // Without a constraint source the new collection stays empty and keeps its default
            // data scope.
            if(this.ConstraintProperties is null)
            {
                return;
            }

            this.ConstraintNetProperties.DataScope = this.ConstraintProperties.GetDataScope();

            //Clearance matrix constraints
            {
                var constraintsCount = this.ConstraintProperties.GetConstraintClearancesMatrixConstraintsCount();
                for (int i = 0; i < constraintsCount; i++)
                {
                    var wrapper = this.WrapConstraintRule(this.ConstraintProperties.GetConstraintClearancesMatrixConstraint(i));
                    this.ConstraintNetProperties.Add(wrapper);
                }
            }

            //Constraint rules
            {
                var constraintsCount = this.ConstraintProperties.GetConstraintRulesCount();
                for (int i = 0; i < constraintsCount; i++)
                {
                    var wrapper = this.WrapConstraintRule(this.ConstraintProperties.GetConstraintRule(i));
                    this.ConstraintNetProperties.Add(wrapper);
                }
            }

            //Net classes
            {
                var constraintsCount = this.ConstraintProperties.GetConstraintNetClassesCount();
                for (int i = 0; i < constraintsCount; i++)
                {
                    var wrapper = this.WrapConstraintClass(this.ConstraintProperties.GetConstraintNetClass(i));
                    this.ConstraintNetProperties.Add(wrapper);
                }
            }

            //Differential pairs
            {
                var constraintsCount = this.ConstraintProperties.GetConstraintDiffPairsCount();
                for (int i = 0; i < constraintsCount; i++)
                {
                    var wrapper = this.WrapConstraintDifferentialPair(this.ConstraintProperties.GetConstraintDiffPair(i));
                    this.ConstraintNetProperties.Add(wrapper);
                }
            }

            //Differential pair classes
            {
                var constraintsCount = this.ConstraintProperties.GetConstraintDiffPairClassesCount();
                for (int i = 0; i < constraintsCount; i++)
                {
                    var wrapper = this.WrapConstraintClass(this.ConstraintProperties.GetConstraintDiffPairClass(i));
                    this.ConstraintNetProperties.Add(wrapper);
                }
            }
        }

        private ConstraintRuleWrapper WrapConstraintRule(ISchConstraint schConstraint)
        {
            return new ConstraintRuleWrapper(schConstraint, this);
        }

        private ConstraintClassWrapper WrapConstraintClass(ISchConstraintClass schConstraintClass)
        {
            return new ConstraintClassWrapper(schConstraintClass, this);
        }

        private ConstraintDifferentialPairWrapper WrapConstraintDifferentialPair(ISchConstraintDifferentialPair schConstraintDifferentialPair)
        {
            return new ConstraintDifferentialPairWrapper(schConstraintDifferentialPair, this);
        }

        /// <summary>
        /// The wrapping order is: begin transaction, pre-process, message 2, the action, message 3,
        /// post-process, end transaction. The nested finally blocks make sure message 3 and the
        /// closing steps still run if the action throws. The robot manager is released when the
        /// using block exits.
        /// </summary>
        public override void InvokeDomainMethod(Action method)
        {
            var robotManager = SchIntf.GetState_RobotManager();
            using (new Melnotro.Edp.Classes.Utils.ComObjectReleaser(robotManager))
            {
                this.DoBeginTransaction();
                
                SchProcessControl?.PreProcess(null, null);

                try
                {
                    robotManager.SendMessage(this.OwnerParameterSet, null, 2, null);

                    try
                    {
                        method();
                    }
                    finally
                    {
                        robotManager.SendMessage(this.OwnerParameterSet, null, 3, null);
                    }
                }
                finally
                {
                    SchProcessControl?.PostProcess(null, null);
                    this.DoEndTransaction();
                }
            }
        }
    }
}
