/*
 * Pairs one rule data with the validation conclusions found for it, and tells listeners whenever
 * that list of conclusions is replaced.
 */
using System;
using System.Collections.Generic;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.UI.Models.Rules
{
    /// <summary>One rule data of a rule and the findings of its validation.</summary>
    public class RuleDataModel
    {
        private IReadOnlyList<IValidationConclusion> validationResults;

        public RuleDataModel(IRuleData ruleData)
        {
            RuleData = ruleData;
        }

        public event EventHandler RuleValidationStateChanged;

        public IRuleData RuleData { get; }

        public IReadOnlyList<IValidationConclusion> ValidationResults
        {
            get => validationResults;
            // Every assignment raises RuleValidationStateChanged, even when the same list or null
            // is set again, so listeners redraw without comparing old and new values.
            set
            {
                validationResults = value;
                RuleValidationStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
