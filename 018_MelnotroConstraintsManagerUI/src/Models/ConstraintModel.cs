using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.UI.Models.Events;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;
using Melnotro.Controls.Wpf;

namespace Melnotro.ConstraintsManager.UI.Models
{
    /// <summary>
    /// A row of any constraints grid, as the grids' cell templates tell its kind.
    /// </summary>
    public abstract class ConstraintModel : NotifyPropertyChangedBase
    {
        /// <summary>True for a grid's own row that is no constraint of the document, such as the row that adds one.</summary>
        public virtual bool IsCustomModel => false;
    }

    /// <summary>
    /// A row of a constraints grid: one constraint of the document and its rules, one rule a rule type.
    /// </summary>
    public abstract class ConstraintModel<T> : ConstraintModel, IComparable where T : ConstraintModel<T>
    {
        private readonly List<BaseRule> rules = new List<BaseRule>();
        private string name;

        protected ConstraintModel(IConstraintData source, IEditingService editingService,
            IValidationService validationService, IViolationService violationService)
        {
            Source = source;
            EditingService = editingService;
            ValidationService = validationService;
            ViolationService = violationService;
            foreach (var ruleData in source?.Rules ?? Enumerable.Empty<IRuleData>())
            {
                if (!FindRule(ruleData.RuleType, out var rule))
                {
                    rule = new BaseRule(ruleData.RuleType);
                    AddRule(rule);
                }

                OnRuleDataAddedToSource(ruleData, rule, true);
            }
        }

        public IConstraintData Source { get; private set; }

        public virtual void SetSource(IConstraintData data)
        {
            Source = data;
            ValidationResultsChangedNotification();
        }

        /// <summary>The findings of the last validation about this constraint.</summary>
        public IReadOnlyList<IValidationConclusion> ValidationResults =>
            Source == null ? null : ValidationService?.GetValidationResults(Source);

        public IReadOnlyList<IViolationResult> Violations { get; private set; }

        protected virtual void ValidationResultsChangedNotification()
        {
            OnPropertyChanged(nameof(ValidationResults));
        }

        protected virtual IReadOnlyList<IViolationResult> GetViolations() => null;

        /// <summary>The board's violations changed: the row reads its own again.</summary>
        protected void DocumentViolationResultsChangedHandler(object sender, EventArgs args)
        {
            Violations = GetViolations();
            OnPropertyChanged(nameof(Violations));
        }

        protected void AddRule(BaseRule rule)
        {
            rule.RuleChanging += RuleChangingHandler;
            rules.Add(rule);
        }

        public IEditingService EditingService { get; }

        public IValidationService ValidationService { get; }

        public IViolationService ViolationService { get; }

        public new IReadOnlyList<BaseRule> Rules => rules;

        public virtual string Name
        {
            get => name;
            set => Set(ref name, value);
        }

        public virtual int VisualOrder => 0;

        /// <summary>Rows sort by name in the invariant culture; anything else sorts first.</summary>
        public virtual int CompareTo(object obj) =>
            obj is T model ? string.Compare(Name, model.Name, StringComparison.InvariantCulture) : -1;

        public bool FindRule(RuleType ruleType, out BaseRule rule)
        {
            rule = rules.FirstOrDefault(r => r.GetRuleType() == ruleType);
            return rule != null;
        }

        protected virtual void OnRuleDataAddedToSource(IRuleData addedRuleData, BaseRule rule, bool setAsCurrent, string propertyName = null)
        {
            OnPropertyChanged(propertyName ?? nameof(Rules));
        }

        protected virtual void OnRuleDataRemovedFromSource(IRuleData removedRuleData, BaseRule rule)
        {
            OnPropertyChanged(nameof(Rules));
        }

        /// <summary>Runs before a rule of this model is edited; setting Cancel stops the edit.</summary>
        protected virtual void RuleChangingHandler(object sender, RuleChangingEventArgs args)
        {
            args.EditingService = EditingService;
        }
    }
}
