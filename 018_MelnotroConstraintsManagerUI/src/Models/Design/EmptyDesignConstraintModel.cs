/*
 * A placeholder design row per group, with no scope group and no source, whose class, read-only
 * flag and visual order are fixed at construction.
 */
using System;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Comparison.Implementation;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;

namespace Melnotro.ConstraintsManager.UI.Models.Design
{
    public class EmptyDesignConstraintModel : DesignConstraintModel
    {
        private readonly int visualOrder;
        /// <summary>
        /// Orders placeholder rows near the end of the visual order; for group 2, visualOrder is
        /// Int32.MaxValue - 3.
        /// </summary>
        private readonly int startVisualOrder = Int32.MaxValue - 5;

        public EmptyDesignConstraintModel(ConstraintsType constraintsType, bool isClass, int groupNumber,
            IEditingService editingService, IComparisonService comparisonService, IValidationService validationService,
            IViolationService violationService, INavigationService navigationService, IDialogsProvider dialogProvider,
            IAnalyticsService analyticsService, bool isReadOnly = false)
            : base(constraintsType, null, null, editingService, comparisonService, validationService, violationService,
                navigationService, dialogProvider, analyticsService)
        {
            IsClass = isClass;
            GroupNumber = groupNumber;
            visualOrder = startVisualOrder + groupNumber;
            IsReadOnly = isReadOnly;
        }

        public int GroupNumber { get; }

        public override bool IsCustomModel => true;
        public override bool IsReadOnly { get; }
        public override bool IsClass { get; }
        public override int VisualOrder => visualOrder;

        /// <summary>
        /// Placeholders compare equal to each other, sort after every other design row, and sort
        /// before null and any other kind of object.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (obj == null)
                return -1;

            return obj is EmptyDesignConstraintModel ? 0 : obj is DesignConstraintModel ? 1 : -1;
        }
    }
}
