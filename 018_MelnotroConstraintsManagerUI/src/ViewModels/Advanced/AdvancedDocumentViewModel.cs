using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infrastructure.Messaging.Interfaces;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.Infrastructure.ViewModels;
using Melnotro.ConstraintsManager.UI.Models.Advanced;
using Melnotro.ConstraintsManager.UI.Models.Events;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;

namespace Melnotro.ConstraintsManager.UI.ViewModels.Advanced
{
    /// <summary>
    /// The advanced grid of a constraints document: one row a rule, in priority order, the basic rules that the design
    /// rows keep beside the advanced ones, and the empty row at the end. Rules are reordered and moved between basic and
    /// advanced by dragging them.
    /// </summary>
    public class AdvancedDocumentViewModel : BaseItemsViewModel<AdvancedConstraintModel>
    {
        private readonly IEditingService editingService;
        private readonly IValidationService validationService;
        private readonly IViolationService violationService;
        private readonly Func<IHelpWidgetService> helpWidgetService;
        private string searchString;

        /// <summary>
        /// advancedConstraints are the document's advanced rules, basicConstraints the rules of its design rows, and
        /// customScopes the named scope expressions a rule's scopes can name; helpWidgetService gives the editor's help tour.
        /// </summary>
        public AdvancedDocumentViewModel(IEnumerable<IConstraintData> advancedConstraints, IEnumerable<IConstraintData> basicConstraints,
            IEnumerable<ExpressionScopeData> customScopes, IEditingService editingService, IValidationService validationService,
            IViolationService violationService, Func<IHelpWidgetService> helpWidgetService, IMessenger messenger)
            : base(messenger)
        {
            this.editingService = editingService;
            this.validationService = validationService;
            this.violationService = violationService;
            this.helpWidgetService = helpWidgetService;
            AvailableCustomScopes = new ObservableCollection<AdvancedScopeExpressionModel>(
                customScopes.Select(scope => new AdvancedScopeExpressionModel(scope, editingService)));

            var rows = basicConstraints.SelectMany(constraint => CreateRows(constraint, true))
                .Concat(advancedConstraints.SelectMany(constraint => CreateRows(constraint, false)));
            foreach (var row in rows.OrderBy(row => row.Priority))
                AddRow(Items.Count, row);
            Items.Add(new EmptyAdvancedConstraintModel(editingService, validationService, violationService));

            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(CurrentItem))
                    CurrentItemChanged?.Invoke(this, new CurrentModelChangedEventArgs(CurrentItem));
            };
        }

        public event EventHandler<EventArgs> BeginUpdateColumns;
        public event EventHandler<EventArgs> EndUpdateColumns;
        public event EventHandler<EventArgs> UnitSystemChanged;
        public event EventHandler<EventArgs> BeginUpdateData;
        public event EventHandler<EventArgs> EndUpdateData;
        public event EventHandler<EventArgs> SearchStringChanged;
        public event EventHandler<ConstraintAddedEventArgs> ConstraintAdded;
        public event EventHandler<CurrentModelChangedEventArgs> CurrentItemChanged;
        public event EventHandler<ConstraintsConvertedEventArgs> ConstraintsConverted;
        public event EventHandler<RulesDataPropertiesChangedEventArgs> RuleDataPropertiesChanged;

        public IHelpWidgetService HelpWidgetService => helpWidgetService();

        public AdvancedViewStates ViewStates { get; } = new AdvancedViewStates();

        /// <summary>The named scope expressions, which a scope cell can be set to by name.</summary>
        public ObservableCollection<AdvancedScopeExpressionModel> AvailableCustomScopes { get; }

        public string SearchString
        {
            get => searchString;
            set => SetAndRun(ref searchString, value, () => SearchStringChanged?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>Whether the grid shows the row: the empty row always, any other while its values hold the search text.</summary>
        public bool OnFilter(object row)
        {
            if (row is EmptyAdvancedConstraintModel || string.IsNullOrEmpty(SearchString))
                return true;

            return row is AdvancedConstraintModel model &&
                   model.GetRuleValues().IndexOf(SearchString, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        /// <summary>A scope cell was given a named scope: the cells offer the scopes again.</summary>
        public void UpdateScopes()
        {
            OnPropertyChanged(nameof(AvailableCustomScopes));
        }

        /// <summary>Gives each rule its new priority (its place in the grid), as one undoable step.</summary>
        public void ReassignPriorities(List<Tuple<AdvancedConstraintModel, uint>> priorities)
        {
            editingService.DoInTransaction(() =>
            {
                foreach (var priority in priorities.Where(priority => priority.Item1.Priority != priority.Item2))
                    priority.Item1.Priority = priority.Item2;
            });
        }

        /// <summary>Basic rules dropped among the advanced ones become advanced rules; selectConverted selects them.</summary>
        public void ConvertToAdvancedRules(AdvancedConstraintModel[] models, bool selectConverted)
        {
            Convert(models.Where(model => model.IsManaged).ToArray(), false, selectConverted);
        }

        /// <summary>Advanced rules dropped among the basic ones become basic rules; false when none of them could.</summary>
        public bool ConvertToBasicRules(AdvancedConstraintModel[] models)
        {
            var advanced = models.Where(model => !model.IsManaged && model.Rule != null).ToArray();
            Convert(advanced, true, true);
            return advanced.Length > 0;
        }

        /// <summary>Each row is replaced by a row of the other kind over the same rule, as one undoable step.</summary>
        private void Convert(AdvancedConstraintModel[] models, bool toBasic, bool selectConverted)
        {
            if (models.Length == 0)
                return;

            BeginUpdateData?.Invoke(this, EventArgs.Empty);
            AdvancedConstraintModel[] converted = null;
            editingService.ExecuteWeakAction(this,
                viewModel => converted = viewModel.Replace(models, toBasic),
                viewModel => viewModel.Replace(converted, !toBasic));
            EndUpdateData?.Invoke(this, EventArgs.Empty);
            if (selectConverted)
                ConstraintsConverted?.Invoke(this, new ConstraintsConvertedEventArgs(models.Select(model => model.Source).ToList()));
        }

        private AdvancedConstraintModel[] Replace(AdvancedConstraintModel[] models, bool basic)
        {
            return models.Select(model =>
            {
                var row = CreateRow(model.Source, model.Rule, basic);
                var index = Items.IndexOf(model);
                Items.RemoveAt(index);
                AddRow(index, row);
                return row;
            }).ToArray();
        }

        private IEnumerable<AdvancedConstraintModel> CreateRows(IConstraintData constraint, bool basic)
        {
            foreach (var ruleData in constraint.Rules)
            {
                var rule = new BaseRule(ruleData.RuleType);
                rule.AddRuleData(ruleData, true);
                yield return CreateRow(constraint, rule, basic);
            }
        }

        private AdvancedConstraintModel CreateRow(IConstraintData constraint, BaseRule rule, bool basic)
        {
            var row = basic
                ? new ManagedAdvancedConstraintModel(constraint, editingService, validationService, violationService, rule)
                : new AdvancedConstraintModel(constraint, editingService, validationService, violationService, rule);
            row.SetSource(constraint);
            row.SetFromScope(ScopeModel(constraint.ScopeGroup?.ScopeDataFrom as ExpressionScopeData));
            row.SetToScope(ScopeModel(constraint.ScopeGroup?.ScopeDataTo as ExpressionScopeData));
            return row;
        }

        /// <summary>A named scope shows as its entry of the named scopes; any other gets a model of its own.</summary>
        private AdvancedScopeExpressionModel ScopeModel(ExpressionScopeData scope) =>
            scope == null ? null : AvailableCustomScopes.FirstOrDefault(model => model.Data == scope) ?? new AdvancedScopeExpressionModel(scope, editingService);

        private void AddRow(int index, AdvancedConstraintModel row)
        {
            Items.Insert(index, row);
            row.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(AdvancedConstraintModel.Name) || args.PropertyName == nameof(AdvancedConstraintModel.Priority))
                    RuleDataPropertiesChanged?.Invoke(this, new RulesDataPropertiesChangedEventArgs());
            };
        }
    }
}
