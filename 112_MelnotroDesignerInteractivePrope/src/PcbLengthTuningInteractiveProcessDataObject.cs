/*
 * Exposes the settings of a PCB length-tuning process as bindable properties. This covers the
 * accordion and sawtooth tooth shape, the target length or delay, the source net or diff pair, and
 * the length rules. Reads go straight to ParentObject, which is the base parent viewed as
 * IPCB_AccordionMakerSettings. Writes go through CallDomainSetter or InvokeDomainMethod and then
 * raise OnPropertyChanged. Four collections are built on first access and kept in fields; Refresh
 * and Reload methods update them, and Dispose disposes the rule and source-net wrappers. The text
 * "N/A" marks a value that is not available.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Edp.Classes.Utils;


using Contracts;

using RT_PCB;

/// <summary>
/// Serves as a root for all tuning (Length Tuner) objects and properties,
/// merges both Accordion and Sawtooth tuning objects.
/// </summary>
public class PcbLengthTuningInteractiveProcessDataObject : BasePcbInteractiveProcessDataObject,
                                                           IPcbRuleEdit,
                                                           ITuningProcessObject,
                                                           IAccordionDataObject
{
    /// <summary>
    /// Cache behind SourceNets, built once on first read and disposed and cleared in Dispose.
    /// </summary>
    private ObservableCollection<PcbNetWithLengthInterfaceWrapper> sourceNets;
    /// <summary>
    /// Cache behind RecentLengths; RefreshRecentLengths only prepends to it and never removes
    /// entries.
    /// </summary>
    private ObservableCollection<PcbIntegerMeasurementWrapper> recentLengths;
    /// <summary>
    /// Cache behind Rules; ReloadRules and SetActualMatchedLengthRule replace the whole collection
    /// rather than editing it.
    /// </summary>
    private ObservableCollection<PcbLengthRangeInterfaceWrapper> rules;
    /// <summary>
    /// Cache behind RecentDelays, filled from the domain's recently used delays.
    /// </summary>
    private ObservableCollection<double> recentDelays;

    /// <summary>
    /// Both diff pair names are virtual and return "N/A" here, so IsDiffPairAvailable stays false
    /// unless a derived type overrides DiffPairName.
    /// </summary>
    public virtual string DiffPairClassName => "N/A";
    public virtual string DiffPairName => "N/A";
    /// <summary>
    /// The availability flags use case-sensitive ordinal comparison against the literal "N/A", so
    /// any other text, including an empty string, counts as available.
    /// </summary>
    public bool IsDiffPairAvailable => !string.Equals(DiffPairName, "N/A");
    /// <summary>
    /// Recomputed on every read through the helper service; nothing here caches it.
    /// </summary>
    public string NetClassName => GetNetClassName();
    public bool IsNetClassAvailable => !string.Equals(NetClassName, "N/A");
    public string NetName => GetNetName();
    public bool IsNetNameAvailable => !string.Equals(NetName, "N/A");
    /// <summary>
    /// Impedance and MaxCurrent come from private getters that always return "N/A".
    /// </summary>
    public string Impedance => GetImpedance();
    public string MaxCurrent => GetMaxCurrent();
    /// <summary>
    /// Falls back to 0 when the net does not implement IPCB_PrimDelay.
    /// </summary>
    public double Delay => GetDelay();

    /// <summary>
    /// Returns long.MaxValue when there is no parent, no net, a net that is not IPCB_Net2, or a
    /// signal length of -1. For example, a raw length of 12000 is returned as is, while -1 becomes
    /// long.MaxValue.
    /// </summary>
    public long NetLength
    {
        get
        {
            // The cast is checked with a property pattern, so a null result and an object of the
            // wrong type take the same early-return path.
            if ((ParentObject?.GetState_Net() as IPCB_Net2) is not { } net)
            {
                return long.MaxValue;
            }

            var length = net.GetState_SignalLength();

            return length == -1 ? long.MaxValue : length;
        }
    }

    /// <summary>
    /// A null parent makes the comparison null == false, which is false, so tuning counts as
    /// started only with a parent whose UseBeforePlacing returns false.
    /// </summary>
    public bool IsTuningStarted => ParentObject?.UseBeforePlacing() == false;

    private string GetMaxCurrent() => "N/A";

    /// <summary>
    /// Unlike NetLength, this reads ParentObject without a null check, so it needs a parent object.
    /// </summary>
    private double GetDelay()
    {
        var prim = ParentObject.GetState_Net() as IPCB_PrimDelay;
        return prim?.GetState_PropagationDelay() ?? 0;
    }

    private string GetImpedance() => "N/A";

    /// <summary>
    /// Returns "N/A" both for a missing net and for a net whose name is null.
    /// </summary>
    private string GetNetName()
    {
        var net = ParentObject.GetState_Net();
        if (net is null)
        {
            return "N/A";
        }

        // The using declaration releases the net's COM reference when the method returns, after
        // the name has been read.
        using var comObjectReleaser = new ComObjectReleaser(net);
        return net.GetState_Name() ?? "N/A";
    }

    /// <summary>
    /// Delegates to the helper service for the current Board and passes the net even when it is
    /// null.
    /// </summary>
    private string GetNetClassName() =>
        DataObjectHelper.PcbHelperService.GetClassNameForNet(ParentObject.GetState_Net(), Board);

    #region AccordionSettings

    #region Tooth Settings

    /// <summary>
    /// The setter returns early when there is no parent, or when the new value equals the current
    /// one at the precision of the active MeasurementSystem. Otherwise it writes to the domain and
    /// raises a change notification.
    /// </summary>
    public int Gap
    {
        get => ParentObject?.GetState_Gap() ?? default; // It is actually Radius
        set
        {
            if (Precision.IsValuesEqualsForCurrentPrecision(Gap, value, MeasurementSystem) || ParentObject == null)
            {
                return;
            }

            // CallDomainSetter hands value to the lambda as parentVal; the notification follows
            // only after that call returns.
            CallDomainSetter(parentVal => ParentObject.SetState_Gap(parentVal), value);
            OnPropertyChanged(nameof(Gap));
        }
    }


    /// <summary>
    /// Follows the same pattern as Gap, so a change smaller than the current precision writes
    /// nothing and raises no notification.
    /// </summary>
    public int Amplitude
    {
        get => ParentObject?.GetState_Amplitude() ?? default;
        set
        {
            if (Precision.IsValuesEqualsForCurrentPrecision(Amplitude, value, MeasurementSystem) ||
                ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => ParentObject.SetState_Amplitude(parentVal), value);
            OnPropertyChanged(nameof(Amplitude));
        }
    }

    /// <summary>
    /// An alias for Gap. The exact integer check here runs before the precision check in the Gap
    /// setter, and only a Gap notification is raised, never one for Radius.
    /// </summary>
    public int Radius
    {
        get => Gap;
        set
        {
            if (Gap == value)
            {
                return;
            }

            Gap = value;
        }
    }

    /// <summary>
    /// Maps straight to GapIncrement in both directions, so the two always hold the same value.
    /// </summary>
    public int RadiusIncrement { get => GetRadiusIncrement(); set => SetRadiusIncrement(value); }


    private int GetRadiusIncrement() => GapIncrement;

    private void SetRadiusIncrement(int radiusIncrement)
    {
        GapIncrement = radiusIncrement;
    }

    /// <summary>
    /// Reads and writes the same amplitude state as Amplitude but skips the precision check.
    /// Setting 100 when the amplitude is already 100 still calls the domain setter and raises
    /// ToothActualHeight.
    /// </summary>
    public int ToothActualHeight
    {
        get => ParentObject?.GetState_Amplitude() ?? default;
        set
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => ParentObject.SetState_Amplitude(parentVal), value);
            OnPropertyChanged(nameof(ToothActualHeight));
        }
    }

    /// <summary>
    /// This and the other tooth settings below guard only against a missing parent. Every
    /// assignment calls the domain setter and raises a notification, even when the value is
    /// unchanged.
    /// </summary>
    public bool SingleSide
    {
        get => ParentObject?.GetState_SingleSide() ?? default;
        set
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => ParentObject.SetState_SingleSide(parentVal), value);
            OnPropertyChanged(nameof(SingleSide));
        }
    }

    public bool ToothFixedSize
    {
        get => ParentObject?.GetState_SawtoothFixedSize() ?? default;
        set
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => ParentObject.SetState_SawtoothFixedSize(parentVal), value);
            OnPropertyChanged(nameof(ToothFixedSize));
        }
    }

    /// <summary>
    /// The angle is a double, and it is passed through without any precision comparison.
    /// </summary>
    public double ToothAngle
    {
        get => ParentObject?.GetState_SawtoothAngle() ?? default;
        set
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => ParentObject.SetState_SawtoothAngle(parentVal), value);
            OnPropertyChanged(nameof(ToothAngle));
        }
    }

    public int ToothWidth
    {
        get => ParentObject?.GetState_SawtoothWidth() ?? default;
        set
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => ParentObject.SetState_SawtoothWidth(parentVal), value);
            OnPropertyChanged(nameof(ToothWidth));
        }
    }

    public int ToothMinJoint
    {
        get => ParentObject?.GetState_SawtoothMinJoint() ?? default;
        set
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => ParentObject.SetState_SawtoothMinJoint(parentVal), value);
            OnPropertyChanged(nameof(ToothMinJoint));
        }
    }

    public int ToothMinHeight
    {
        get => ParentObject?.GetState_SawtoothMinHeight() ?? default;
        set
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => ParentObject.SetState_SawtoothMinHeight(parentVal), value);
            OnPropertyChanged(nameof(ToothMinHeight));
        }
    }

    #endregion Tooth Settings

    #region Target Length

    /// <summary>
    /// Built once, so nets added to the board later appear only after Dispose clears the cache.
    /// </summary>
    public ObservableCollection<PcbNetWithLengthInterfaceWrapper> SourceNets =>
        sourceNets ??= GetSourceNets();

    /// <summary>
    /// Wraps every board net, sorts by Length with the longest first, and drops the wrapper whose
    /// WrappedObject is this object's Net, compared by reference. For example, with nets A (500)
    /// and B (300) and the tuned net C, the result is [A, B]. SetTargetLengthMode therefore treats
    /// A as the default source.
    /// </summary>
    public ObservableCollection<PcbNetWithLengthInterfaceWrapper> GetSourceNets() =>
        new(
            DataObjectHelper.PcbHelperService
                .GetNetList(Board)
                .Select(n => new PcbNetWithLengthInterfaceWrapper(n, this))
                .OrderByDescending(n => n.Length)
                .Where(n => n.WrappedObject != Net)
            );

    public ObservableCollection<PcbIntegerMeasurementWrapper> RecentLengths =>
        recentLengths ??= GetRecentLengths();

    /// <summary>
    /// Copies the filtered recent lengths into a new observable collection that keeps the domain's
    /// order.
    /// </summary>
    public ObservableCollection<PcbIntegerMeasurementWrapper> GetRecentLengths()
    {
        var result = new ObservableCollection<PcbIntegerMeasurementWrapper>();

        GetRecentUsedLengths()?.ForEach(w => result.Add(w));

        return result;
    }

    /// <summary>
    /// Each value not yet present, matched by Value, is inserted at index 0, so new values end up
    /// in reverse order. Starting from [10] with recent values [20, 30, 10]: 20 gives [20, 10], 30
    /// gives [30, 20, 10], and 10 is skipped.
    /// </summary>
    public void RefreshRecentLengths()
    {
        foreach (var recent in GetRecentUsedLengths())
        {
            // Reading RecentLengths builds the cache first if it has not been created yet.
            if (RecentLengths.All(r => r.Value != recent.Value))
            {
                RecentLengths.Insert(0, recent);
            }
        }
    }

    public ObservableCollection<PcbLengthRangeInterfaceWrapper> Rules => rules ??= GetRules();

    /// <summary>
    /// The target range is recalculated before the list is rebuilt, so the new wrappers read the
    /// updated ranges. Assigning the field raises no collection event of its own, which is why
    /// Rules is notified explicitly.
    /// </summary>
    public void ReloadRules()
    {
        ParentObject?.RecalculateTargetRange();

        rules = GetRules();

        OnPropertyChanged(nameof(Rules));
    }

    /// <summary>
    /// Disposes each rule and source-net wrapper and nulls both fields, so a later read of Rules or
    /// SourceNets builds fresh collections. The recent-length and recent-delay caches are left as
    /// they are.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (rules != null)
        {
            foreach (var rule in rules)
            {
                rule.Dispose();
            }

            rules = null;
        }

        if (sourceNets != null)
        {
            foreach (var net in sourceNets)
            {
                net.Dispose();
            }

            sourceNets = null;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// When a length rule exists it becomes the first entry, followed by one wrapper for each
    /// matched-length range in index order. With a length rule and two ranges, the result holds
    /// three wrappers: rule, range 0, range 1.
    /// </summary>
    public ObservableCollection<PcbLengthRangeInterfaceWrapper> GetRules()
    {
        var result = new ObservableCollection<PcbLengthRangeInterfaceWrapper>();

        var rule = ParentObject.GetState_LengthRule();

        if (rule is not null)
        {
            // The releaser frees the rule's COM reference at the end of this block, after the
            // wrapper has been constructed from it.
            using var tempObjReleaser = new ComObjectReleaser(rule);
            result.Add(new PcbLengthRangeLengthRuleInterfaceWrapper(rule, this));
        }

        var rangesCount = ParentObject.MatchinglngthRuleRanges_Count();

        if (rangesCount > 0)
        {
            // The bound i <= rangesCount - 1 is the same as i < rangesCount. A count of 3 visits
            // 0, 1 and 2.
            for (var i = 0; i <= rangesCount - 1; i++)
            {
                var state = ParentObject.GetState_MatchinglngthRuleRanges(i);

                // This using declaration is scoped to the loop body, so each range's COM reference
                // is released at the end of its own iteration.
                using var tempObjReleaser = new ComObjectReleaser(state);
                result.Add(new PcbMatchedLengthRangeInterfaceWrapper(state, this, ParentObject));
            }
        }

        return result;
    }

    /// <summary>
    /// The count is queried again on every pass. Only raw values above -1 are kept, so raw entries
    /// [100, -1, 250] give wrappers for 100 and 250.
    /// </summary>
    protected List<PcbIntegerMeasurementWrapper> GetRecentUsedLengths()
    {
        var lengths = new List<PcbIntegerMeasurementWrapper>();

        for (var i = 0; i <= ParentObject.GetState_RecentlyUsedLengthsCount() - 1; i++)
        {
            var recentLengthRaw = ParentObject.GetState_RecentlyUsedLengths(i);
            if (recentLengthRaw > -1)
            {
                lengths.Add(new PcbIntegerMeasurementWrapper(recentLengthRaw, this));
            }
        }

        return lengths;
    }

    /// <summary>
    /// Casts PcbIntf to the server module with the null-forgiving operator. It then opens the
    /// single-rule editor for the board, passing IntPtr.Zero as the handle and no graphical view.
    /// </summary>
    public void EditRule(IPCB_Rule rule) =>
        ((PcbIntf as PCBInterfaces.IPCBServerModule)!).GetState_UIManager()
            .RunEditSingleRule(IntPtr.Zero, rule, Board as PCBInterfaces.IPCB_Board2,
                graphicalView: null);

    /// <summary>
    /// A fixed step of 0.05 that does not depend on the parent object.
    /// </summary>
    public double MiterIncrement => 0.05;

    /// <summary>
    /// Both accessors are virtual, so derived types can change how the mode is read and applied.
    /// </summary>
    public TTargetLengthMode TargetLengthMode { get => GetTargetLengthMode(); set => SetTargetLengthMode(value); }

    protected virtual TTargetLengthMode GetTargetLengthMode() => ParentObject.GetState_TargetLengthMode();

    /// <summary>
    /// The whole mode switch runs as a single domain call, and the dependent properties are
    /// notified afterwards. The mode property itself raises no notification here.
    /// </summary>
    protected virtual void SetTargetLengthMode(TTargetLengthMode newValue)
    {
        InvokeDomainMethod(
            () =>
            {
                // Reading SourceNets here may build the source-net cache for the first time.
                if (newValue == TTargetLengthMode.tlmNetLength && SourceNets.Any())
                {
                    // The first source net is the longest other net on the board, because
                    // GetSourceNets sorts by length, longest first.
                    var defaultSource = SourceNets.FirstOrDefault() as PcbNetWithLengthInterfaceWrapper;
                    if (defaultSource != null)
                    {
                        // In delay units the target is seeded from the source's total delay;
                        // otherwise it is seeded from the source's length.
                        if (UseDelayUnits)
                        {
                            ParentObject.SetState_TargetDelay(defaultSource.DelayTotal);
                        }
                        else
                        {
                            ParentObject.SetState_TargetLength(defaultSource.Length);
                        }

                        ParentObject.SetState_LastSourceNet(defaultSource.WrappedObject as IPCB_Net);
                    }
                }

                // The target and source net are written before the mode is set, and
                // InitilizeTargetRange runs last of all.
                ParentObject.SetState_TargetLengthMode(newValue);
                ParentObject.InitilizeTargetRange();
            });

        OnPropertyChanged(nameof(LastSourceNet));
        OnPropertyChanged(nameof(TargetLength));
        OnPropertyChanged(nameof(RecentLengths));
        OnPropertyChanged(nameof(TargetDelay));
        OnPropertyChanged(nameof(RecentDelays));
    }

    /// <summary>
    /// Built once, like RecentLengths, and refreshed only by RefreshRecentDelays.
    /// </summary>
    public ObservableCollection<double> RecentDelays => recentDelays ??= GetRecentDelays();

    public ObservableCollection<double> GetRecentDelays() => new(GetRecentUsedDelays());

    /// <summary>
    /// Works the same way as RefreshRecentLengths, but doubles are compared by exact inequality, so
    /// 1.0 and 1.0000001 count as different values.
    /// </summary>
    public void RefreshRecentDelays()
    {
        foreach (var recent in GetRecentUsedDelays())
        {
            if (RecentDelays.All(r => r != recent))
            {
                RecentDelays.Insert(0, recent);
            }
        }
    }

    /// <summary>
    /// The count is queried on every pass, and any raw delay of -1 or less is dropped.
    /// </summary>
    private List<double> GetRecentUsedDelays()
    {
        var delays = new List<double>();

        for (var i = 0; i <= ParentObject.GetState_RecentlyUsedDelaysCount() - 1; i++)
        {
            var recentDelayRaw = ParentObject.GetState_RecentlyUsedDelays(i);
            if (recentDelayRaw > -1)
            {
                delays.Add(recentDelayRaw);
            }
        }

        return delays;
    }

    #endregion Target Length

    #region Target Source

    /// <summary>
    /// Null when Board does not implement IPCB_Board2.
    /// </summary>
    public PCBInterfaces.IPCB_Board2 CurrentBoard => Board as PCBInterfaces.IPCB_Board2;
    /// <summary>
    /// Assigning a diff pair also re-initializes the target range inside the same domain setter
    /// call. A null parent makes the setter do nothing.
    /// </summary>
    public virtual IPCB_DifferentialPair LastSourceDiffPair
    {
        get => ParentObject?.GetState_LastSourceDiffPair();
        set
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter(parentVal => {
                ParentObject.SetState_LastSourceDiffPair(parentVal);
                ParentObject.InitilizeTargetRange();
            }, value);

            OnPropertyChanged(nameof(LastSourceDiffPair));
        }
    }

    /// <summary>
    /// Returns a fresh list on every read. It is empty when there is no net, when the helper
    /// returns no entry for the net kind, or when that entry is empty.
    /// </summary>
    public List<string> NetClasses => Net != null
        ? DataObjectHelper.PcbHelperService.GetClassNamesForPrimitives(
                Board,
                new Dictionary<TClassMemberKind, IPCB_Primitive> { { TClassMemberKind.eClass_Net, Net } })
            .GetValueOrDefault(TClassMemberKind.eClass_Net) is { Count: > 0 } c
            ? c
            : new List<string>()
        : new List<string>();

    /// <summary>
    /// Follows the same rules as NetClasses but for the diff pair kind. It is virtual, so derived
    /// types can supply their own list.
    /// </summary>
    public virtual List<string> DiffPairClasses => DiffPair != null
        ? DataObjectHelper.PcbHelperService.GetClassNamesForPrimitives(
                Board,
                new Dictionary<TClassMemberKind, IPCB_Primitive> { { TClassMemberKind.eClass_DiffPair, DiffPair } })
            .GetValueOrDefault(TClassMemberKind.eClass_DiffPair) is { Count: > 0 } c
            ? c
            : new List<string>()
        : new List<string>();

    /// <summary>
    /// Null when there is no net, when the net is not in a differential pair, or when it does not
    /// implement IPCB_Net2.
    /// </summary>
    private IPCB_DifferentialPair DiffPair
    {
        get
        {
            var net = ParentObject.GetState_Net();
            if (net is not { } || !net.GetState_InDifferentialPair())
            {
                return null;
            }

            return (net as IPCB_Net2)?.GetPCBDifferentialPair();
        }
    }


    /// <summary>
    /// Returns the parent object itself under its settings interface, not a copy.
    /// </summary>
    public IPCB_AccordionMakerSettings Settings => ParentObject;

    public virtual bool IsDiffPairAccordion => false;
    public IPcbDataObjectHelper GetDataObjectHelper() => DataObjectHelper;

    /// <summary>
    /// These identifiers are what ObjectTypeId returns for the single-net trombone and sawtooth
    /// modes.
    /// </summary>
    public static Guid TromboneDataObjectType = new("5dab987b-000e-4106-9ff6-ecb85aaec063");
    public static Guid SawtoothDataObjectType = new("f61c7055-3dce-4ae0-a728-9c51a87e23c4");


    public void ReloadPcbRules()
    {
        ParentObject?.RecalculateTargetRange();
    }

    /// <summary>
    /// The count is read once, when enumeration starts. The method then yields the raw range
    /// objects lazily, without the wrappers or COM release used in GetRules.
    /// </summary>
    public IEnumerable<IPCB_MatchedLengthRange> EnumerateMatchedLengthRanges()
    {
        var ruleRangesCount = Settings.MatchinglngthRuleRanges_Count();

        for (var i = 0; i < ruleRangesCount; i++)
        {
            yield return Settings.GetState_MatchinglngthRuleRanges(i);
        }
    }

    public bool IsFaceFilling => false;
    public bool IsAutoTuning => false;
    /// <summary>
    /// The trombone and sawtooth identifiers are returned only when this is not a diff pair
    /// accordion. Any other combination falls back to the base identifier, and Mode is read from
    /// the parent on every call.
    /// </summary>
    public override Guid ObjectTypeId
    {
        get
        {
            if (!IsDiffPairAccordion && Mode == TAccordionMode.eTuning_Trombone)
            {
                return TromboneDataObjectType;
            }

            if (!IsDiffPairAccordion && Mode == TAccordionMode.eTuning_Sawtooth)
            {
                return SawtoothDataObjectType;
            }

            return base.ObjectTypeId;
        }
    }

    public void InvalidateLoadedClasses()
    {
    }

    #endregion Target Source

    #endregion

    #region BaseAccordionSettings

    #region Constructors and overrides POD

    public PcbLengthTuningInteractiveProcessDataObject()
    { }

    /// <summary>
    /// The settings object reaches the base class through an as cast, so a settings object that is
    /// not IPCB_InteractiveProcess leaves the base with a null parent.
    /// </summary>
    public PcbLengthTuningInteractiveProcessDataObject(
        IPCB_AccordionMakerSettings parentObject,
        IDataObjectHelper DataObjectHelper)
        : base(parentObject as IPCB_InteractiveProcess, DataObjectHelper)
    { }


    #endregion Constructors and overrides POD

    /// <summary>
    /// Hides the base property with a typed view that is null whenever the base parent is not
    /// IPCB_AccordionMakerSettings.
    /// </summary>
    protected IPCB_AccordionMakerSettings ParentObject => base.ParentObject as IPCB_AccordionMakerSettings;

    public override int ObjectId => 2; //Net

    #region Bad Code

    public IPCB_Net Net => GetNet();

    /// <summary>
    /// Length in the units of currently selected Net
    /// </summary>
    public int TargetLength { get => GetTargetLength(); set => SetTargetLength(value); }

    public bool ClipToTargetLength
    {
        get => GetClipToTargetLength();
        set => SetClipToTargetLength(value);
    }

    public TAccordionStyle Style { get => GetStyle(); set => SetStyle(value); }

    public TAccordionMode Mode { get => GetMode(); set => SetMode(value); }

    public int AmplitudeIncrement { get => GetAmplitudeIncrement(); set => SetAmplitudeIncrement(value); }

    public int GapIncrement { get => GetGapIncrement(); set => SetGapIncrement(value); }

    public bool ShowLengthGauge { get => GetShowLengthGauge(); set => SetShowLengthGauge(value); }

    /// <summary>
    /// Assigning this rebuilds the target range and Rules; see SetActualMatchedLengthRule.
    /// </summary>
    public IPCB_MatchedNetLengthsConstraint ActualMatchedLengthRule
    {
        get => GetActualMatchedLengthRule();
        set => SetActualMatchedLengthRule(value);
    }

    public double MiterRadiusRatio { get => GetMiterRadiusRatio(); set => SetMiterRadiusRatio(value); }

    public IPCB_Net LastSourceNet { get => GetLastSourceNet(); set => SetLastSourceNet(value); }

    public double TargetDelay { get => GetTargetDelay(); set => SetTargetDelay(value); }

    public bool UseDelayUnits { get => GetUseDelayUnits(); set => SetUseDelayUnits(value); }

    public bool UseTargetSource { get => GetUseTargetSource(); set => SetUseTargetSource(value); }

    public int MinAmplitude { get => GetMinAmplitude(); set => SetMinAmplitude(value); }

    #endregion Bad Code

    #region POD methods

    /// <summary>
    /// The private getters from here on dereference ParentObject directly, so they need a parent
    /// object.
    /// </summary>
    private IPCB_Net GetNet() => ParentObject.GetState_Net();

    private int GetTargetLength() => ParentObject.GetState_TargetLength();

    private void SetTargetLength(int newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_TargetLength(parentVal), newValue);
        OnPropertyChanged(nameof(TargetLength));
    }

    private bool GetClipToTargetLength() => ParentObject.GetState_ClipToTargetLength();

    private void SetClipToTargetLength(bool newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_ClipToTargetLength(parentVal), newValue);
        OnPropertyChanged(nameof(ClipToTargetLength));
    }


    private TAccordionStyle GetStyle() => ParentObject.GetState_Style();

    private void SetStyle(TAccordionStyle newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_Style(parentVal), newValue);
        OnPropertyChanged(nameof(Style));
    }

    private TAccordionMode GetMode() => ParentObject.GetState_AccordionMode();

    private void SetMode(TAccordionMode newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_AccordionMode(parentVal), newValue);
        OnPropertyChanged(nameof(Mode));
    }

    private int GetAmplitudeIncrement() => ParentObject.GetState_AmplitudeIncrement();

    private void SetAmplitudeIncrement(int newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_AmplitudeIncrement(parentVal), newValue);
        OnPropertyChanged(nameof(AmplitudeIncrement));
    }

    private int GetGapIncrement() => ParentObject.GetState_GapIncrement();

    private void SetGapIncrement(int newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_GapIncrement(parentVal), newValue);
        OnPropertyChanged(nameof(GapIncrement));
    }

    private bool GetShowLengthGauge() => ParentObject.GetState_ShowLengthGauge();

    private void SetShowLengthGauge(bool newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_ShowLengthGauge(parentVal), newValue);
        OnPropertyChanged(nameof(ShowLengthGauge));
    }

    private IPCB_MatchedNetLengthsConstraint GetActualMatchedLengthRule() =>
        ParentObject.GetState_ActualMatchedLengthRule();

    /// <summary>
    /// Sets the rule, re-initializes the target range and rebuilds rules in one domain call, so
    /// Rules reflects the new rule before either notification is raised.
    /// </summary>
    private void SetActualMatchedLengthRule(IPCB_MatchedNetLengthsConstraint newValue)
    {
        InvokeDomainMethod(() => {
            ParentObject.SetState_ActualMatchedLengthRule(newValue);

            ParentObject.InitilizeTargetRange();

            rules = GetRules();
        });


        OnPropertyChanged(nameof(ActualMatchedLengthRule));
        OnPropertyChanged(nameof(Rules));
    }

    private double GetMiterRadiusRatio() => ParentObject.GetState_MitterRadiusRatio();

    private void SetMiterRadiusRatio(double newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_MitterRadiusRatio(parentVal), newValue);
        OnPropertyChanged(nameof(MiterRadiusRatio));
    }


    private IPCB_Net GetLastSourceNet() => ParentObject.GetState_LastSourceNet();

    /// <summary>
    /// A non-null source copies its total delay or its target length into the domain, depending on
    /// UseDelayUnits. A null source clears only the source and leaves the current target as it is.
    /// </summary>
    private void SetLastSourceNet(IPCB_Net newValue)
    {
        InvokeDomainMethod(() => {
            ParentObject.SetState_LastSourceNet(newValue);

            // UseDelayUnits is read from the parent inside the domain call, after the source net
            // has been stored.
            if (newValue != null)
            {
              if (UseDelayUnits)
              {
                  ParentObject.SetState_TargetDelay(PcbNetWithLengthInterfaceWrapper.GetDelayTotal(newValue));
              }
              else
              {
                  ParentObject.SetState_TargetLength(PcbNetWithLengthInterfaceWrapper.GetTargetLength(newValue));
              }
            }
        });

        OnPropertyChanged(nameof(LastSourceNet));
    }

    private double GetTargetDelay() => ParentObject.GetState_TargetDelay();

    private void SetTargetDelay(double newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_TargetDelay(parentVal), newValue);

        OnPropertyChanged(nameof(TargetDelay));
    }

    private bool GetUseDelayUnits() => ParentObject.GetState_UseDelayUnits();

    /// <summary>
    /// Only the flag changes here; the stored TargetLength and TargetDelay are not converted
    /// between units.
    /// </summary>
    private void SetUseDelayUnits(bool newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_UseDelayUnits(parentVal), newValue);
        OnPropertyChanged(nameof(UseDelayUnits));
    }

    private bool GetUseTargetSource() => ParentObject.GetState_UseTargetSource();

    private void SetUseTargetSource(bool newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_UseTargetSource(parentVal), newValue);
        OnPropertyChanged(nameof(UseTargetSource));
    }

    private int GetMinAmplitude() => ParentObject.GetState_MinAmplitude();

    private void SetMinAmplitude(int newValue)
    {
        CallDomainSetter(parentVal => ParentObject.SetState_MinAmplitude(parentVal), newValue);
        OnPropertyChanged(nameof(MinAmplitude));
    }

    #endregion POD methods

    #endregion
}
