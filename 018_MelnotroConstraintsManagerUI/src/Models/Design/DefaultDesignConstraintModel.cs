/*
 * A design row that always reports itself as the default constraint. The base constructor builds
 * the row and its rules from the source constraint, and this constructor then marks every one of
 * those rules as default.
 */
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Comparison.Implementation;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;

namespace Melnotro.ConstraintsManager.UI.Models.Design
{
    /// <summary>The row of the document's default constraint: only its name and constraint set can be edited.</summary>
    public class DefaultDesignConstraintModel : DesignConstraintModel
    {
        public DefaultDesignConstraintModel(ConstraintsType constraintsType, IScopeGroupData sourceScopeGroup,
            IConstraintData source, IEditingService editingService, IComparisonService comparisonService,
            IValidationService validationService, IViolationService violationService, INavigationService navigationService,
            IDialogsProvider dialogsProvider, IAnalyticsService analyticsService)
            : base(constraintsType, sourceScopeGroup, source, editingService, comparisonService, validationService,
                violationService, navigationService, dialogsProvider, analyticsService)
        {
            // This loop runs only after the base constructor has filled Rules, so it reaches every
            // rule built for the row.
            foreach (var rule in Rules)
                rule.IsDefault = true;
        }

        /// <summary>
        /// The override holds true for every instance, whatever the source constraint contains.
        /// </summary>
        public override bool IsDefault => true;
    }
}
