/*
 * Lists the rules that the selected accordion data objects can take their target from, and applies
 * the chosen rule to all of them. The list holds the first object's length rule when
 * GetIsPropertyValueDefined accepts it, plus those matched-lengths rules that every data object
 * has, keyed by driver rule and use-target-source flag. Setting SelectedRule writes the rule and
 * the flag through the update strategy and raises SelectionChanged. EditRuleCommand edits a rule
 * through the first object, then reloads the rules, rebuilds the list and restores the selection.
 * While the owner's IsReleaseDataObjectsScheduled flag is set, new selections are ignored and no
 * rebuild happens after an edit.
 */
#region

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System.Windows.Input;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;

internal class FromRulesViewModel : ViewModelBase<IAccordionDataObject>, ITargetModeViewModel
{
    #region fields

    private readonly IUpdateStrategy updateStrategy;
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbDelayValueConverter delayFormatter;
    /// <summary>
    /// SetUpSelectedRule assigns this field directly, so restoring a selection neither writes to
    /// the data objects nor raises SelectionChanged.
    /// </summary>
    private IRuleTargetViewModel selectedRule;

    public ObservableCollectionEx<IRuleTargetViewModel> Rules { get; } = [];

    #endregion

    #region constructors

    public FromRulesViewModel(
        AccordionTargetViewModel2 owner,
        IUpdateStrategy updateStrategy,
        IReadOnlyList<IAccordionDataObject> dataObjects,
        LengthValueConverter lengthFormatter,
        PcbDelayValueConverter delayFormatter)
        : base(dataObjects)
    {
        this.updateStrategy = updateStrategy;
        this.lengthFormatter = lengthFormatter;
        this.delayFormatter = delayFormatter;

        Owner = owner;
        // The command parameter is the row object, which GetPcbRuleFromDataRow maps to a PCB rule.
        EditRuleCommand = new RelayCommand<object>(OnEditRule);

        SetUpRules();
        SetUpSelectedRule();
    }

    #endregion

    public event EventHandler SelectionChanged;

    public AccordionTargetViewModel2 Owner { get; }

    public IRuleTargetViewModel SelectedRule
    {
        get => selectedRule;
        set
        {
            // While a release is scheduled, every assignment is ignored, null included, and the
            // field keeps its old value.
            if (Owner.IsReleaseDataObjectsScheduled)
            {
                return;
            }

            // Captured before Set overwrites the field, so the equality check below can compare
            // the old rule with the new one.
            var previouslySelected = selectedRule;
            if (!Set(ref selectedRule, value))
            {
                return;
            }

            if (selectedRule == null)
            {
                return;
            }

            // Only matched-lengths rows are expected here; a LengthRuleTargetViewModel would fail
            // this cast.
            var matchedLengthsRule = (MatchedLengthsRuleTargetViewModel)selectedRule;
            // A new row that the comparer counts as equal to the previous one ends the setter with
            // no update and no event.
            if (previouslySelected is MatchedLengthsRuleTargetViewModel previouslySelectedMatchedRule &&
                new MatchedLengthsRuleTargetViewModel.EqualityComparer().Equals(matchedLengthsRule,
                    previouslySelectedMatchedRule))
            {
                return;
            }

            // The update runs only if some object differs in its flag or its rule reference; when
            // all already match, only the event is raised.
            if (DataObjectsUnchecked.Any(accordion =>
                    accordion.UseTargetSource != matchedLengthsRule.UseTargetSource ||
                    !ReferenceEquals(accordion.ActualMatchedLengthRule, matchedLengthsRule.Rule)))
            {
                // Both properties are written in one update, which is reported under the
                // ActualMatchedLengthRule name.
                updateStrategy.ExecuteUpdate<IAccordionDataObject>(DataObjectsUnchecked, accordion =>
                {
                    accordion.UseTargetSource = matchedLengthsRule.UseTargetSource;
                    accordion.ActualMatchedLengthRule = matchedLengthsRule.Rule;
                }, Owner.PropertyId, nameof(IAccordionDataObject.ActualMatchedLengthRule));
            }

            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public ICommand EditRuleCommand { get; }

    #region methods

    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    /// <summary>
    /// Yields three strings per rule: its display name, its minimum and its maximum.
    /// </summary>
    public IEnumerable<string> GetSearchableStrings()
    {
        foreach (var rule in Rules)
        {
            yield return rule.DisplayName;
            yield return rule.MinString;
            yield return rule.MaxString;
        }
    }

    /// <summary>
    /// OnEditRule runs this before SetUpRules, so the rebuild reads the reloaded rules.
    /// </summary>
    private void ReloadRules()
    {
        foreach (var accordion in DataObjectsUnchecked)
        {
            accordion.ReloadPcbRules();
        }
    }

    private void SetUpRules()
    {
        // Clear runs first, so a rebuild after an edit replaces the entries instead of adding to
        // them.
        using (Rules.DeclareSuppressChangeEventsBlock())
        {
            Rules.Clear();

            // create length rule
            var settings = FirstObjectUnchecked.Settings;
            var measurementSystem = FirstObjectUnchecked.MeasurementSystem;
            // The length rule comes from the first object's settings and is added only when it is
            // not null and GetIsPropertyValueDefined accepts it.
            if (settings.GetState_LengthRule() is { } lengthRule &&
                GetIsPropertyValueDefined(accordion => accordion.Settings.GetState_LengthRule()))
            {
                Rules.Add(new LengthRuleTargetViewModel(lengthRule, measurementSystem, lengthFormatter, delayFormatter));
            }

            // create matched lengths rules
            var rulesById =
                new Dictionary<MatchedLengthsRuleId, (MatchedLengthsRuleTargetViewModel ViewModel, int RemovalIndex)>();
            // Counts the first object's ranges in order; the index is kept so the final list
            // follows that order.
            var currentIndex = 0;
            foreach (var matchedLengthRange in FirstObjectUnchecked.EnumerateMatchedLengthRanges())
            {
                var id = new MatchedLengthsRuleId(matchedLengthRange);

                // Dictionary.Add throws ArgumentException if the first object yields two ranges
                // with the same rule and flag.
                rulesById.Add(id,
                    (new MatchedLengthsRuleTargetViewModel(matchedLengthRange, measurementSystem, lengthFormatter,
                        delayFormatter, settings), currentIndex++));
            }

            // Each further object attaches its matching ranges through AddOther; ids it lacks are
            // dropped. E.g. X,Y,Z in the first object, X,Z in the second and Z in the third leave
            // only Z, which carries ranges from all three.
            foreach (var accordion in DataObjectsUnchecked.Skip(1))
            {
                var ids = new HashSet<MatchedLengthsRuleId>();
                foreach (var matchedLengthRange in accordion.EnumerateMatchedLengthRanges())
                {
                    var id = new MatchedLengthsRuleId(matchedLengthRange);

                    if (rulesById.TryGetValue(id, out var rule))
                    {
                        rule.ViewModel.AddOther(matchedLengthRange);
                        ids.Add(id);
                    }
                }

                // The keys are copied with ToList because removing entries while enumerating Keys
                // would throw.
                foreach (var id in rulesById.Keys.ToList())
                {
                    if (!ids.Contains(id))
                    {
                        rulesById.Remove(id);
                    }
                }
            }

            // sorting is only relevant when datasheets/accordions got removed 
            foreach (var rule in rulesById.Values.OrderBy(rule => rule.RemovalIndex).Select(rule => rule.ViewModel))
            {
                Rules.Add(rule);
            }
        }
    }

    private void SetUpSelectedRule()
    {
        // When matched-lengths rules exist, the selection is restored only if
        // GetIsPropertyValueDefined accepts the (rule, flag) pair. The match uses the rule's
        // unique id and the flag, so a different instance with the same id still matches. Without
        // matched-lengths rules, the length rule is chosen, or null if there is none.
        if (Rules.Any(r => r is MatchedLengthsRuleTargetViewModel))
        {
            selectedRule = GetIsPropertyValueDefined(accordion => Tuple.Create(accordion.ActualMatchedLengthRule, accordion.UseTargetSource))
                ? Rules.OfType<MatchedLengthsRuleTargetViewModel>().FirstOrDefault(r =>
                    r.Rule.GetState_UniqueId() == FirstObjectUnchecked.ActualMatchedLengthRule?.GetState_UniqueId() &&
                    r.UseTargetSource == FirstObjectUnchecked.UseTargetSource)
                : null;
        }
        else
        {
            selectedRule = Rules.FirstOrDefault(r => r is LengthRuleTargetViewModel);
        }
    }

    private void OnEditRule(object dataRow)
    {
        // Editing works only when the first data object implements IPcbRuleEdit; otherwise the
        // command does nothing.
        if (FirstObjectUnchecked is not IPcbRuleEdit jobSeriveRule)
        {
            return;
        }

        var pcbRule = GetPcbRuleFromDataRow(dataRow);
        if (pcbRule == null)
        {
            return;
        }

        jobSeriveRule.EditRule(pcbRule);

        // If a release was scheduled during the edit, the rules are not reloaded and the list is
        // not rebuilt.
        if (Owner.IsReleaseDataObjectsScheduled)
        {
            return;
        }

        // Reload, rebuild and reselect must run in this order, because each step reads what the
        // one before it produced.
        ReloadRules();
        SetUpRules();
        SetUpSelectedRule();

        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Rows of any other type yield null, which OnEditRule treats as nothing to edit.
    /// </summary>
    private RT_PCB.IPCB_Rule GetPcbRuleFromDataRow(object dataRow)
    {
        RT_PCB.IPCB_Rule pcbRule = null;
        switch (dataRow)
        {
            case LengthRuleTargetViewModel ruleTarget1:
                pcbRule = ruleTarget1.Rule;
                break;
            case MatchedLengthsRuleTargetViewModel ruleTarget2:
                pcbRule = ruleTarget2.Rule;
                break;
        }

        return pcbRule;
    }

    #endregion

    #region helpers

    /// <summary>
    /// Key, which considers the uniqueness of a match length rule.
    /// It represents which rule is considered as a replacemant of another datasheet/accordion rule. 
    /// Thus, if two, or more, datasheets/accordions contain similar length and delay rules, 
    /// while using different target sources, the length and delay rules will always be presented as unique. 
    /// </summary>
    private readonly struct MatchedLengthsRuleId
    {
        /// <summary>
        /// Reads the driver rule and the use-target-source flag from the range; these two values
        /// alone decide equality.
        /// </summary>
        public MatchedLengthsRuleId(RT_PCB.IPCB_MatchedLengthRange range)
        {
            Rule = range.GetState_DriverRule();
            UseTargetSource = range.GetState_UseTargetSource();
        }

        public RT_PCB.IPCB_MatchedNetLengthsConstraint Rule { get; }
        public bool UseTargetSource { get; }

        public override bool Equals(object obj)
        {
            return obj is MatchedLengthsRuleId other && Equals(other);
        }

        public bool Equals(MatchedLengthsRuleId other)
        {
            // Rules are compared with object.Equals, and a null rule equals only another null
            // rule.
            return Equals(Rule, other.Rule) && UseTargetSource == other.UseTargetSource;
        }

        public override int GetHashCode()
        {
            // A null rule counts as 0; ids that are equal under Equals give equal hashes because
            // both use the same two fields.
            return ((Rule != null ? Rule.GetHashCode() : 0) * 397) ^ UseTargetSource.GetHashCode();
        }
    }

    #endregion
}
