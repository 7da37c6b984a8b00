/*
 * Represents one design rule row: a scope group, its rules, and an optional constraint set that
 * acts as a template for those rules. Assigning ConstraintSet detaches the old template from every
 * rule and applies the new one inside one editing transaction. Change notifications are delayed
 * until the transaction commits. A separate presenter object reflects the attached set, and
 * IsConstraintSetChanged reads from it. When a templated rule starts being edited, the user is
 * asked whether to detach it from the set, and the answer cancels or allows the edit.
 */
using System;
using System.Linq;
using System.Windows;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Comparison.Implementation;
using Melnotro.ConstraintsManager.Implementation.Constraints;
using Melnotro.ConstraintsManager.UI.Models.Events;
using Melnotro.ConstraintsManager.UI.Models.Presenters;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.ConstraintsManager.UI.ViewModels;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.ConstraintsManager.Violation;
using Melnotro.Controls.Wpf;
using Melnotro.Infrastructure.Commands.Messages;
using Messaging.Messages;

namespace Melnotro.ConstraintsManager.UI.Models.Design
{
    public class DesignConstraintModel : ConstraintModel<DesignConstraintModel>
    {
        private readonly IComparisonService comparisonService;
        private GridRulePresenter presenter;
        private IScopeGroupData scopeGroupData;
        /// <summary>
        /// Set through InitializeModel rather than the constructor; GetConstraintSetPresenter
        /// passes it to the overview presenter.
        /// </summary>
        private IRuleModelService ruleModelService;
        private INavigationService navigationService;
        private IDialogsProvider dialogsProvider;
        private IAnalyticsService analyticsService;
        /// <summary>
        /// Cache for GetRuleValues; null means it must be rebuilt.
        /// </summary>
        private string modelDescription;
        /// <summary>
        /// Re-entry guard for the ConstraintSet setter, because ResetRuleTemplate assigns
        /// ConstraintSet = null while the setter is still running.
        /// </summary>
        private bool constraintSetIsChanging;
        private IConstraintData constraintSet;
        private NotifyPropertyChangedBase constraintSetPresenter;

        public event EventHandler<EventArgs> ConstraintSetChanged;

        public DesignConstraintModel(ConstraintsType constraintsType, IScopeGroupData sourceScopeGroup,
            IConstraintData source, IEditingService editingService, IComparisonService comparisonService,
            IValidationService validationService, IViolationService violationService, INavigationService navigationService,
            IDialogsProvider dialogsProvider, IAnalyticsService analyticsService)
            : base(source, editingService, validationService, violationService)
        {
            ConstraintsType = constraintsType;
            scopeGroupData = sourceScopeGroup;
            this.dialogsProvider = dialogsProvider;
            this.analyticsService = analyticsService;
            this.comparisonService = comparisonService;
            this.navigationService = navigationService;
        }

        public ConstraintsType ConstraintsType { get; }

        public IScopeGroupData ScopeGroupData
        {
            get => scopeGroupData;
            set
            {
            }
        }

        /// <summary>
        /// Copies the scope group's name into Name; nothing happens without a scope group.
        /// </summary>
        public void ActualizeName()
        {
            if (ScopeGroupData != null)
                Name = ScopeGroupData.Name;
        }

        public virtual bool IsClass => ConstraintsType.IsClass;

        public virtual bool IsDefault => false;

        /// <summary>Design rows are not nested: each row is a top-level row of its grid.</summary>
        public virtual bool IsRoot => true;

        public virtual bool IsReadOnly => false;

        /// <summary>
        /// EmptyConstraintData means "detach": it resets templates without keeping their data and
        /// stores null, or does nothing when no set is attached. A different set resets the old
        /// templates, if any, then applies the new one. A plain null skips both branches and only
        /// stores null. The return inside the lambda leaves only the lambda.
        /// </summary>
        public IConstraintData ConstraintSet
        {
            get { return constraintSet; }
            set
            {
                if (constraintSetIsChanging)
                    return;

                if (Equals(constraintSet, value))
                    return;

                constraintSetIsChanging = true;
                try
                {
                    EditingService.DoInTransaction(() =>
                    {
                        if (value is EmptyConstraintData)
                        {
                            if (constraintSet == null)
                                return;

                            value = null;
                            ResetRuleTemplate(false);
                        }
                        else if (value != null && constraintSet != value)
                        {
                            if (constraintSet != null)
                                ResetRuleTemplate(false);

                            ApplyRuleTemplate(value);
                        }

                        // The field is written through the editing service, and both notifications
                        // are queued to run on commit, so listeners never see a rolled-back set.
                        EditingService.SetWeakProperty(this, value, obj => obj.constraintSet);
                        EditingService.ExecuteOnCommit(this, c => c.OnPropertyChanged(nameof(ConstraintSet)));
                        EditingService.ExecuteOnCommit(this, c => c.OnConstraintSetChanged(new EventArgs()));
                    });
                }
                finally
                {
                    constraintSetIsChanging = false;
                }
            }
        }

        public GridRulePresenter Presenter => presenter ?? (presenter = new GridRulePresenter(Rules));

        public NotifyPropertyChangedBase ConstraintSetPresenter
        {
            get => constraintSetPresenter;
            private set => Set(ref constraintSetPresenter, value);
        }

        /// <summary>
        /// Posted to the UI dispatcher asynchronously, so the notification runs after the current
        /// work on that thread.
        /// </summary>
        public void UpdateConstraintSetState()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                OnPropertyChanged(nameof(IsConstraintSetChanged));
            }));
        }

        /// <summary>
        /// Objects that are not design rows sort after this one; design rows compare by Name with
        /// the invariant culture.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (!(obj is DesignConstraintModel model))
                return -1;

            return string.Compare(Name, model.Name, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Called from outside, the final assignment goes through the setter with null, which
        /// stores null. Called from inside the setter, the guard turns it into a no-op.
        /// </summary>
        public void ResetRuleTemplate(bool keepTemplateData)
        {
            foreach (var rule in Rules)
            {
                rule.ResetRuleTemplate(keepTemplateData);
            }

            ConstraintSet = null;
        }

        /// <summary>
        /// Rule data of a type with no matching rule in this row is skipped.
        /// </summary>
        private void ApplyRuleTemplate(IConstraintData constraintData)
        {
            foreach (var ruleData in constraintData.Rules)
            {
                if (FindRule(ruleData.RuleType, out var rule))
                    rule.ApplyRuleTemplate(ruleData, constraintData);
            }
        }

        /// <summary>
        /// The presenter's AnyRuleChanged is used when it is the overview presenter; otherwise the
        /// result is simply whether a set is attached.
        /// </summary>
        public bool IsConstraintSetChanged => GetIsConstraintSetChanged();

        /// <summary>
        /// Writes the field directly, without the transaction, template handling or ConstraintSet
        /// notifications the setter performs.
        /// </summary>
        public void InitializeSet(IConstraintData value)
        {
            Set(ref constraintSet, value, nameof(InitializeSet));
        }

        /// <summary>
        /// This navigation service replaces the one given to the constructor.
        /// </summary>
        public void InitializeModel(IRuleModelService service, INavigationService navService)
        {
            ruleModelService = service;
            navigationService = navService;
        }

        public event EventHandler<ShownDialogEventArgs> ShownDialog;

        private void RaiseShownDialog(bool shown)
        {
            ShownDialog?.Invoke(this, new ShownDialogEventArgs(shown));
        }

        /// <summary>
        /// The rule gets the new data before the base handling runs.
        /// </summary>
        protected override void OnRuleDataAddedToSource(IRuleData addedRuleData, BaseRule rule, bool setAsCurrent, string propertyName = null)
        {
            rule.AddRuleData(addedRuleData, setAsCurrent);
            base.OnRuleDataAddedToSource(addedRuleData, rule, setAsCurrent, propertyName);
        }

        protected override void OnRuleDataRemovedFromSource(IRuleData removedRuleData, BaseRule rule)
        {
            rule.RemoveRule(removedRuleData);
            base.OnRuleDataRemovedFromSource(removedRuleData, rule);
        }

        public string ViewDisplayName => "Design";

        /// <summary>
        /// The cached description is cleared and the base handler runs before the template check.
        /// For a templated rule, only the first change event of an edit shows the confirm dialog.
        /// Confirming detaches the rule from the set and keeps its data. Declining cancels and
        /// marks the rule so later events of the same edit cancel without asking again. Rules
        /// without a template are told to create rule data on editing.
        /// </summary>
        protected override void RuleChangingHandler(object sender, RuleChangingEventArgs args)
        {
            modelDescription = null;
            base.RuleChangingHandler(sender, args);
            if (args.Rule.IsTemplateUsed && args.Rule.RuleData?.Template != null)
            {
                if (!args.Rule.IsRuleChanging || args.Rule.IsStartRuleChanging)
                {
                    // ShownDialog is raised with true before the dialog and with false after it.
                    RaiseShownDialog(true);
                    if (dialogsProvider.ShowConfirmDialog("Are you sure you want to apply changes to the rule?\n" +
                        $"This action will detach connection with '{this.ConstraintSet}' constraint set.",
                        "Confirm"))
                    {
                        args.Rule.IsRuleChangingCancel = false;
                        args.DoInTransaction(() => { args.Rule.ResetRuleTemplate(true); });
                    }
                    else
                    {
                        args.Rule.IsRuleChangingCancel = true;
                        args.Cancel = true;
                    }

                    analyticsService.TrackFeatureBoolean(ViewDisplayName, "ResetConstraintProfile", args.Cancel);

                    RaiseShownDialog(false);
                    args.Rule.IsStartRuleChanging = false;
                }
                else if (args.Rule.IsRuleChangingCancel)
                {
                    args.Cancel = true;
                }
            }
            else
            {
                args.Rule.AutoCreateRuleDataOnEditing = true;
                analyticsService.TrackFeatureValue(ViewDisplayName, $"CreateRule.{args.Rule.GetRuleType()}",
                    args.Rule.NumberRuleDatas);
            }
        }

        /// <summary>
        /// Refreshes asynchronously on the UI dispatcher and does nothing unless the presenter is
        /// the overview presenter.
        /// </summary>
        public void RefreshConstraintSetPresenter()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (ConstraintSetPresenter as OverviewRuleConstraintConnectionViewModel)?.Refresh();
            }));
        }

        public void CreateConstraintSetPresenter()
        {
            ConstraintSetPresenter = GetConstraintSetPresenter();
        }

        public void ClearConstraintSetPresenter()
        {
            ConstraintSetPresenter = null;
        }

        /// <summary>
        /// The presenter is rebuilt before ConstraintSetChanged fires, so subscribers see the
        /// presenter that matches the new set.
        /// </summary>
        protected virtual void OnConstraintSetChanged(EventArgs args)
        {
            ConstraintSetPresenter = GetConstraintSetPresenter();
            ConstraintSetChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Returns the shared empty presenter when no set is attached, otherwise a new overview
        /// presenter bound to this row.
        /// </summary>
        private NotifyPropertyChangedBase GetConstraintSetPresenter()
        {
            if (this?.ConstraintSet == null)
                return DesignConstraintSetEmptyPresenter.Empty;

            return new OverviewRuleConstraintConnectionViewModel(this,
                ConstraintsViewType.Design, ruleModelService, EditingService, comparisonService, navigationService);
        }

        private bool GetIsConstraintSetChanged()
        {
            if (ConstraintSetPresenter is OverviewRuleConstraintConnectionViewModel content)
                return content.AnyRuleChanged;

            return constraintSet != null;
        }

        public void ResetRuleDefaultValues()
        {
            modelDescription = null;
            foreach (var rule in Rules)
            {
                rule.ResetDisplayValues();
                rule.ResetRuleDescription();
            }
        }

        /// <summary>
        /// The key is the lowercased name followed by each rule's values, each ending in "|". For
        /// example, name "Power" with rules giving "a" and "b" produces "power|a|b|".
        /// </summary>
        public string GetRuleValues()
        {
            if (modelDescription == null)
            {
                var sb = new System.Text.StringBuilder(Name?.ToLower() + "|");
                foreach (var rule in Rules)
                {
                    sb.Append(rule.GetRuleValues() + "|");
                }
                modelDescription = sb.ToString();
            }
            return  modelDescription;
        }

        /// <summary>
        /// Name is answered directly. Any other property is looked up on the rule of ruleType
        /// (Clearance by default); a null or empty property returns that rule's whole value string,
        /// and a missing rule yields an empty string.
        /// </summary>
        public string GetRuleValue(string ruleProperty, RuleType ruleType = RuleType.Clearance)
        {
            if (ruleProperty == nameof(Name))
                return Name;

            if (FindRule(ruleType, out var rule))
            {
                return string.IsNullOrEmpty(ruleProperty) ? rule.GetRuleValues() : rule.GetRuleValue(ruleProperty);
            }

            return string.Empty;
        }
    }
}
