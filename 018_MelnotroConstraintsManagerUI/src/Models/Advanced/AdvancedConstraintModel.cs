/*
 * Wraps one advanced rule and its scope group as an editable grid row and keeps the row in step
 * with the document in both directions. Edits to Name, Priority and the two scope expressions are
 * sent to the editing service rather than stored directly. The fields are then refreshed when the
 * document reports the change back, through the scope group and rule data listeners. The cached
 * description string from GetRuleValues is dropped whenever a rule, scope or name change arrives,
 * so the next call rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Implementation.DataModel;
using Melnotro.ConstraintsManager.UI.Models.Presenters;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.Infrastructure.Commands.Implementation;
using Melnotro.Infrastructure.Commands.Messages;
using Messaging.Messages;

namespace Melnotro.ConstraintsManager.UI.Models.Advanced
{
    public class AdvancedConstraintModel : ConstraintModel<AdvancedConstraintModel>
    {
        /// <summary>
        /// First rule data model of the current rule; its validation event is the one this row
        /// relays as ConstraintValidationResults.
        /// </summary>
        private RuleDataModel ruleDataModel;

        private GridRulePresenter presenter;
        /// <summary>
        /// Cache for GetRuleValues; null means it must be rebuilt.
        /// </summary>
        private string modelDescription;
        private BaseRule rule;
        private string internalName;
        private uint priority;
        private AdvancedScopeExpressionModel fromScope;
        private AdvancedScopeExpressionModel toScope;

        public event EventHandler<PropertyChangedEventArgs> FromScopePropertyChanged;
        public event EventHandler<PropertyChangedEventArgs> ToScopePropertyChanged;

        public AdvancedConstraintModel(IConstraintData source, IEditingService editingService, IValidationService validationService,
            Violation.IViolationService violationService)
            : base(source, editingService, validationService, violationService)
        {
        }

        /// <summary>
        /// Rule is assigned first so its listeners are in place before the name and priority are
        /// read.
        /// </summary>
        public AdvancedConstraintModel(IConstraintData source, IEditingService editingService,
            IValidationService validationService, Violation.IViolationService violationService, BaseRule baseRule)
            : base(source, editingService, validationService, violationService)
        {
            Rule = baseRule;
            internalName = source?.ScopeGroup?.Name;
            priority = baseRule.InternalPriority;
            AddRule(baseRule);
            // The base violation handler is run once directly, as if results had changed, so the
            // row starts with the rule's current violations.
            if (Rule != null)
                DocumentViolationResultsChangedHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The listener is removed from the old scope group before base.SetSource replaces Source
        /// and added to the new one afterwards; the other order would leave the row subscribed to
        /// the old group or not subscribed at all.
        /// </summary>
        public override void SetSource(IConstraintData data)
        {
            if (Source?.ScopeGroup != null)
            {
                EditingService.DocumentContext.RemoveListener<IObjectPropertiesChangeMessage>(this, Source.ScopeGroup, SourceScopeGroupPropertiesChangedHandler);
            }

            base.SetSource(data);

            if (Source?.ScopeGroup != null)
            {
                EditingService.DocumentContext.AddListener<IObjectPropertiesChangeMessage>(this, Source.ScopeGroup, SourceScopeGroupPropertiesChangedHandler);
            }
        }

        private void RaiseFromScopePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            FromScopePropertyChanged?.Invoke(sender, args);
        }

        private void RaiseToScopePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            ToScopePropertyChanged?.Invoke(sender, args);
        }

        private void SourceScopeGroupPropertiesChangedHandler(IObjectPropertiesChangeMessage message)
        {
            // A local function, so the cast happens only when the Name property actually changed.
            IScopeGroupData ChangedObject() => (IScopeGroupData)message.Object;

            if (message.IsPropertyChanged(nameof(ScopeGroupData.Name)))
                SetName(ChangedObject().Name);
        }

        /// <summary>
        /// Rule data changes keep the name and priority fields in step; the Priority setter relies
        /// on this handler to update its field.
        /// </summary>
        private void RuleDataPropertiesChangedHandler(IObjectPropertiesChangeMessage message)
        {
            IRuleData ChangedRuleData() => (IRuleData)message.Object;

            modelDescription = null;

            // nameof here yields "Name", which matches the rule data's Name property as well.
            if (message.IsPropertyChanged(nameof(ScopeGroupData.Name)))
                SetName(ChangedRuleData().Name);

            if (message.IsPropertyChanged(nameof(IRuleData.InternalPriority)))
            {
                priority = ChangedRuleData().InternalPriority;
                OnPropertyChanged(nameof(Priority));
            }
        }

        /// <summary>
        /// Forwards scope changes to FromScopePropertyChanged and revalidates the constraint's
        /// expressions only when the Expression property itself changed, and only when a source
        /// exists.
        /// </summary>
        private void FromScopePropertyChangedHandler(object sender, PropertyChangedEventArgs args)
        {
            modelDescription = null;
            RaiseFromScopePropertyChanged(sender, args);
            if (Source != null && args.PropertyName == nameof(AdvancedScopeExpressionModel.Expression))
                ValidationService?.ValidateConstraint(Source, ValidationKind.Expression);
        }

        private void ToScopePropertyChangedHandler(object sender, PropertyChangedEventArgs args)
        {
            modelDescription = null;
            RaiseToScopePropertyChanged(sender, args);
            if (Source != null && args.PropertyName == nameof(AdvancedScopeExpressionModel.Expression))
                ValidationService?.ValidateConstraint(Source, ValidationKind.Expression);
        }

        /// <summary>
        /// Swapping the rule moves the validation subscription from the old first rule data model
        /// to the new one, so only one model's events reach OnRuleValidationStateChanged.
        /// </summary>
        public BaseRule Rule
        {
            get { return rule; }
            set
            {
                if (ruleDataModel != null)
                    ruleDataModel.RuleValidationStateChanged -= OnRuleValidationStateChanged;

                rule = value;
                ruleDataModel = value?.RuleDataModels?.FirstOrDefault();

                if (ruleDataModel != null)
                    ruleDataModel.RuleValidationStateChanged += OnRuleValidationStateChanged;

                EditingService.DocumentContext.AddListener<IObjectPropertiesChangeMessage>(this, rule.RuleData, RuleDataPropertiesChangedHandler);
            }
        }

        private void OnRuleValidationStateChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(ConstraintValidationResults));
        }

        protected override void ValidationResultsChangedNotification()
        {
            base.ValidationResultsChangedNotification();
            OnPropertyChanged(nameof(ConstraintValidationResults));
        }

        protected override IReadOnlyList<Violation.IViolationResult> GetViolations()
        {
            if (Rule == null)
                return null;

            return ViolationService.GetViolations(Rule.RuleData);
        }


        public ConstraintValidationResult ConstraintValidationResults
        {
            get { return GetRuleDataValidationResults(); }
        }

        /// <summary>
        /// Combines the row's own validation results with those of the first rule data model, which
        /// are null when the rule has none.
        /// </summary>
        private ConstraintValidationResult GetRuleDataValidationResults()
        {
            return new ConstraintValidationResult(ValidationResults, ruleDataModel?.ValidationResults);
        }

        /// <summary>
        /// The setter writes the new name to both the scope group and the rule data in one
        /// transaction; internalName is not set here but by SetName when the change messages
        /// arrive.
        /// </summary>
        public override string Name
        {
            get { return internalName; }
            set
            {
                if (internalName == value) return;

                OnPropertyChanging(nameof(Name));

                EditingService.DoInTransaction(() =>
                {
                    EditingService.SetProperty(Source.ScopeGroup, value, obj => obj.Name);
                    EditingService.SetProperty(Rule.RuleData, value, obj => obj.Name);
                });
            }
        }

        /// <summary>
        /// Called from the change handlers; it raises PropertyChanged only when the name really
        /// differs.
        /// </summary>
        private void SetName(string value)
        {
            if (internalName == value) return;
            internalName = value;

            OnPropertyChanged(nameof(Name));
        }


        /// <summary>
        /// The setter only forwards to the rule; the priority field follows later through
        /// RuleDataPropertiesChangedHandler when InternalPriority is reported changed.
        /// </summary>
        public virtual uint Priority
        {
            get { return priority; }
            set
            {
                if (priority == value) return;

                Rule.InternalPriority = value;
            }
        }

        /// <summary>
        /// Unlike the Priority setter, this updates the field at once and then pushes the value to
        /// the rule.
        /// </summary>
        public void SetPriority(uint value)
        {
            SetAndRun(ref priority, value, () =>
            {
                Rule.SetInternalPriority(value);
            });
        }

        #region Additional properties

        /// <summary>
        /// The setter routes through the editing service with a forward action and a reverse
        /// action, and the reverse action restores the scope captured before the call.
        /// </summary>
        public virtual AdvancedScopeExpressionModel FromScope
        {
            get { return fromScope; }
            set
            {
                if (fromScope == value) return;
                OnPropertyChanging(nameof(FromScope));
                var oldFromScope = fromScope;
                EditingService.ExecuteWeakAction(this,
                    obj => obj.SetFromScope(value),
                    obj => obj.SetFromScope(oldFromScope));
            }
        }

        /// <summary>
        /// Moves the PropertyChanged subscription to the new scope, clears the cache and writes the
        /// scope's data to the scope group only when it differs. A null value detaches the scope
        /// and clears ScopeDataFrom.
        /// </summary>
        public virtual void SetFromScope(AdvancedScopeExpressionModel value)
        {
            if (fromScope == value) return;

            if (fromScope != null)
                fromScope.PropertyChanged -= FromScopePropertyChangedHandler;
            fromScope = value;
            modelDescription = null;
            if (fromScope != null)
                fromScope.PropertyChanged += FromScopePropertyChangedHandler;

            if (Source?.ScopeGroup != null)
            {
                if (Source.ScopeGroup.ScopeDataFrom != value?.Data)
                    Source.ScopeGroup.ScopeDataFrom = value?.Data;
            }

            OnPropertyChanged(nameof(FromScope));
        }

        /// <summary>
        /// The same pattern as FromScope, for the target scope.
        /// </summary>
        public virtual AdvancedScopeExpressionModel ToScope
        {
            get { return toScope; }
            set
            {
                if (toScope == value) return;
                OnPropertyChanging(nameof(ToScope));
                var oldToScope = toScope;
                EditingService.ExecuteWeakAction(this,
                    obj => obj.SetToScope(value),
                    obj => obj.SetToScope(oldToScope));
            }
        }

        /// <summary>
        /// The same pattern as SetFromScope: it moves the subscription, clears the cache and writes
        /// ScopeDataTo only when it differs.
        /// </summary>
        public virtual void SetToScope(AdvancedScopeExpressionModel value)
        {
            if (toScope == value) return;

            if (toScope != null)
                toScope.PropertyChanged -= ToScopePropertyChangedHandler;
            toScope = value;
            modelDescription = null;
            if (toScope != null)
                toScope.PropertyChanged += ToScopePropertyChangedHandler;

            if (Source?.ScopeGroup != null)
            {
                if (Source.ScopeGroup.ScopeDataTo != value?.Data)
                    Source.ScopeGroup.ScopeDataTo = value?.Data;
            }

            OnPropertyChanged(nameof(ToScope));
        }

        /// <summary>
        /// Null when no rule is attached.
        /// </summary>
        public virtual RuleType? Type => Rule?.RuleData.RuleType;

        #endregion

        public virtual bool IsManaged => false;

        /// <summary>
        /// Built on first use from the base Rules collection and reused afterwards.
        /// </summary>
        public GridRulePresenter Presenter => presenter ?? (presenter = new GridRulePresenter(Rules));

        public virtual string GroupName => "Advanced Rules";

        /// <summary>
        /// Builds a pipe-separated key of lowercased name, priority, from and to expressions and
        /// the rule's values, each followed by "|". For example, name "Gnd", priority 3, from "A",
        /// no to scope and rule values "x" give "gnd|3|A||x|". A null name still adds its "|".
        /// </summary>
        public string GetRuleValues()
        {
            if (modelDescription == null)
            {
                var sb = new StringBuilder(Name?.ToLower() + "|");
                sb.Append(Priority + "|");
                sb.Append((FromScope?.Expression ?? string.Empty) + "|");
                sb.Append((ToScope?.Expression ?? string.Empty) + "|");
                sb.Append((Rule?.GetRuleValues() ?? string.Empty) + "|");
                modelDescription = sb.ToString();
            }

            return modelDescription;
        }

        /// <summary>
        /// Known property names map to the row's own values; any other name is passed to the rule,
        /// and the result is an empty string when there is no rule or the rule returns null.
        /// </summary>
        public string GetRuleValue(string ruleProperty)
        {
            switch (ruleProperty)
            {
                case nameof(Priority):
                    return Priority.ToString();
                case nameof(Name):
                    return Name;
                case nameof(FromScope):
                    return FromScope?.Expression ?? string.Empty;
                case nameof(ToScope):
                    return ToScope?.Expression ?? string.Empty;
                default:
                    return Rule?.GetRuleValue(ruleProperty) ?? string.Empty;
            }
        }
    }
}
