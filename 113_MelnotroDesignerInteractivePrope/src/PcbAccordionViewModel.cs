/*
 * Presents a selection of PCB accordion tuning objects as one editable property set. Nearly every
 * setting reads from and writes to the selection through GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue, and each of those setters has its own flag that blocks reentry.
 * Lists of source nets, differential pairs, recent lengths, recent delays and length rules are
 * fetched lazily, cached, and dropped when the selection changes or reloads. Choosing a source, a
 * recent value or a rule clears the other choices and may push a new target length or delay into
 * the objects. Net figures are shown only when every selected object shares one net, and a "Mode"
 * setting narrows the allowed tuning modes.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes;
using PCBInterfaces;

/// <summary>
/// Builds on BasePcbViewModel, which holds the selection in DataObjectsInternal. This class adds
/// typed access through DataObjects and keeps the chosen rule, recent length and recent delay in
/// its own fields rather than in the data objects.
/// </summary>
[WarmUp]
public class PcbAccordionViewModel : BasePcbViewModel, IPcbNetHolder
{
    /// <summary>
    /// Used only when the net information source is built.
    /// </summary>
    private readonly ISettingsService settingsService;
    private bool isSignalInfoExpanded;
    /// <summary>
    /// Cached net information source. Null means NetInformationSource builds a new one on its next
    /// read, and ReloadNetInformationSource relies on that.
    /// </summary>
    private NetInformationSourceViewModel netInformationSource;

    public PcbAccordionViewModel(ISettingsService settingsService)
    {
        this.settingsService = settingsService;
    }
    /// <summary>
    /// Accordion objects are never reported as locked primitives by this view model.
    /// </summary>
    public bool IsLockPrimitive => false;
    /// <summary>
    /// Allowed TargetLengthMode values when the selection holds no diff-pair accordions: every enum
    /// value except DiffPair.
    /// </summary>
    private static readonly object[] NoDiffPairs_TargetLengthModePossibleValues = EnumValues.GetAsObjectsExcept(RT_PCB.TTargetLengthMode.eTargetLengthMode_DiffPair);
    /// <summary>
    /// Allowed values when every selected object is a diff-pair accordion: every enum value except
    /// SingleNet.
    /// </summary>
    private static readonly object[] NoNets_TargetLengthModePossibleValues = EnumValues.GetAsObjectsExcept(RT_PCB.TTargetLengthMode.eTargetLengthMode_SingleNet);

    /// <summary>
    /// Used for mixed selections, where both DiffPair and SingleNet are removed.
    /// </summary>
    private static readonly object[] NoNetsAndDiffPairs_TargetLengthModePossibleValues =
        EnumValues.GetAsObjectsExcept(RT_PCB.TTargetLengthMode.eTargetLengthMode_DiffPair, RT_PCB.TTargetLengthMode.eTargetLengthMode_SingleNet);

    /// <summary>
    /// UseDelayUnits is offered as a fixed two-item choice, true listed first.
    /// </summary>
    private static readonly object[] UseDelayUnitsPossibleValues = [true, false];
    /// <summary>
    /// Builds the allowed value list for a property from the current selection and the additional
    /// mode. Properties not handled here fall back to the base class.
    /// </summary>
    public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
    {
        switch (prop.Name)
        {
            case nameof(TargetLengthMode):
                // With no selection at all, no target length mode is offered.
                if (DataObjectsInternal is null)
                    return [];
                // All is true on an empty, non-null selection, so an empty selection also gets the
                // list without SingleNet. Example: three diff-pair accordions get every mode
                // except SingleNet.
                if (DataObjects.All(x => x.IsDiffPairAccordion))
                    return NoNets_TargetLengthModePossibleValues;

                // At this point at least one object is not a diff pair. If some objects are diff
                // pairs too, both DiffPair and SingleNet are dropped. If none are, only DiffPair
                // is dropped.
                return DataObjects.Any(x => x.IsDiffPairAccordion)
                    ? DataObjects.Any(x => !x.IsDiffPairAccordion) ? NoNetsAndDiffPairs_TargetLengthModePossibleValues : NoDiffPairs_TargetLengthModePossibleValues
                    : NoDiffPairs_TargetLengthModePossibleValues;
            case nameof(Mode):
                // Traced through the checks below: with neither flag set the list is Accordion,
                // Trombone, Sawtooth. Face filling gives only Trombone. Auto-tuning gives
                // Accordion, plus Sawtooth only when phase tuning is enabled.
                var values = new List<object>();

                if (!IsFaceFilling)
                    values.Add(RT_PCB.TAccordionMode.eAccordionMode_Accordion);

                if (!IsAutoTuning)
                    values.Add(RT_PCB.TAccordionMode.eAccordionMode_Trombone);

                if (!IsAutoTuning || PcbHelper.IsPhaseTuningEnabled())
                {
                    if (!IsFaceFilling)
                        values.Add(RT_PCB.TAccordionMode.eAccordionMode_Sawtooth);
                }
                return values;
            case nameof(UseDelayUnits):
                return UseDelayUnitsPossibleValues;
            // Layer is special because it requires layers from objects
            case nameof(Layer):
                // Only the first object's layer list is offered, and null is returned when there
                // is no selection.
                var move = DataObjects;
                return move?.FirstOrDefault()?.Layers;
            default:
                return base.GetPropertyPossibleValues(prop);
        }
    }

    /// <summary>
    /// Layer choices are limited to the offered list. Every other property defers to the base
    /// class.
    /// </summary>
    public override bool UseRestrictedPossibleValues(PropertyInfo prop)
    {
        if (prop.Name == nameof(Layer))
            return true;

        return base.UseRestrictedPossibleValues(prop);
    }

    /// <summary>
    /// Availability is combined by NetInformationSourceViewModel from each accordion object's
    /// IsDiffPairAvailable, and a null object counts as unavailable.
    /// </summary>
    public virtual bool IsDiffPairNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.IsDiffPairAvailable ?? false);

    public virtual string SignalName => NetInformationSourceViewModel.GetNetInfoParamName(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.SignalName);

    public virtual string SignalClassName => NetInformationSourceViewModel.GetNetInfoParamName(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.SignalClassName);

    /// <summary>
    /// A null class list from an object is treated as empty before the shared classes are computed.
    /// </summary>
    public virtual List<string> SignalClasses => NetInformationSourceViewModel.GetSharedClasses(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.SignalClasses ?? new List<string>());

    /// <summary>
    /// True only when there is more than one shared signal class. A null list gives false.
    /// </summary>
    public bool IsMultipleSignalClasses => SignalClasses?.Count > 1;

    /// <summary>
    /// Expander state kept only in this view model and never written to the data objects.
    /// </summary>
    public bool IsSignalInfoExpanded
    {
        get => isSignalInfoExpanded;
        set
        {
            isSignalInfoExpanded = value;
            this.OnPropertyChanged(nameof(IsSignalInfoExpanded));
        }
    }

    public bool IsSignalNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable<PcbAccordionDataObject>(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.IsSignalAvailable ?? false);

    /// <summary>
    /// Name of the data object type, or "N/A" when none is set.
    /// </summary>
    public string SourceType => DataObjectType?.Name ?? "N/A";

    /// <summary>
    /// Both this and IsAccordion are true for an empty, non-null selection and false when the
    /// selection is null. A selection that mixes both kinds makes both false.
    /// </summary>
    public virtual bool IsDiffPairAccordion => DataObjectsInternal is not null && DataObjectsInternal.OfType<PcbAccordionDataObject>().All(x => x.IsDiffPairAccordion);

    public virtual bool IsAccordion => DataObjects is not null && DataObjects.All(x => !x.IsDiffPairAccordion);

    /// <summary>
    /// Each pattern flag is true only when every tuning-process object in the selection has that
    /// mode, so a mixed selection leaves all three false. An empty selection makes all three true,
    /// and objects that are not ITuningProcessObject are skipped.
    /// </summary>
    public virtual bool IsModeAccordionPattern => DataObjectsInternal is not null && DataObjectsInternal.OfType<ITuningProcessObject>().All(x => x.Mode == RT_PCB.TAccordionMode.eAccordionMode_Accordion);

    public virtual bool IsModeSawtoothPattern => DataObjectsInternal is not null && DataObjectsInternal.OfType<ITuningProcessObject>().All(x => x.Mode == RT_PCB.TAccordionMode.eAccordionMode_Sawtooth);

    public virtual bool IsModeTrombonePattern => DataObjectsInternal is not null && DataObjectsInternal.OfType<ITuningProcessObject>().All(x => x.Mode == RT_PCB.TAccordionMode.eAccordionMode_Trombone);

    /// <summary>
    /// Built on first read and then cached. ReloadNetInformationSource clears the cache so that the
    /// next read builds a fresh source.
    /// </summary>
    public NetInformationSourceViewModel NetInformationSource => netInformationSource ??= GetNetInformationSource();

    /// <summary>
    /// Creates the source and forwards its CanShowMore and ShowAll events as property changes on
    /// this view model. It then registers four rows. The delay, length, current and resistance
    /// figures are evaluated here, once per build, so the source has to be rebuilt to show new
    /// numbers.
    /// </summary>
    private NetInformationSourceViewModel GetNetInformationSource()
    {
        var source = new NetInformationSourceViewModel(this, MeasurementSystem, settingsService);
        source.CanShowMoreChanged += (sender, args) => OnPropertyChanged(nameof(CanShowMore));
        source.ShowAllChanged += (sender, args) =>
        {
            OnPropertyChanged(nameof(ShowAll));
            OnPropertyChanged(nameof(AdditionalParameters));
        };
        // The delay and length rows get the navigation command. The current and resistance rows
        // are registered with none.
        source.RegisterNetInformationProperty(Resources.NetInfoEditor_Delay, NetInformationSourceViewModel.DelayFormatter, Delay, SelectedDelay, NavigateToNetInformationCommand);
        source.RegisterNetInformationProperty(Resources.NetInfoEditor_Lenght, NetInformationSourceViewModel.LengthFormatter, NetLength, SelectedLength, NavigateToNetInformationCommand);
        source.RegisterNetInformationProperty(Resources.NetInfoEditor_MaxCurrent, NetInformationSourceViewModel.CurrentFormatter, Current, SelectedCurrent, null);
        source.RegisterNetInformationProperty(Resources.NetInfoEditor_Resistance, NetInformationSourceViewModel.ResistanceFormatter, Resistance, SelectedResistance, null);

        return source;
    }

    /// <summary>
    /// Net information is offered only when no selected object is a diff-pair accordion.
    /// </summary>
    public bool IsInfoAvailable => IsAccordion;

    public virtual bool IsLayerAvailable { get => true; }

    public virtual bool Pattern { get => true; }

    public virtual bool TuningGoal { get => false; }

    public virtual bool IsTuningStarted { get => false; }

    /// <summary>
    /// PcbAccordionBehavior is the only associated behavior type.
    /// </summary>
    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        return new List<Type>() { typeof(PcbAccordionBehavior) };
    }

    /// <summary>
    /// Set from the start of a selection change until OnDataObjectsChanged finishes. While it is
    /// set, the source selection setters ignore writes and SelectedRule does not push rule values
    /// into the objects.
    /// </summary>
    private bool suppressNotifications;

    /// <summary>
    /// The flag is raised before the base class swaps the selection, so writes triggered during the
    /// swap are discarded.
    /// </summary>
    protected override void OnDataObjectsChanging()
    {
        suppressNotifications = true;
        base.OnDataObjectsChanging();
    }

    /// <summary>
    /// Drops every cached list and every rule or recent-value choice, and announces each change so
    /// the next read fetches from the new selection. The flag is cleared in finally, so a failing
    /// base call cannot leave the setters blocked.
    /// </summary>
    protected override void OnDataObjectsChanged()
    {
        try
        {
            base.OnDataObjectsChanged();
            sourceDiffPairs = null;
            OnPropertyChanged(nameof(SourceDiffPairs));
            sourceNets = null;
            OnPropertyChanged(nameof(SourceNets));
            recentLengths = null;
            OnPropertyChanged(nameof(RecentLengths));
            rules = null;
            OnPropertyChanged(nameof(Rules));
            // The source net and diff pair selections are announced but not reset, because their
            // values live in the data objects and are read fresh.
            OnPropertyChanged(nameof(SelectedSourceNet));
            OnPropertyChanged(nameof(SelectedSourceDiffPair));
            selectedRule = null;
            OnPropertyChanged(nameof(SelectedRule));
            selectedRecentLength = null;
            OnPropertyChanged(nameof(SelectedRecentLength));
            recentDelays = null;
            OnPropertyChanged(nameof(RecentDelays));
            selectedRecentDelay = null;
            OnPropertyChanged(nameof(SelectedRecentDelay));
            OnPropertyChanged(nameof(IsDiffPairAccordion));
            OnPropertyChanged(nameof(IsAccordion));
        }
        finally
        {
            suppressNotifications = false;
        }
    }


    /// <summary>
    /// Disposes every cached rule wrapper, then clears the selection and the cache so that the next
    /// Rules read fetches new wrappers.
    /// </summary>
    public override void ImmediateCleanupWrappers()
    {
        base.ImmediateCleanupWrappers();
        if (rules is not null)
        {
            foreach (var rule in rules)
                rule.Dispose();
        }
        SelectedRule = null;
        rules = null;
    }

    /// <summary>
    /// Cached source net list. It is null until first read and again after each selection change.
    /// </summary>
    private ObservableCollection<PcbNetWithLengthInterfaceWrapper> sourceNets;

    public ObservableCollection<PcbNetWithLengthInterfaceWrapper> SourceNets => sourceNets ??= GetSourceNets();

    /// <summary>
    /// The fetched value must be an ObservableCollection of this wrapper type for the cast. A null
    /// result is not kept, because ??= assigns null, so the next read asks again.
    /// </summary>
    private ObservableCollection<PcbNetWithLengthInterfaceWrapper> GetSourceNets() => (ObservableCollection<PcbNetWithLengthInterfaceWrapper>)this.GetDataObjectPropertyValue(nameof(SourceNets));

    private ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> sourceDiffPairs;
    public virtual ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> SourceDiffPairs => sourceDiffPairs ??= GetSourceDiffPairs();

    private ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> GetSourceDiffPairs() => (ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper>)this.GetDataObjectPropertyValue(nameof(SourceDiffPairs));

    /// <summary>
    /// Read from LastSourceDiffPair. The as-cast gives null when the stored wrapper is of another
    /// type.
    /// </summary>
    public PcbDiffPairWithLengthInterfaceWrapper SelectedSourceDiffPair
    {
        get => LastSourceDiffPair as PcbDiffPairWithLengthInterfaceWrapper;
        set
        {
            // Writes made during a selection change are dropped, and so is a write of the value
            // already held.
            if (suppressNotifications)
                return;
            if (value == LastSourceDiffPair as PcbDiffPairWithLengthInterfaceWrapper)
                return;

            // Picking a source replaces any rule, recent length or recent delay choice. The fields
            // are cleared directly so their setters' side effects do not run.
            selectedRule = null;
            selectedRecentLength = null;
            selectedRecentDelay = null;

            LastSourceDiffPair = value;

            // The target length and delay can now follow the new source, so both are announced
            // along with their recent lists.
            OnPropertyChanged(nameof(SelectedSourceDiffPair));
            OnPropertyChanged(nameof(TargetLength));
            OnPropertyChanged(nameof(RecentLengths));
            OnPropertyChanged(nameof(TargetDelay));
            OnPropertyChanged(nameof(RecentDelays));
        }
    }
    /// <summary>
    /// Same flow as SelectedSourceDiffPair, applied to LastSourceNet.
    /// </summary>
    public PcbNetWithLengthInterfaceWrapper SelectedSourceNet
    {
        get => LastSourceNet as PcbNetWithLengthInterfaceWrapper;
        set
        {
            if (suppressNotifications)
                return;
            if (value == LastSourceNet as PcbNetWithLengthInterfaceWrapper)
                return;

            selectedRule = null;
            selectedRecentLength = null;
            selectedRecentDelay = null;

            LastSourceNet = value;

            OnPropertyChanged(nameof(SelectedSourceNet));
            OnPropertyChanged(nameof(TargetLength));
            OnPropertyChanged(nameof(RecentLengths));
            OnPropertyChanged(nameof(TargetDelay));
            OnPropertyChanged(nameof(RecentDelays));
        }
    }

    /// <summary>
    /// Sawtooth is checked first, then Trombone. A mixed selection, where no pattern flag holds,
    /// gets the accordion topic.
    /// </summary>
    public override string HelpTopic
    {
        get
        {
            if (IsModeSawtoothPattern)
                return "PcbSawtooth";
            return IsModeTrombonePattern ? "PcbTrombone" : "PcbAccordion";
        }
    }

    /// <summary>
    /// Cached recent length list, dropped on every selection change.
    /// </summary>
    private ObservableCollection<PcbIntegerMeasurementWrapper> recentLengths;

    public ObservableCollection<PcbIntegerMeasurementWrapper> RecentLengths => recentLengths ??= GetRecentLengths();

    private ObservableCollection<PcbIntegerMeasurementWrapper> GetRecentLengths() => (ObservableCollection<PcbIntegerMeasurementWrapper>)this.GetDataObjectPropertyValue(nameof(RecentLengths));

    private PcbIntegerMeasurementWrapper selectedRecentLength;
    /// <summary>
    /// Picking a recent length clears the rule, source net and recent delay, then writes its value
    /// as the target length. Example: picking 1200 while TargetLength is 1000 sets TargetLength to
    /// 1200, and each object refreshes its recent lengths.
    /// </summary>
    public PcbIntegerMeasurementWrapper SelectedRecentLength
    {
        get => selectedRecentLength;
        set
        {
            if (value == selectedRecentLength)
                return;

            // These two clears run through their setters. SelectedRule = null has an effect only
            // in MatchedLengthRange mode. Clearing the source net writes null into LastSourceNet
            // unless a selection change is under way.
            SelectedRule = null;
            SelectedSourceNet = null;
            selectedRecentLength = value;
            selectedRecentDelay = null;
            // Clearing the pick with null leaves the target length unchanged.
            if (selectedRecentLength is not null)
                ChangeTargetLength(selectedRecentLength.Value);

            OnPropertyChanged(nameof(SelectedRecentLength));
            OnPropertyChanged(nameof(TargetLength));
            OnPropertyChanged(nameof(RecentLengths));
            OnPropertyChanged(nameof(TargetDelay));
        }
    }
    /// <summary>
    /// Writes only when the value differs, so an unchanged pick does not trigger
    /// OnTargetLengthChanged and its refresh of recent lengths.
    /// </summary>
    protected virtual void ChangeTargetLength(int value)
    {
        if ((int)TargetLength != value)
            TargetLength = value;
    }
    /// <summary>
    /// The first object reloads its rules before the wrappers are fetched, so the new list reflects
    /// the reload. Callers raise the Rules change themselves.
    /// </summary>
    private void ReloadRules()
    {
        DataObjectReloadRules();
        rules = GetRules();
    }
    /// <summary>
    /// Only the first selected object is asked to reload. No object is asked when the selection is
    /// null or empty.
    /// </summary>
    protected virtual void DataObjectReloadRules()
    {
        var interator = DataObjects;
        interator?.FirstOrDefault()?.ReloadRules();
    }

    /// <summary>
    /// Cached rule wrappers. They are disposed in ImmediateCleanupWrappers and replaced on reload.
    /// </summary>
    private ObservableCollection<PcbLengthRangeInterfaceWrapper> rules;

    public ObservableCollection<PcbLengthRangeInterfaceWrapper> Rules => rules ??= GetRules();

    /// <summary>
    /// True when at least one wrapper is a length-rule wrapper. Reading it may fetch and cache
    /// Rules.
    /// </summary>
    public bool HasAnyLengthRule => Rules is not null && Rules.Any(x => x is PcbLengthRangeLengthRuleInterfaceWrapper);
    /// <summary>
    /// Refreshes the rules and the net information source, then recomputes the selected rule.
    /// GetSelectedRule reads Rules, so it must run after ReloadRules. Its result is stored in the
    /// field directly so that the setter does not push values into the objects during a reload.
    /// </summary>
    protected override void OnReload()
    {
        base.OnReload();
        ReloadRules();
        ReloadNetInformationSource();
        OnPropertyChanged(nameof(Rules));
        OnPropertyChanged(nameof(HasAnyLengthRule));
        selectedRule = GetSelectedRule();
        OnPropertyChanged(nameof(SelectedRule));
        OnPropertyChanged(nameof(TargetLength));
        OnPropertyChanged(nameof(TargetDelay));
        OnPropertyChanged(nameof(IsAccordion));
        OnPropertyChanged(nameof(IsDiffPairAccordion));
    }

    /// <summary>
    /// Drops the cached source and announces the change, so bound views read a newly built one.
    /// </summary>
    private void ReloadNetInformationSource()
    {
        netInformationSource = null;
        OnPropertyChanged(nameof(NetInformationSource));
    }

    private ObservableCollection<PcbLengthRangeInterfaceWrapper> GetRules() => (ObservableCollection<PcbLengthRangeInterfaceWrapper>)this.GetDataObjectPropertyValue(nameof(Rules));

    private PcbLengthRangeInterfaceWrapper selectedRule;
    /// <summary>
    /// The rule choice drives either the matched-length rule stored in the objects or their target
    /// length or delay, depending on the kind of rules listed.
    /// </summary>
    public PcbLengthRangeInterfaceWrapper SelectedRule
    {
        get => selectedRule;
        set
        {
            // Re-selecting the same wrapper does nothing.
            if (value == selectedRule && (value is null || value.Equals(selectedRule))) return;
            // Outside MatchedLengthRange mode every assignment is ignored, including null, and the
            // current field value stays.
            if (TargetLengthMode != RT_PCB.TTargetLengthMode.eTargetLengthMode_MatchedLengthRange)
                return;

            // Any recent length or delay choice gives way to the rule, and each cleared choice is
            // announced together with its list.
            if (SelectedRecentLength != null)
            {
                selectedRecentLength = null;
                OnPropertyChanged(nameof(SelectedRecentLength));
                OnPropertyChanged(nameof(RecentLengths));
            }
            if (SelectedRecentDelay != null)
            {
                selectedRecentDelay = null;
                OnPropertyChanged(nameof(SelectedRecentDelay));
                OnPropertyChanged(nameof(RecentDelays));
            }
            // The source net choice is also cleared, through its setter.
            SelectedSourceNet = null;
            selectedRule = value;
            // When the list holds named matched-length rules, a matched wrapper copies its
            // UseTargetSource and its rule into the objects. Otherwise the rule's maximum becomes
            // the target. Neither happens during a reload or a selection change.
            if (AnyMatchedLengthRule())
            {
                if (selectedRule is PcbMatchedLengthRangeInterfaceWrapper rule && !IsReloading && selectedRule is not null && !suppressNotifications)
                {
                    UseTargetSource = rule.UseTargetSource;
                    ActualMatchedLengthRule = rule.Rule;
                }
            }
            else
            {
                if (selectedRule is not null && !IsReloading && !suppressNotifications)
                {
                    // Example: a rule with UseDelayUnits false and MaxValue 5000 sets TargetLength
                    // to 5000. With UseDelayUnits true, its MaxDelay is written to TargetDelay
                    // instead.
                    if (selectedRule.UseDelayUnits)
                        ChangeTargetDelay(selectedRule.MaxDelay);
                    else
                        ChangeTargetLength(selectedRule.MaxValue);
                }
            }

            OnPropertyChanged(nameof(SelectedRule));
            OnPropertyChanged(nameof(TargetLength));
            OnPropertyChanged(nameof(TargetDelay));
        }
    }


    /// <summary>
    /// Looks in Rules for the wrapper that matches the objects' ActualMatchedLengthRule by local
    /// unique ID and by UseTargetSource. With no such rule, no ID or no match, the current
    /// selectedRule is returned.
    /// </summary>
    private PcbLengthRangeInterfaceWrapper GetSelectedRule()
    {
        if (ActualMatchedLengthRule is null)
        {
            return selectedRule;
        }

        var rule = (ActualMatchedLengthRule as IPCB_Primitive3)?.GetLocalUniqueID();

        if (!rule.HasValue)
            return selectedRule;

        // When several wrappers carry the same rule ID, only one whose UseTargetSource equals the
        // current UseTargetSource is returned.
        foreach (var range in Rules)
        {
            if (range is not PcbMatchedLengthRangeInterfaceWrapper matched)
                continue;
            if (matched.Rule is not IPCB_Primitive3)
                continue;
            if (((IPCB_Primitive3)matched.Rule).GetLocalUniqueID() != rule.Value)
                continue;

            if (matched.UseTargetSource == UseTargetSource)
                return range;
        }

        return selectedRule;
    }
    /// <summary>
    /// Each command is created on first read and reused afterwards.
    /// </summary>
    private ICommand ruleChangingFocusRowCommand;

    public ICommand RuleChangingFocusRowCommand =>
        ruleChangingFocusRowCommand ??= new RelayCommand<GridFocusingRowData>(RuleChangingFocusRowHandler);

    private ICommand preventRuleGroupCollapsingCommand;

    /// <summary>
    /// Blocks collapsing of rule groups in the grid.
    /// </summary>
    public ICommand PreventRuleGroupCollapsingCommand => preventRuleGroupCollapsingCommand ??= new RelayCommand<GridGroupCollapsing>(g => { g.PerventCollapsing(); });

    private ICommand mouseDoubleClickOnRulesCommand;

    public ICommand MouseDoubleClickOnRulesCommand => mouseDoubleClickOnRulesCommand ??= new RelayCommand<object>(ExecuteRowDoubleClickOnRulesCommand);

    /// <summary>
    /// Opens the first selected object's rule editor for a length-rule or matched-length wrapper,
    /// and any other row opens nothing. The rules are reloaded and the selection remapped in
    /// finally, so this also happens when editing throws or nothing was edited.
    /// </summary>
    protected virtual void ExecuteRowDoubleClickOnRulesCommand(object row)
    {
        var ruleEdit = GetRuleEditor();
        // Without an editor nothing runs, not even the reload.
        if (ruleEdit is null) return;
        try
        {
            if (row is PcbLengthRangeLengthRuleInterfaceWrapper lengthRule)
            {
                ruleEdit.EditRule((RT_PCB.IPCB_Rule)lengthRule.Rule);
            }
            else
            {
                if ((row as PcbMatchedLengthRangeInterfaceWrapper) is { } matchedRule)
                {
                    ruleEdit.EditRule((RT_PCB.IPCB_Rule)matchedRule.Rule);
                }
            }
        }
        finally
        {
            ReloadRules();
            selectedRule = GetSelectedRule();
            OnPropertyChanged(nameof(Rules));
            OnPropertyChanged(nameof(HasAnyLengthRule));
        }
    }

    /// <summary>
    /// The first data object serves as the rule editor, and null is returned when there is none.
    /// </summary>
    protected virtual IPcbRuleEdit GetRuleEditor()
    {
        var move = DataObjects;
        return move?.FirstOrDefault();
    }


    /// <summary>
    /// Plain visibility flags without change notification.
    /// </summary>
    public bool IsVisibleSourceNet { get; set; }

    public bool IsVisibleRecentLengths { get; set; }

    public bool IsVisibleRules { get; set; }

    public bool IsVisibleRecentDelays { get; set; }

    /// <summary>
    /// Decides which grid rows may take focus. Without named matched-length rules only the first
    /// row, handle 0, can be focused. Focusing it stores the rule in the field directly, so no
    /// target is pushed. Any other row snaps back to the first.
    /// </summary>
    private void RuleChangingFocusRowHandler(GridFocusingRowData focusingRow)
    {
        if (focusingRow is null || focusingRow.InvalidRowHandle)
            return;
        if (AnyMatchedLengthRule() == false)
        {
            if (focusingRow.NewRowHandle == 0)
            {
                selectedRule = (PcbLengthRangeInterfaceWrapper)focusingRow.NewRowData;
                return;
            }

            if (focusingRow.NewRowHandle != 0)
            {
                focusingRow.SelectFirstRow();
                focusingRow.PerventFocusRow();
                return;
            }
        }

        // When matched-length rules are present, group rows and rows that are not matched-length
        // wrappers cannot take focus.
        if (focusingRow.IsGroupRow)
        {
            focusingRow.PerventFocusRow();
        }
        else if (focusingRow.NewRowData is not PcbMatchedLengthRangeInterfaceWrapper)
        {
            focusingRow.PerventFocusRow();
        }
    }

    /// <summary>
    /// A matched-length wrapper counts only if its DisplayName is non-empty. A null Rules list
    /// gives false.
    /// </summary>
    private bool AnyMatchedLengthRule()
    {
        return Rules?.Any(r => r is PcbMatchedLengthRangeInterfaceWrapper && !string.IsNullOrEmpty(r.DisplayName)) == true;
    }

    /// <summary>
    /// The setter ignores writes made while SetTargetLengthMode is still running, for example from
    /// the SelectedRule changes it triggers.
    /// </summary>
    public RT_PCB.TTargetLengthMode TargetLengthMode
    {
        get => GetTargetLengthMode();
        set
        {
            if (suppressTargetLengthMode) return;
            try
            {
                suppressTargetLengthMode = true;
                SetTargetLengthMode(value);
            }
            finally
            {
                suppressTargetLengthMode = false;
            }
        }
    }

    public bool IsVisibleSourceDiffPairs { get; set; }

    /// <summary>
    /// Returns the default enum value when there is no selection.
    /// </summary>
    private RT_PCB.TTargetLengthMode GetTargetLengthMode()
    {
        if (DataObjectsInternal == null) return default;
        return (RT_PCB.TTargetLengthMode)this.GetDataObjectPropertyValue(nameof(TargetLengthMode));
    }

    /// <summary>
    /// The mode is written first because SelectedRule's setter acts only in MatchedLengthRange
    /// mode.
    /// </summary>
    private void SetTargetLengthMode(RT_PCB.TTargetLengthMode newValue)
    {
        this.SetDataObjectPropertyValue(nameof(TargetLengthMode), newValue);
        // In SingleNet mode the target follows the source net, so the net-related values are
        // announced.
        if (newValue == RT_PCB.TTargetLengthMode.eTargetLengthMode_SingleNet)
        {
            OnPropertyChanged(nameof(SelectedSourceNet));
            OnPropertyChanged(nameof(TargetLength));
            OnPropertyChanged(nameof(RecentLengths));
            OnPropertyChanged(nameof(TargetDelay));
            OnPropertyChanged(nameof(RecentDelays));
        }
        if (newValue == RT_PCB.TTargetLengthMode.eTargetLengthMode_MatchedLengthRange)
        {
            // Clearing first lets the next assignment pass the same-value check, so the setter
            // runs again and applies the rule. GetSelectedRule returns the wrapper matching the
            // objects' rule, otherwise the field, which is now null, and then the first rule is
            // used.
            SelectedRule = null;
            SelectedRule = GetSelectedRule() ?? Rules.FirstOrDefault();
        }
        OnPropertyChanged(nameof(TargetLengthMode));
    }

    /// <summary>
    /// Placeholder wrappers returned when the objects hold no source net or diff pair.
    /// </summary>
    protected override object GetEmptySelectionForExternalListProperty(string propertyName)
    {
        switch (propertyName)
        {
            case nameof(LastSourceNet):
                return new PcbNetInterfaceWrapper("No Layer");
            case nameof(LastSourceDiffPair):
                return new PcbNetInterfaceWrapper("No Layer");
            default:
                return base.GetEmptySelectionForExternalListProperty(propertyName);
        }
    }

    /// <summary>
    /// Cached recent delay list, dropped on every selection change.
    /// </summary>
    private ObservableCollection<double> recentDelays;

    public ObservableCollection<double> RecentDelays => recentDelays ??= (ObservableCollection<double>)this.GetDataObjectPropertyValue(nameof(RecentDelays));

    /// <summary>
    /// Uses an exact comparison. A different value writes TargetDelay, which then refreshes every
    /// object's recent delays.
    /// </summary>
    protected virtual void ChangeTargetDelay(double value)
    {
        if (TargetDelay != value)
            TargetDelay = value;
    }

    private double? selectedRecentDelay;
    /// <summary>
    /// Mirrors SelectedRecentLength for delays: it clears the rule, source net and recent length,
    /// then writes the chosen delay. Null clears the choice without changing TargetDelay.
    /// </summary>
    public double? SelectedRecentDelay
    {
        get => selectedRecentDelay;
        set
        {
            if (value == selectedRecentDelay) return;
            SelectedRule = null;
            SelectedSourceNet = null;
            selectedRecentLength = null;
            selectedRecentDelay = value;
            if (selectedRecentDelay is not null)
                ChangeTargetDelay(selectedRecentDelay.Value);
            OnPropertyChanged(nameof(SelectedRecentDelay));
            OnPropertyChanged(nameof(TargetLength));
            OnPropertyChanged(nameof(TargetDelay));
            OnPropertyChanged(nameof(RecentDelays));
        }
    }


    private ICommand navigateToNetInformationCommand;

    [ViewGeneratorIgnore]
    public virtual ICommand NavigateToNetInformationCommand => navigateToNetInformationCommand ??=
        new RelayCommand<string>(NavigateToNetInformation, p => !IsDialogMode && IsAccordion);

    /// <summary>
    /// False with no selection or no accordion objects. Otherwise each object's Net is compared
    /// with the first one's using ==, so a single object always passes.
    /// </summary>
    private bool AllSelectedObjectHaveSameNet()
    {
        if (DataObjectsInternal == null) return false;
        if (!DataObjectsInternal.OfType<PcbAccordionDataObject>().Any()) return false;
        return DataObjects.All(x => x.Net == DataObjects?.FirstOrDefault()?.Net);
    }

    public bool CanNavigateToNetInformation => IsExtraActionAvailable && AllSelectedObjectHaveSameNet();

    /// <summary>
    /// Navigates to the net, class, details, diff pair or signal named by the parameter, using the
    /// first accordion object's board. An unknown parameter navigates nowhere. Timing is recorded
    /// under the command name in finally, so it is logged even when navigation throws.
    /// </summary>
    private void NavigateToNetInformation(string param)
    {
        var recorded = StartRecordTime();
        try
        {
            var twoTerminalLengthModel = DataObjectsInternal.OfType<PcbAccordionDataObject>().FirstOrDefault();
            switch (param)
            {
                case "NetName":
                    PcbHelper.NavigateToNet(twoTerminalLengthModel?.CurrentBoard, NetClassName, NetName);
                    break;

                case "NetClass":
                    PcbHelper.NavigateToNetClass(twoTerminalLengthModel?.CurrentBoard, NetClassName);
                    break;

                case "NetDetail":
                    PcbHelper.NavigateToNetDetails(twoTerminalLengthModel?.CurrentBoard, NetClassName, NetName);
                    break;

                case "DiffPair":
                    // For diff pairs and signals "N/A" is passed as the class, and for signal
                    // classes it is passed as the name.
                    PcbHelper.NavigateToDiffPair(twoTerminalLengthModel?.CurrentBoard, "N/A", DiffPairName);
                    break;

                case "DiffPairClass":
                    PcbHelper.NavigateToDiffPairClass(twoTerminalLengthModel?.CurrentBoard, DiffPairClassName);
                    break;

                case "xSignal":
                    PcbHelper.NavigateToxSignal(twoTerminalLengthModel?.CurrentBoard, "N/A", SignalName);
                    break;

                case "xSignalClass":
                    PcbHelper.NavigateToxSignal(twoTerminalLengthModel?.CurrentBoard, SignalClassName, "N/A");
                    break;
            }
        }
        finally
        {
            StopRecordTime(recorded, nameof(NavigateToNetInformationCommand));
        }
    }
    public bool IsExtraActionAvailable => !IsDialogMode;

    /// <summary>
    /// Getter-only with no initializer, so it is false unless a derived class overrides it.
    /// </summary>
    public virtual bool IsBaseNetInfoAvailable { get; }
    public string NetClassName => GetNetClassName();

    /// <summary>
    /// Null class lists count as empty. More than one shared class sets IsMultipleNetClasses.
    /// </summary>
    public virtual List<string> NetClasses => NetInformationSourceViewModel.GetSharedClasses(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.NetClasses ?? new List<string>());
    public bool IsMultipleNetClasses => NetClasses is not null && NetClasses.Count > 1;

    private bool isNetClassesInfoExpanded;
    /// <summary>
    /// Expander state, not stored in the data objects.
    /// </summary>
    public bool IsNetClassesInfoExpanded
    {
        get => isNetClassesInfoExpanded;
        set
        {
            isNetClassesInfoExpanded = value;
            OnPropertyChanged(nameof(IsNetClassesInfoExpanded));
        }
    }

    public virtual bool IsNetNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable<PcbAccordionDataObject>(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.IsNetAvailable ?? false);

    public virtual bool IsNetClassNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable<PcbAccordionDataObject>(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.IsNetClassAvailable ?? false);

    protected virtual string GetNetClassName()
    {
        return NetInformationSourceViewModel.GetNetInfoParamName(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.NetClassName);
    }

    public string NetName => GetNetName();

    /// <summary>
    /// Returns "N/A" when the objects differ in net or nothing is selected. Otherwise it returns
    /// the first object's net name, which may be null.
    /// </summary>
    protected virtual string GetNetName()
    {
        if (!AllSelectedObjectHaveSameNet())
            return "N/A";
        return DataObjects?.FirstOrDefault()?.NetName;
    }

    /// <summary>
    /// Null class lists count as empty, as for the net and signal classes.
    /// </summary>
    public virtual List<string> DiffPairClasses => NetInformationSourceViewModel.GetSharedClasses(DataObjectsInternal?.OfType<PcbAccordionDataObject>(), prim => prim?.DiffPairClasses ?? new List<string>());
    public bool IsMultipleDiffPairClasses => DiffPairClasses is not null && DiffPairClasses.Count > 1;

    private bool isDiffPairInfoExpanded;
    public bool IsDiffPairInfoExpanded
    {
        get => isDiffPairInfoExpanded;
        set
        {
            isDiffPairInfoExpanded = value;
            OnPropertyChanged(nameof(IsDiffPairInfoExpanded));
        }
    }
    [ConverterType("LengthConverter")]
    public SmartNumericValue<long> NetLength => GetNetLength();

    /// <summary>
    /// Net length of the shared net, or long.MaxValue when the nets differ, nothing is selected, or
    /// no length can be read.
    /// </summary>
    protected virtual SmartNumericValue<long> GetNetLength()
    {
        return AllSelectedObjectHaveSameNet()
            ? DataObjects?.FirstOrDefault()?.NetLength ?? long.MaxValue
            : long.MaxValue;
    }

    [ConverterType("PcbDelayValueConverter")]
    public double Delay => GetNetDelay();
    /// <summary>
    /// Same rule as GetNetLength, with NaN as the value for no result.
    /// </summary>
    protected virtual double GetNetDelay()
    {
        return AllSelectedObjectHaveSameNet()
            ? DataObjects?.FirstOrDefault()?.Delay ?? double.NaN
            : double.NaN;
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<long> SelectedLength => GetSelectedLength();
    /// <summary>
    /// Sums Length across the selection when all objects share a net, and an overflowing sum yields
    /// long.MaxValue. Example: two segments of 400 and 600 give 1000.
    /// </summary>
    private SmartNumericValue<long> GetSelectedLength()
    {
        if (AllSelectedObjectHaveSameNet() == false) return long.MaxValue;
        try
        {
            return DataObjects.Sum(x => x.Length);
        }
        catch (OverflowException)
        {
            return long.MaxValue;
        }
    }

    [ConverterType("PcbDelayValueConverter")]
    public double SelectedDelay => GetSelectedDelay();

    /// <summary>
    /// Propagation delays summed across the selection, or NaN when the nets differ.
    /// </summary>
    protected virtual double GetSelectedDelay()
    {
        if (AllSelectedObjectHaveSameNet() == false) return double.NaN;

        try
        {
            return DataObjects.Sum(x => x.PropagationDelay);
        }
        catch (OverflowException)
        {
            return double.NaN;
        }
    }

    public double SelectedCurrent => GetSelectedCurrent();

    /// <summary>
    /// Each object's selected current is summed, while GetCurrent takes only the first object's
    /// figure.
    /// </summary>
    protected virtual double GetSelectedCurrent()
    {
        try
        {
            return AllSelectedObjectHaveSameNet() ?
                DataObjects.Sum(x => x.SelectedCurrent) : double.NaN;
        }
        catch (OverflowException)
        {
            return double.NaN;
        }
    }

    public double Current => GetCurrent();
    /// <summary>
    /// Value of the first object, or NaN when the nets differ or there is no selection.
    /// </summary>
    protected virtual double GetCurrent()
    {
        return AllSelectedObjectHaveSameNet()
            ? DataObjects?.FirstOrDefault()?.Current ?? double.NaN
            : double.NaN;
    }

    public double SelectedResistance => GetSelectedResistance();

    /// <summary>
    /// Sum of each object's selected resistance, or NaN when the nets differ.
    /// </summary>
    protected virtual double GetSelectedResistance()
    {
        try
        {
            return AllSelectedObjectHaveSameNet() == false ? double.NaN : DataObjects.Sum(x => x.SelectedResistance);
        }
        catch (OverflowException)
        {
            return double.NaN;
        }
    }

    public double Resistance => GetResistance();
    protected virtual double GetResistance()
    {
        return AllSelectedObjectHaveSameNet()
            ? DataObjects?.FirstOrDefault()?.Resistance ?? double.NaN
            : double.NaN;
    }

    /// <summary>
    /// Both proxy the net information source, so reading either one builds the source if needed.
    /// </summary>
    public bool CanShowMore { get => NetInformationSource.CanShowMore; set => NetInformationSource.CanShowMore = value; }

    public bool ShowAll { get => NetInformationSource.ShowAll; set => NetInformationSource.ShowAll = value; }

    /// <summary>
    /// AllAdditionalParameters is the unfiltered list and feeds the summaries. AdditionalParameters
    /// is the filtered list that is shown, and it is announced again when ShowAll fires.
    /// </summary>
    public List<NetInformationParameterViewModel> AllAdditionalParameters => NetInformationSource.GetAdditionalParameters();

    public ObservableCollectionEx<NetInformationParameterViewModel> AdditionalParameters =>
        NetInformationSource.GetAdditionalParametersFiltered();

    /// <summary>
    /// Only the summed selection figures and the additional parameters are combined by Summarize.
    /// Every other property is not.
    /// </summary>
    public override bool IsSummarizableProperty(string propertyName)
    {
        if (propertyName == nameof(SelectedDelay) ||
            propertyName == nameof(SelectedLength) ||
            propertyName == nameof(AdditionalParameters) ||
            propertyName == nameof(SelectedCurrent) ||
            propertyName == nameof(SelectedResistance))
            return true;
        return false;
    }

    /// <summary>
    /// Summaries of AdditionalParameters read their values from AllAdditionalParameters, so rows
    /// filtered out of the view are included.
    /// </summary>
    public override string GetSummarizeValueProperty(string propertyName)
    {
        if (propertyName == nameof(AdditionalParameters))
            return nameof(AllAdditionalParameters);
        return base.GetSummarizeValueProperty(propertyName);
    }
    /// <summary>
    /// Delay, current and resistance are combined as doubles and length as longs. The additional
    /// parameters are combined by the net information source in the current measurement system.
    /// </summary>
    public override object Summarize(string propertyName, object[] values)
    {
        if (propertyName == nameof(SelectedDelay))
            return NetHolderPrimitiveHelper.SummarizeDoubles(values);
        if (propertyName == nameof(SelectedLength))
            return NetHolderPrimitiveHelper.SummarizeLongs(values);
        if (propertyName == nameof(SelectedCurrent))
            return NetHolderPrimitiveHelper.SummarizeDoubles(values);
        if (propertyName == nameof(SelectedResistance))
            return NetHolderPrimitiveHelper.SummarizeDoubles(values);
        if (propertyName == nameof(AdditionalParameters))
            return NetInformationSource.Summarize(values, MeasurementSystem);
        return base.Summarize(propertyName, values);
    }

    /// <summary>
    /// Any DataObjects change, including one from the DataObjects setter, discards the cached net
    /// information source after the base notification.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == nameof(DataObjects)) ReloadNetInformationSource();
    }

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName
    {
        get
        {
            if (IsAutoTuning)
                return Resources.AccordionEditor_AutoTuningProcess;
            if (IsFaceFilling)
                return Resources.AccordionEditor_FaceFilling;

            return Mode switch
            {
                RT_PCB.TAccordionMode.eAccordionMode_Accordion => Resources.AccordionEditor_Accordion,
                RT_PCB.TAccordionMode.eAccordionMode_Trombone => Resources.AccordionEditor_Trombone,
                RT_PCB.TAccordionMode.eAccordionMode_Sawtooth => Resources.AccordionEditor_Sawtooth,
                _ => Resources.AccordionEditor_Accordion,
            };
        }
    }

    /// <summary>
    /// One field holds both extra modes, so auto-tuning and face filling cannot be active at the
    /// same time.
    /// </summary>
    public enum TAdditionalMode : byte
    {
        eAdditionalMode_None = 0,
        eAdditionalMode_AutoTuning = 1,
        eAdditionalMode_FaceFilling = 2
    }

    public bool IsAutoTuning
    {
        get => additionalMode == TAdditionalMode.eAdditionalMode_AutoTuning;
        // Setting false returns the mode to None even when face filling was active, because both
        // flags share additionalMode.
        private set
        {
            additionalMode = value ? TAdditionalMode.eAdditionalMode_AutoTuning : TAdditionalMode.eAdditionalMode_None;
            OnPropertyChanged(nameof(IsAutoTuning));
        }
    }


    public bool IsFaceFilling
    {
        get => additionalMode == TAdditionalMode.eAdditionalMode_FaceFilling;
        private set
        {
            additionalMode = value ? TAdditionalMode.eAdditionalMode_FaceFilling : TAdditionalMode.eAdditionalMode_None;
            OnPropertyChanged(nameof(IsFaceFilling));
        }
    }

    private TAdditionalMode additionalMode = TAdditionalMode.eAdditionalMode_None;
    /// <summary>
    /// A "Mode" entry of "AutoTraceTuning" or "FaceFilling" switches the extra mode and forces a
    /// Mode value that the restricted list allows. Any other entry, or no entry, leaves the extra
    /// mode as it was. The Mode possible values are refreshed before the base class applies the
    /// remaining settings.
    /// </summary>
    public override void SetSettings(Dictionary<string, string> settings)
    {
        if (settings.ContainsKey("Mode"))
        {
            if (settings["Mode"] == "AutoTraceTuning")
            {
                IsAutoTuning = true;
                // Without phase tuning only Accordion is allowed under auto-tuning, so Mode is
                // forced to it. With phase tuning the current mode is kept.
                if (!PcbHelper.IsPhaseTuningEnabled())
                    Mode = RT_PCB.TAccordionMode.eAccordionMode_Accordion;
            }
            else if (settings["Mode"] == "FaceFilling")
            {
                IsFaceFilling = true;
                // Trombone is the only mode allowed while face filling.
                Mode = RT_PCB.TAccordionMode.eAccordionMode_Trombone;
            }
        }

        UpdateDependentProperties(nameof(IsAutoTuning));
        UpdateDependentProperties(nameof(IsFaceFilling));

        base.SetSettings(settings);
    }

    private ICommand navigateToNetClassInformationCommand;

    [ViewGeneratorIgnore]
    public ICommand NavigateToNetClassInformationCommand => navigateToNetClassInformationCommand ??=
        new RelayCommand<string>(NavigateToNetClassInformation, p => !IsDialogMode);

    private void NavigateToNetClassInformation(string netClass)
    {
        var recorded = StartRecordTime();
        try
        {
            var twoTerminalLengthModel = DataObjectsInternal.OfType<PcbAccordionDataObject>().FirstOrDefault();
            PcbHelper.NavigateToNetClass(twoTerminalLengthModel?.CurrentBoard, netClass);
        }
        finally
        {
            StopRecordTime(recorded, nameof(NavigateToNetClassInformationCommand));
        }
    }

    /// <summary>
    /// A change to either extra-mode flag recomputes the allowed Mode values.
    /// </summary>
    protected override void UpdateDependentProperties(string propertyName)
    {
        base.UpdateDependentProperties(propertyName);

        if ((propertyName == nameof(IsAutoTuning)) || (propertyName == nameof(IsFaceFilling)))
        {
            UpdatePossibleValues(GetPropertyByName(nameof(Mode)));
        }
    }

    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(PcbAccordionDataObject);

    [ViewGeneratorIgnore]
    public IEnumerable<PcbAccordionDataObject> DataObjects
    {
        get => DataObjectsInternal?.Cast<PcbAccordionDataObject>();
        set
        {
            if (ReferenceEquals(DataObjectsInternal, value)) return;
            DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    /// <summary>
    /// Style receives focus first.
    /// </summary>
    [ViewGeneratorIgnore]
    public override string DefaultFocusedPropertyName => nameof(Style);

    public string DiffPairName => GetDiffPairName();

    public string DiffPairClassName => GetDiffPairClassName();

    /// <summary>
    /// Each setter from here through Layer follows one pattern: a per-property suppress flag drops
    /// writes made while that same property is being set, and the flag is cleared in finally. Gap,
    /// Radius, Amplitude, MinAmplitude and MiterRadiusRatio also skip the write when the value is
    /// unchanged.
    /// </summary>
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> Gap
    {
        get => GetGap();
        set
        {
            if (suppressGap) return;
            // Compared against a fresh read, so writing the value already shown does not touch the
            // objects.
            if (GetGap() != value)
            {
                try
                {
                    suppressGap = true;
                    SetGap(value);
                }
                finally
                {
                    suppressGap = false;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same guarded, compare-first write as Gap.
    /// </summary>
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> Radius
    {
        get => GetRadius();
        set
        {
            if (suppressRadius) return;
            if (GetRadius() != value)
            {
                try
                {
                    suppressRadius = true;
                    SetRadius(value);
                }
                finally
                {
                    suppressRadius = false;
                }
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> Amplitude
    {
        get => GetAmplitude();
        set
        {
            if (suppressAmplitude) return;
            if (GetAmplitude() != value)
            {
                try
                {
                    suppressAmplitude = true;
                    SetAmplitude(value);
                }
                finally
                {
                    suppressAmplitude = false;
                }
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> MinAmplitude
    {
        get => GetMinAmplitude();
        set
        {
            if (suppressMinAmplitude) return;
            if (GetMinAmplitude() != value)
            {
                try
                {
                    suppressMinAmplitude = true;
                    SetMinAmplitude(value);
                }
                finally
                {
                    suppressMinAmplitude = false;
                }
            }
        }
    }

    /// <summary>
    /// Asks every selected object to refresh its recent length list. A null selection is skipped.
    /// </summary>
    private void OnTargetLengthChanged()
    {
        if (DataObjects is not null)
        {
            foreach (var dataObject in DataObjects)
            {
                dataObject.RefreshRecentLengths();
            }
        }
    }

    /// <summary>
    /// After the write every object refreshes its recent lengths. This runs after the flag is
    /// cleared and is skipped for a suppressed reentrant write.
    /// </summary>
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> TargetLength
    {
        get => GetTargetLength();
        set
        {
            if (suppressTargetLength) return;
            try
            {
                suppressTargetLength = true;
                SetTargetLength(value);
            }
            finally
            {
                suppressTargetLength = false;
            }
            OnTargetLengthChanged();
        }
    }

    /// <summary>
    /// There is no unchanged-value check here, so an equal value is still written and announced.
    /// </summary>
    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> RadiusIncrement
    {
        get => GetRadiusIncrement();
        set
        {
            if (suppressRadiusIncrement) return;
            try
            {
                suppressRadiusIncrement = true;
                SetRadiusIncrement(value);
            }
            finally
            {
                suppressRadiusIncrement = false;
            }
        }
    }

    public bool ClipToTargetLength
    {
        get => GetClipToTargetLength();
        set
        {
            if (suppressClipToTargetLength) return;
            try
            {
                suppressClipToTargetLength = true;
                SetClipToTargetLength(value);
            }
            finally
            {
                suppressClipToTargetLength = false;
            }
        }
    }

    public RT_PCB.TAccordionStyle Style
    {
        get => GetStyle();
        set
        {
            if (suppressStyle) return;
            try
            {
                suppressStyle = true;
                SetStyle(value);
            }
            finally
            {
                suppressStyle = false;
            }
        }
    }

    /// <summary>
    /// SetSettings writes this directly to fit the mode that auto-tuning or face filling allows.
    /// </summary>
    public RT_PCB.TAccordionMode Mode
    {
        get => GetMode();
        set
        {
            if (suppressMode) return;
            try
            {
                suppressMode = true;
                SetMode(value);
            }
            finally
            {
                suppressMode = false;
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> AmplitudeIncrement
    {
        get => GetAmplitudeIncrement();
        set
        {
            if (suppressAmplitudeIncrement) return;
            try
            {
                suppressAmplitudeIncrement = true;
                SetAmplitudeIncrement(value);
            }
            finally
            {
                suppressAmplitudeIncrement = false;
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> GapIncrement
    {
        get => GetGapIncrement();
        set
        {
            if (suppressGapIncrement) return;
            try
            {
                suppressGapIncrement = true;
                SetGapIncrement(value);
            }
            finally
            {
                suppressGapIncrement = false;
            }
        }
    }

    public bool ShowLengthGauge
    {
        get => GetShowLengthGauge();
        set
        {
            if (suppressShowLengthGauge) return;
            try
            {
                suppressShowLengthGauge = true;
                SetShowLengthGauge(value);
            }
            finally
            {
                suppressShowLengthGauge = false;
            }
        }
    }

    /// <summary>
    /// Written by SelectedRule from a matched-length wrapper, and read by GetSelectedRule to find
    /// that wrapper again.
    /// </summary>
    public RT_PCB.IPCB_MatchedNetLengthsConstraint ActualMatchedLengthRule
    {
        get => GetActualMatchedLengthRule();
        set
        {
            if (suppressActualMatchedLengthRule) return;
            try
            {
                suppressActualMatchedLengthRule = true;
                SetActualMatchedLengthRule(value);
            }
            finally
            {
                suppressActualMatchedLengthRule = false;
            }
        }
    }

    /// <summary>
    /// Compared as an exact double before writing.
    /// </summary>
    public double MiterRadiusRatio
    {
        get => GetMiterRadiusRatio();
        set
        {
            if (suppressMiterRadiusRatio) return;
            if (GetMiterRadiusRatio() != value)
            {
                try
                {
                    suppressMiterRadiusRatio = true;
                    SetMiterRadiusRatio(value);
                }
                finally
                {
                    suppressMiterRadiusRatio = false;
                }
            }
        }
    }

    /// <summary>
    /// Read-only. It is 0 when there is no selection.
    /// </summary>
    public double MiterIncrement => GetMiterIncrement();

    /// <summary>
    /// Backs SelectedSourceNet. The getter and setter convert between raw objects and wrappers.
    /// </summary>
    public IBaseWrapper LastSourceNet
    {
        get => GetLastSourceNet();
        set
        {
            if (suppressLastSourceNet) return;
            try
            {
                suppressLastSourceNet = true;
                SetLastSourceNet(value);
            }
            finally
            {
                suppressLastSourceNet = false;
            }
        }
    }

    public IBaseWrapper LastSourceDiffPair
    {
        get => GetLastSourceDiffPair();
        set
        {
            if (suppressLastSourceDiffPair) return;
            try
            {
                suppressLastSourceDiffPair = true;
                SetLastSourceDiffPair(value);
            }
            finally
            {
                suppressLastSourceDiffPair = false;
            }
        }
    }

    /// <summary>
    /// Asks every selected object to refresh its recent delay list. A null selection is skipped.
    /// </summary>
    private void OnTargetDelayChanged()
    {
        if (DataObjects is not null)
        {
            foreach (var dataObject in DataObjects)
            {
                dataObject.RefreshRecentDelays();
            }
        }
    }
    /// <summary>
    /// Works like TargetLength: once the write finishes, every object refreshes its recent delays.
    /// </summary>
    public double TargetDelay
    {
        get => GetTargetDelay();
        set
        {
            if (suppressTargetDelay) return;
            try
            {
                suppressTargetDelay = true;
                SetTargetDelay(value);
            }
            finally
            {
                suppressTargetDelay = false;
            }
            OnTargetDelayChanged();
        }
    }

    /// <summary>
    /// Chooses whether a rule applies its MaxDelay or its MaxValue in SelectedRule.
    /// </summary>
    public bool UseDelayUnits
    {
        get => GetUseDelayUnits();
        set
        {
            if (suppressUseDelayUnits) return;
            try
            {
                suppressUseDelayUnits = true;
                SetUseDelayUnits(value);
            }
            finally
            {
                suppressUseDelayUnits = false;
            }
        }
    }

    /// <summary>
    /// The only SmartNumericValue property here backed by a double.
    /// </summary>
    [ConverterType("SmartNumericDoubleConverter")]
    public SmartNumericValue<double> ToothAngle
    {
        get => GetToothAngle();
        set
        {
            if (suppressToothAngle) return;
            try
            {
                suppressToothAngle = true;
                SetToothAngle(value);
            }
            finally
            {
                suppressToothAngle = false;
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> ToothWidth
    {
        get => GetToothWidth();
        set
        {
            if (suppressToothWidth) return;
            try
            {
                suppressToothWidth = true;
                SetToothWidth(value);
            }
            finally
            {
                suppressToothWidth = false;
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> ToothMinJoint
    {
        get => GetToothMinJoint();
        set
        {
            if (suppressToothMinJoint) return;
            try
            {
                suppressToothMinJoint = true;
                SetToothMinJoint(value);
            }
            finally
            {
                suppressToothMinJoint = false;
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> ToothMinHeight
    {
        get => GetToothMinHeight();
        set
        {
            if (suppressToothMinHeight) return;
            try
            {
                suppressToothMinHeight = true;
                SetToothMinHeight(value);
            }
            finally
            {
                suppressToothMinHeight = false;
            }
        }
    }

    [ConverterType("LengthConverter")]
    public SmartNumericValue<int> ToothActualHeight
    {
        get => GetToothActualHeight();
        set
        {
            if (suppressToothActualHeight) return;
            try
            {
                suppressToothActualHeight = true;
                SetToothActualHeight(value);
            }
            finally
            {
                suppressToothActualHeight = false;
            }
        }
    }

    public bool SingleSide
    {
        get => GetSingleSide();
        set
        {
            if (suppressSingleSide) return;
            try
            {
                suppressSingleSide = true;
                SetSingleSide(value);
            }
            finally
            {
                suppressSingleSide = false;
            }
        }
    }

    public bool ToothFixedSize
    {
        get => GetToothFixedSize();
        set
        {
            if (suppressToothFixedSize) return;
            try
            {
                suppressToothFixedSize = true;
                SetToothFixedSize(value);
            }
            finally
            {
                suppressToothFixedSize = false;
            }
        }
    }

    public int OutputTracesCount
    {
        get => GetOutputTracesCount();
        set
        {
            if (suppressOutputTracesCount) return;
            try
            {
                suppressOutputTracesCount = true;
                SetOutputTracesCount(value);
            }
            finally
            {
                suppressOutputTracesCount = false;
            }
        }
    }

    /// <summary>
    /// Copied from a matched-length wrapper by SelectedRule. GetSelectedRule compares it to choose
    /// between wrappers that share a rule ID.
    /// </summary>
    public bool UseTargetSource
    {
        get => GetUseTargetSource();
        set
        {
            if (suppressUseTargetSource) return;
            try
            {
                suppressUseTargetSource = true;
                SetUseTargetSource(value);
            }
            finally
            {
                suppressUseTargetSource = false;
            }
        }
    }

    /// <summary>
    /// Choices are limited to the first object's layers through GetPropertyPossibleValues.
    /// </summary>
    public IBaseWrapper Layer
    {
        get => GetLayer();
        set
        {
            if (suppressLayer) return;
            try
            {
                suppressLayer = true;
                SetLayer(value);
            }
            finally
            {
                suppressLayer = false;
            }
        }
    }

    /// <summary>
    /// Null without a selection. Otherwise the value is read from the objects as a string.
    /// </summary>
    private string GetDiffPairName()
    {
        if (DataObjectsInternal == null) return null;
        return (string)this.GetDataObjectPropertyValue(nameof(DiffPairName));
    }

    private string GetDiffPairClassName()
    {
        if (DataObjectsInternal == null) return null;
        return (string)this.GetDataObjectPropertyValue(nameof(DiffPairClassName));
    }

    /// <summary>
    /// Null without a selection. Otherwise the stored value is unboxed as int, which requires a
    /// boxed int, and is converted to SmartNumericValue&lt;int&gt;.
    /// </summary>
    private SmartNumericValue<int> GetGap()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(Gap));
    }

    /// <summary>
    /// Writes the value to the selection, then announces the property. The same order is used by
    /// every setter helper below.
    /// </summary>
    private void SetGap(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(Gap), newValue);
        OnPropertyChanged(nameof(Gap));
    }

    private SmartNumericValue<int> GetRadius()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(Radius));
    }

    private void SetRadius(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(Radius), newValue);
        OnPropertyChanged(nameof(Radius));
    }

    private SmartNumericValue<int> GetAmplitude()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(Amplitude));
    }

    private void SetAmplitude(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(Amplitude), newValue);
        OnPropertyChanged(nameof(Amplitude));
    }

    private SmartNumericValue<int> GetMinAmplitude()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(MinAmplitude));
    }

    private void SetMinAmplitude(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(MinAmplitude), newValue);
        OnPropertyChanged(nameof(MinAmplitude));
    }

    /// <summary>
    /// ChangeTargetLength reads this through an int cast to compare with a picked value.
    /// </summary>
    private SmartNumericValue<int> GetTargetLength()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(TargetLength));
    }

    private void SetTargetLength(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(TargetLength), newValue);
        OnPropertyChanged(nameof(TargetLength));
    }

    private SmartNumericValue<int> GetRadiusIncrement()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(RadiusIncrement));
    }

    private void SetRadiusIncrement(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(RadiusIncrement), newValue);
        OnPropertyChanged(nameof(RadiusIncrement));
    }

    /// <summary>
    /// False without a selection. Otherwise the stored value must be a boxed bool.
    /// </summary>
    private bool GetClipToTargetLength()
    {
        if (DataObjectsInternal == null) return false;
        return (bool)this.GetDataObjectPropertyValue(nameof(ClipToTargetLength));
    }

    private void SetClipToTargetLength(bool newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ClipToTargetLength), newValue);
        OnPropertyChanged(nameof(ClipToTargetLength));
    }

    private RT_PCB.TAccordionStyle GetStyle()
    {
        if (DataObjectsInternal == null) return default;
        return (RT_PCB.TAccordionStyle)this.GetDataObjectPropertyValue(nameof(Style));
    }

    private void SetStyle(RT_PCB.TAccordionStyle newValue)
    {
        this.SetDataObjectPropertyValue(nameof(Style), newValue);
        OnPropertyChanged(nameof(Style));
    }

    /// <summary>
    /// Falls back to Accordion without a selection, matching the label fallback in
    /// DataObjectTypeDisplayName.
    /// </summary>
    private RT_PCB.TAccordionMode GetMode()
    {
        if (DataObjectsInternal == null) return RT_PCB.TAccordionMode.eAccordionMode_Accordion;
        return (RT_PCB.TAccordionMode)this.GetDataObjectPropertyValue(nameof(Mode));
    }

    private void SetMode(RT_PCB.TAccordionMode newValue)
    {
        this.SetDataObjectPropertyValue(nameof(Mode), newValue);
        OnPropertyChanged(nameof(Mode));
    }

    private SmartNumericValue<int> GetAmplitudeIncrement()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(AmplitudeIncrement));
    }

    private void SetAmplitudeIncrement(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(AmplitudeIncrement), newValue);
        OnPropertyChanged(nameof(AmplitudeIncrement));
    }

    private SmartNumericValue<int> GetGapIncrement()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(GapIncrement));
    }

    private void SetGapIncrement(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(GapIncrement), newValue);
        OnPropertyChanged(nameof(GapIncrement));
    }

    private bool GetShowLengthGauge()
    {
        if (DataObjectsInternal == null) return false;
        return (bool)this.GetDataObjectPropertyValue(nameof(ShowLengthGauge));
    }

    private void SetShowLengthGauge(bool newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ShowLengthGauge), newValue);
        OnPropertyChanged(nameof(ShowLengthGauge));
    }

    private RT_PCB.IPCB_MatchedNetLengthsConstraint GetActualMatchedLengthRule()
    {
        if (DataObjectsInternal == null) return null;
        return (RT_PCB.IPCB_MatchedNetLengthsConstraint)this.GetDataObjectPropertyValue(nameof(ActualMatchedLengthRule));
    }

    private void SetActualMatchedLengthRule(RT_PCB.IPCB_MatchedNetLengthsConstraint newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ActualMatchedLengthRule), newValue);
        OnPropertyChanged(nameof(ActualMatchedLengthRule));
    }

    /// <summary>
    /// Returns 0 without a selection. Otherwise the stored value must be a boxed double.
    /// </summary>
    private double GetMiterRadiusRatio()
    {
        if (DataObjectsInternal == null) return 0;
        return (double)this.GetDataObjectPropertyValue(nameof(MiterRadiusRatio));
    }

    private void SetMiterRadiusRatio(double newValue)
    {
        this.SetDataObjectPropertyValue(nameof(MiterRadiusRatio), newValue);
        OnPropertyChanged(nameof(MiterRadiusRatio));
    }

    private double GetMiterIncrement()
    {
        if (DataObjectsInternal == null) return 0;
        return (double)this.GetDataObjectPropertyValue(nameof(MiterIncrement));
    }

    /// <summary>
    /// A null stored value yields the placeholder from GetEmptySelectionForExternalListProperty.
    /// Otherwise the raw object is wrapped as a PcbNet.
    /// </summary>
    private IBaseWrapper GetLastSourceNet()
    {
        var lastSourceNet = this.GetDataObjectPropertyValue(nameof(LastSourceNet));
        if (lastSourceNet == null)
            return GetEmptySelectionForExternalListProperty(nameof(LastSourceNet)) as IBaseWrapper;

        var wrapper = WrapExternalObject(lastSourceNet, BaseWrapperType.PcbNet);
        return wrapper;
    }

    /// <summary>
    /// Stores the unwrapped object, and null clears the source net.
    /// </summary>
    private void SetLastSourceNet(IBaseWrapper newValue)
    {
        this.SetDataObjectPropertyValue(nameof(LastSourceNet), newValue?.WrappedObject);
        OnPropertyChanged(nameof(LastSourceNet));
    }

    /// <summary>
    /// A null stored value yields the placeholder. Otherwise the raw object is wrapped with the
    /// PcbDiffPairWithLength type.
    /// </summary>
    private IBaseWrapper GetLastSourceDiffPair()
    {
        var lastSourceDiffPair = this.GetDataObjectPropertyValue(nameof(LastSourceDiffPair));
        if (lastSourceDiffPair == null)
            return GetEmptySelectionForExternalListProperty(nameof(LastSourceDiffPair)) as IBaseWrapper;

        var wrapper = WrapExternalObject(lastSourceDiffPair, BaseWrapperType.PcbDiffPairWithLength);
        return wrapper;
    }

    private void SetLastSourceDiffPair(IBaseWrapper newValue)
    {
        this.SetDataObjectPropertyValue(nameof(LastSourceDiffPair), newValue?.WrappedObject);
        OnPropertyChanged(nameof(LastSourceDiffPair));
    }

    /// <summary>
    /// Returns 0 without a selection, so ChangeTargetDelay compares against 0.
    /// </summary>
    private double GetTargetDelay()
    {
        if (DataObjectsInternal == null) return 0;
        return (double)this.GetDataObjectPropertyValue(nameof(TargetDelay));
    }

    private void SetTargetDelay(double newValue)
    {
        this.SetDataObjectPropertyValue(nameof(TargetDelay), newValue);
        OnPropertyChanged(nameof(TargetDelay));
    }

    private bool GetUseDelayUnits()
    {
        if (DataObjectsInternal == null) return false;
        return (bool)this.GetDataObjectPropertyValue(nameof(UseDelayUnits));
    }

    private void SetUseDelayUnits(bool newValue)
    {
        this.SetDataObjectPropertyValue(nameof(UseDelayUnits), newValue);
        OnPropertyChanged(nameof(UseDelayUnits));
    }

    /// <summary>
    /// Null without a selection. Otherwise the value is unboxed as double.
    /// </summary>
    private SmartNumericValue<double> GetToothAngle()
    {
        if (DataObjectsInternal == null) return null;
        return (double)this.GetDataObjectPropertyValue(nameof(ToothAngle));
    }

    private void SetToothAngle(SmartNumericValue<double> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ToothAngle), newValue);
        OnPropertyChanged(nameof(ToothAngle));
    }

    private SmartNumericValue<int> GetToothWidth()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(ToothWidth));
    }

    private void SetToothWidth(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ToothWidth), newValue);
        OnPropertyChanged(nameof(ToothWidth));
    }

    private SmartNumericValue<int> GetToothMinJoint()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(ToothMinJoint));
    }

    private void SetToothMinJoint(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ToothMinJoint), newValue);
        OnPropertyChanged(nameof(ToothMinJoint));
    }

    private SmartNumericValue<int> GetToothMinHeight()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(ToothMinHeight));
    }

    private void SetToothMinHeight(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ToothMinHeight), newValue);
        OnPropertyChanged(nameof(ToothMinHeight));
    }

    private SmartNumericValue<int> GetToothActualHeight()
    {
        if (DataObjectsInternal == null) return null;
        return (int)this.GetDataObjectPropertyValue(nameof(ToothActualHeight));
    }

    private void SetToothActualHeight(SmartNumericValue<int> newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ToothActualHeight), newValue);
        OnPropertyChanged(nameof(ToothActualHeight));
    }

    private bool GetSingleSide()
    {
        if (DataObjectsInternal == null) return false;
        return (bool)this.GetDataObjectPropertyValue(nameof(SingleSide));
    }

    private void SetSingleSide(bool newValue)
    {
        this.SetDataObjectPropertyValue(nameof(SingleSide), newValue);
        OnPropertyChanged(nameof(SingleSide));
    }

    private bool GetToothFixedSize()
    {
        if (DataObjectsInternal == null) return false;
        return (bool)this.GetDataObjectPropertyValue(nameof(ToothFixedSize));
    }

    private void SetToothFixedSize(bool newValue)
    {
        this.SetDataObjectPropertyValue(nameof(ToothFixedSize), newValue);
        OnPropertyChanged(nameof(ToothFixedSize));
    }

    /// <summary>
    /// Returns 0 without a selection.
    /// </summary>
    private int GetOutputTracesCount()
    {
        if (DataObjectsInternal == null) return 0;
        return (int)this.GetDataObjectPropertyValue(nameof(OutputTracesCount));
    }

    private void SetOutputTracesCount(int newValue)
    {
        this.SetDataObjectPropertyValue(nameof(OutputTracesCount), newValue);
        OnPropertyChanged(nameof(OutputTracesCount));
    }

    private bool GetUseTargetSource()
    {
        if (DataObjectsInternal == null) return false;
        return (bool)this.GetDataObjectPropertyValue(nameof(UseTargetSource));
    }

    private void SetUseTargetSource(bool newValue)
    {
        this.SetDataObjectPropertyValue(nameof(UseTargetSource), newValue);
        OnPropertyChanged(nameof(UseTargetSource));
    }

    /// <summary>
    /// A null stored layer yields the base class's empty selection. Otherwise the raw object is
    /// wrapped as a PcbLayer.
    /// </summary>
    private IBaseWrapper GetLayer()
    {
        var layer = this.GetDataObjectPropertyValue(nameof(Layer));
        if (layer == null)
            return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;

        var wrapper = WrapExternalObject(layer, BaseWrapperType.PcbLayer);
        return wrapper;
    }

    /// <summary>
    /// Stores the unwrapped layer object, and null is written as null.
    /// </summary>
    private void SetLayer(IBaseWrapper newValue)
    {
        this.SetDataObjectPropertyValue(nameof(Layer), newValue?.WrappedObject);
        OnPropertyChanged(nameof(Layer));
    }

    /// <summary>
    /// One reentrancy flag per data-backed property. Each is true only while its own setter writes,
    /// and any write to the same property during that time is dropped.
    /// </summary>
    private bool suppressGap;

    private bool suppressRadius;

    private bool suppressAmplitude;

    private bool suppressMinAmplitude;

    private bool suppressTargetLength;

    private bool suppressRadiusIncrement;

    private bool suppressClipToTargetLength;

    private bool suppressStyle;

    private bool suppressMode;

    private bool suppressAmplitudeIncrement;

    private bool suppressGapIncrement;

    private bool suppressShowLengthGauge;

    private bool suppressActualMatchedLengthRule;

    private bool suppressMiterRadiusRatio;

    private bool suppressLastSourceNet;

    private bool suppressLastSourceDiffPair;

    private bool suppressTargetDelay;

    private bool suppressUseDelayUnits;

    private bool suppressToothAngle;

    private bool suppressToothWidth;

    private bool suppressToothMinJoint;

    private bool suppressToothMinHeight;

    private bool suppressToothActualHeight;

    private bool suppressSingleSide;

    private bool suppressToothFixedSize;

    private bool suppressOutputTracesCount;

    private bool suppressUseTargetSource;

    private bool suppressLayer;


    /// <summary>
    /// Guards TargetLengthMode in the same way while SetTargetLengthMode also updates SelectedRule.
    /// </summary>
    private bool suppressTargetLengthMode;
}
