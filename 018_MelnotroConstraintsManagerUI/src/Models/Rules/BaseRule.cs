using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.UI.Models.Events;
using Melnotro.Controls.Wpf;

namespace Melnotro.ConstraintsManager.UI.Models.Rules
{
    /// <summary>
    /// The rule of one rule type in a constraint row: its rule datas, the current one, and the link of its values to a
    /// constraint set's rule (the template).
    /// </summary>
    public class BaseRule : NotifyPropertyChangedBase
    {
        private readonly RuleType ruleType;
        private readonly List<IRuleData> ruleDatas = new List<IRuleData>();
        private readonly List<RuleDataModel> ruleDataModels = new List<RuleDataModel>();
        private IRuleData template;
        private string ruleValues;

        public BaseRule(RuleType ruleType)
        {
            this.ruleType = ruleType;
        }

        public event EventHandler<RuleChangingEventArgs> RuleChanging;

        public IRuleData RuleData { get; private set; }

        public int NumberRuleDatas => ruleDatas.Count;

        public IReadOnlyList<RuleDataModel> RuleDataModels => ruleDataModels;

        /// <summary>Writes the priority to the rule data; the row reads it back from the change message.</summary>
        public uint InternalPriority
        {
            get => RuleData?.InternalPriority ?? 0;
            set => SetInternalPriority(value);
        }

        public void SetInternalPriority(uint value)
        {
            if (RuleData != null)
                RuleData.InternalPriority = value;
        }

        public bool IsTemplateUsed => template != null;

        /// <summary>True while an edit of several steps runs; IsStartRuleChanging only at its first step.</summary>
        public bool IsRuleChanging { get; set; }

        public bool IsStartRuleChanging { get; set; }

        public bool IsRuleChangingCancel { get; set; }

        public bool AutoCreateRuleDataOnEditing { get; set; }

        public RuleType GetRuleType() => ruleType;

        /// <summary>The rule type's name, which the grids' templates are keyed by.</summary>
        public string Name => ruleType.ToString();

        /// <summary>True for a rule of the document's default constraint, which applies where no other does.</summary>
        public bool IsDefault { get; set; }

        public bool HasValidationErrors => HasConclusion(ConclusionKind.Error);

        public bool HasValidationWarnings => HasConclusion(ConclusionKind.Warning);

        private bool HasConclusion(ConclusionKind kind) =>
            ruleDataModels.Any(model => model.ValidationResults?.Any(conclusion => conclusion.Kind == kind) == true);

        public void AddRuleData(IRuleData ruleData, bool setAsCurrent)
        {
            ruleDatas.Add(ruleData);
            ruleDataModels.Add(new RuleDataModel(ruleData));
            if (setAsCurrent || RuleData == null)
                RuleData = ruleData;
            ResetRuleDescription();
        }

        public void RemoveRule(IRuleData ruleData)
        {
            ruleDatas.Remove(ruleData);
            ruleDataModels.RemoveAll(m => m.RuleData == ruleData);
            if (RuleData == ruleData)
                RuleData = ruleDatas.Count > 0 ? ruleDatas[0] : null;
            ResetRuleDescription();
        }

        /// <summary>
        /// Asks the row whether the rule may change, then runs the change in the row's transaction. False when the row
        /// cancelled it.
        /// </summary>
        public bool ChangeRule(Action change)
        {
            var args = new RuleChangingEventArgs(this);
            RuleChanging?.Invoke(this, args);
            if (args.Cancel)
                return false;

            args.DoInTransaction(change);
            ResetRuleDescription();
            return true;
        }

        public void ApplyRuleTemplate(IRuleData templateData, IConstraintData constraintData)
        {
            template = templateData;
            if (RuleData != null)
                RuleData.Template = templateData;
            ResetRuleDescription();
        }

        /// <summary>Ends the use of the template; keepTemplateData leaves its values on the rule data.</summary>
        public void ResetRuleTemplate(bool keepTemplateData)
        {
            template = null;
            if (!keepTemplateData && RuleData != null)
                RuleData.Template = null;
            ResetRuleDescription();
        }

        public void ResetDisplayValues()
        {
            OnPropertyChanged(nameof(RuleData));
        }

        public void ResetRuleDescription()
        {
            ruleValues = null;
        }

        /// <summary>The values of the rule data in use (the template's while it is used), separated by ';'.</summary>
        public string GetRuleValues()
        {
            if (ruleValues == null)
            {
                var values = new List<string>();
                var data = template ?? RuleData;
                foreach (var property in data?.GetType().GetProperties() ?? new System.Reflection.PropertyInfo[0])
                {
                    if (property.Name != nameof(IRuleData.Template) && property.GetIndexParameters().Length == 0)
                        values.Add(Convert.ToString(property.GetValue(data))?.ToLower());
                }

                ruleValues = string.Join(";", values);
            }

            return ruleValues;
        }

        public string GetRuleValue(string ruleProperty)
        {
            var data = template ?? RuleData;
            return Convert.ToString(data?.GetType().GetProperty(ruleProperty)?.GetValue(data)) ?? string.Empty;
        }
    }
}
