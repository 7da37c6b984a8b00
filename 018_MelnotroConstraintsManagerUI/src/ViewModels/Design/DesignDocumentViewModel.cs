/*
 * Builds and maintains the rows of the design grid. The constructor adds the existing constraints
 * in name order and then the empty row. AddConstraint and TryCreateConstraintClass insert new rows
 * at their sorted position and make them current. Every row, whether added at start or later, goes
 * through Subscribe, which relays the row's dialog, constraint-set and rule-change events as the
 * grid's own. The service fields exist so that rows made later get the same dependencies as the
 * first ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Messaging.Interfaces;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Comparison.Implementation;
using Melnotro.ConstraintsManager.Implementation.DataModel;
using Melnotro.ConstraintsManager.Infrastructure.ViewModels;
using Melnotro.ConstraintsManager.UI.Models.Design;
using Melnotro.ConstraintsManager.UI.Models.Events;
using Melnotro.ConstraintsManager.UI.Services;
using NavigationEventArgs = Melnotro.ConstraintsManager.UI.Models.Events.NavigationEventArgs;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;

namespace Melnotro.ConstraintsManager.UI.ViewModels.Design
{
    /// <summary>
    /// The design grid of a constraints document: one row a constraint of the given type, sorted by name, and the
    /// empty row at the end that adds new ones. Rule and dialog events of the rows are handed on to the grid.
    /// </summary>
    public class DesignDocumentViewModel : BaseItemsViewModel<DesignConstraintModel>
    {
        /// <summary>
        /// These fields are kept only so that InsertModel can build new rows with the same services
        /// the constructor used.
        /// </summary>
        private readonly ConstraintsType constraintsType;
        private readonly IEditingService editingService;
        private readonly IComparisonService comparisonService;
        private readonly IValidationService validationService;
        private readonly IViolationService violationService;
        private readonly INavigationService navigationService;
        private readonly IDialogsProvider dialogsProvider;
        private readonly IAnalyticsService analyticsService;

        public DesignDocumentViewModel(ConstraintsType constraintsType, IEnumerable<IConstraintData> constraints,
            IEditingService editingService, IComparisonService comparisonService, IValidationService validationService,
            IViolationService violationService, INavigationService navigationService, IDialogsProvider dialogsProvider,
            IAnalyticsService analyticsService, IMessenger messenger)
            : base(messenger)
        {
            this.constraintsType = constraintsType;
            this.editingService = editingService;
            this.comparisonService = comparisonService;
            this.validationService = validationService;
            this.violationService = violationService;
            this.navigationService = navigationService;
            this.dialogsProvider = dialogsProvider;
            this.analyticsService = analyticsService;

            // StringComparer.InvariantCulture orders a null scope-group name before any other
            // name, so constraints without a scope group come first.
            foreach (var constraint in constraints.OrderBy(c => c.ScopeGroup?.Name, StringComparer.InvariantCulture))
            {
                AddModel(new DesignConstraintModel(constraintsType, constraint.ScopeGroup, constraint, editingService,
                    comparisonService, validationService, violationService, navigationService, dialogsProvider,
                    analyticsService));
            }

            // The empty row is appended last; InsertModel depends on the list being sorted with
            // this row at the end.
            AddModel(new EmptyDesignConstraintModel(constraintsType, constraintsType.IsClass, 0, editingService,
                comparisonService, validationService, violationService, navigationService, dialogsProvider,
                analyticsService));
        }

        /// <summary>
        /// Subscribe relays RuleChanged, ShownDialog and LinkedRuleChanged from the rows.
        /// AddConstraint raises AddingConstraint, and TryCreateConstraintClass raises
        /// AddedConstraintExternal.
        /// </summary>
        public event EventHandler<RuleChangedEvengArg> RuleChanged;
        public event EventHandler<NavigationEventArgs> NavigateToConstraint;
        public event EventHandler<ShownDialogEventArgs> ShownDialog;
        public event EventHandler<NavigationToRuleEventArgs> NavigateToRule;
        public event EventHandler<LinkedRuleChangedEventArgs> LinkedRuleChanged;
        public event EventHandler<EventArgs> AddingConstraint;
        public event EventHandler<EventArgs> AddedConstraintExternal;
        public event EventHandler<EventArgs> UnitSystemChanged;
        public event EventHandler<EventArgs> EndUpdateColumns;
        public event EventHandler<EventArgs> RuleDefaultValuesChanged;

        /// <summary>Adds a row for the scope picked in the empty row; a scope that has a row already is selected instead.</summary>
        public void AddConstraint(IScopeGroupData scope)
        {
            // The static Equals treats two null scopes as equal. The pattern match also rejects
            // the null that FirstOrDefault returns when no row matches.
            if (Items.FirstOrDefault(m => !(m is EmptyDesignConstraintModel) && Equals(m.ScopeGroupData, scope)) is DesignConstraintModel existing)
            {
                CurrentItem = existing;
                return;
            }

            // This event is raised before the row is inserted, so listeners still see the grid as
            // it was.
            AddingConstraint?.Invoke(this, EventArgs.Empty);
            // The new row has no source constraint yet; it is built from the scope alone.
            CurrentItem = InsertModel(constraintsType, scope);
        }

        /// <summary>Adds a row for a new class named className; false when a class of that name is listed already.</summary>
        public bool TryCreateConstraintClass(ConstraintsType type, string className)
        {
            // Names are compared with ordinal, case-sensitive ==, so "Net" and "net" count as
            // different classes. Only class rows count, so a non-class row with the same name does
            // not block creation.
            if (Items.Any(m => m.IsClass && !(m is EmptyDesignConstraintModel) && m.Name == className))
                return false;

            // The new scope group carries only the name. AddedConstraintExternal fires after the
            // row has become current.
            CurrentItem = InsertModel(type, new ScopeGroupData { Name = className });
            AddedConstraintExternal?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private DesignConstraintModel InsertModel(ConstraintsType type, IScopeGroupData scope)
        {
            var model = new DesignConstraintModel(type, scope, null, editingService, comparisonService,
                validationService, violationService, navigationService, dialogsProvider, analyticsService);
            // The name is settled first because the sorted position below is found from it.
            model.ActualizeName();
            // Rows keep their order by name; the empty rows stay last.
            var index = Items.TakeWhile(m => m.CompareTo(model) < 0).Count();
            Items.Insert(index, model);
            // The row is subscribed after it is inserted. Without this call, its rule and dialog
            // events would never reach the grid.
            Subscribe(model);
            return model;
        }

        /// <summary>
        /// AddModel appends without sorting. That is only correct in the constructor, where the
        /// input has already been ordered and the empty row comes last.
        /// </summary>
        private void AddModel(DesignConstraintModel model)
        {
            model.ActualizeName();
            Items.Add(model);
            Subscribe(model);
        }

        private void Subscribe(DesignConstraintModel model)
        {
            // Each relay raises the event with the grid as sender. LinkedRuleChanged carries the
            // originating row inside its event args instead.
            model.ShownDialog += (sender, args) => ShownDialog?.Invoke(this, args);
            model.ConstraintSetChanged += (sender, args) => LinkedRuleChanged?.Invoke(this, new LinkedRuleChangedEventArgs(sender));
            // Only the rules the row holds at this moment are hooked.
            foreach (var rule in model.Rules)
            {
                // The row's own handler runs first and may cancel the change; only a change that goes on is told.
                rule.RuleChanging += (sender, args) =>
                {
                    if (!args.Cancel)
                        RuleChanged?.Invoke(this, new RuleChangedEvengArg(args.Rule));
                };
            }
        }
    }
}
