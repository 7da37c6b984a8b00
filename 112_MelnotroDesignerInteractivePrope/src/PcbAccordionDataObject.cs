/*
 * Presents a PCB accordion tuning primitive as a bindable property object, reading and writing its
 * tuning parameters through the settings object taken from the parent accordion in Initialize.
 * Most setters skip unchanged values, pass the write to the inherited CallDomainSetter, and then
 * raise PropertyChanged. InvokeDomainMethod wraps edits in a
 * BeginModify/Rebuild/EndModify-or-CancelModify sequence on the accordion. Source nets, source
 * differential pairs, recent lengths, recent delays and length rules are built lazily on first
 * access and then cached. ObjectTypeId picks one of four GUIDs from flags set by SetSettings and
 * from the accordion mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Basic;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbAccordionDataObject : PcbPrimitiveDataObject, IPcbRuleEdit, ITuningProcessObject,
        IAccordionDataObject
    {
        /// <summary>
        /// Returned by ObjectTypeId when Mode is eTrombone and neither SetSettings flag is set.
        /// </summary>
        public static Guid PcbTromboneDataObjectType =
            new Guid("{14783247-1DDD-42f2-A4DB-C50BA14E4227}");

        /// <summary>
        /// Returned by ObjectTypeId when Mode is eSawtooth and neither SetSettings flag is set.
        /// </summary>
        public static Guid PcbSawtoothDataObjectType =
            new Guid("{6C24B94D-C457-43b8-A55E-FC6671CED370}");
        
        /// <summary>
        /// Returned by ObjectTypeId whenever IsAutoTuning is true, ahead of every other case.
        /// </summary>
        public static Guid AutoTuningDataObjectType =
            new Guid("{ea74e7db-fc93-446f-9f8b-9d62ced1aea9}");
        
        /// <summary>
        /// Returned by ObjectTypeId when IsFaceFilling is true and IsAutoTuning is false.
        /// </summary>
        public static Guid FaceFillingDataObjectType =
            new Guid("{D1B302E2-8EF1-464d-BF69-B33D75339434}");

        #region Confinement

        /// <summary>
        /// Reads and writes the same settings value as Amplitude, so a change through either
        /// property changes both, but each raises PropertyChanged only for its own name.
        /// </summary>
        public int ToothActualHeight
        {
            get => settings?.GetState_Amplitude() ?? 0;
            set
            {
                // Unlike the other setters here, this one tests ParentObject rather than settings,
                // and it also skips values the current measurement precision counts as equal to
                // the present one.
                if (ParentObject == null || Precision.IsValuesEqualsForCurrentPrecision(ToothActualHeight, value, MeasurementSystem)) 
                    return;

                CallDomainSetter(val => settings.SetState_Amplitude(val), value);
                OnPropertyChanged(nameof(ToothActualHeight));
            }
        }

        /// <summary>
        /// Returns false before Initialize has cached settings; the setter does nothing in that
        /// case.
        /// </summary>
        public bool SingleSide
        {
            get => settings?.GetState_SingleSide() ?? false;
            set
            {
                if (settings == null) 
                    return;

                CallDomainSetter(val => settings.SetState_SingleSide(val), value);
                OnPropertyChanged(nameof(SingleSide));
            }
        }

        /// <summary>
        /// Falls back to 1 rather than 0 when settings is null.
        /// </summary>
        public int OutputTracesCount
        {
            get => settings?.GetState_OutputTracesCount() ?? 1;
            set
            {
                if (settings == null)
                    return;

                CallDomainSetter(val => settings.SetState_OutputTracesCount(val), value);
                OnPropertyChanged(nameof(OutputTracesCount));
            }
        }

        public bool ToothFixedSize
        {
            get => settings?.GetState_SawtoothFixedSize() ?? false;
            set
            {
                if (settings == null) return;
                CallDomainSetter(val => settings.SetState_SawtoothFixedSize(val), value);
                OnPropertyChanged(nameof(ToothFixedSize));
            }
        }

        public double ToothAngle
        {
            get => settings?.GetState_SawtoothAngle() ?? 0;
            set
            {
                // Subtracting and comparing with double.Epsilon skips only a value that is exactly
                // equal to the present one.
                if (settings == null || Math.Abs(ToothAngle - value) < double.Epsilon) return;
                CallDomainSetter(val => settings.SetState_SawtoothAngle(val), value);
                OnPropertyChanged(nameof(ToothAngle));
            }
        }

        public int ToothWidth
        {
            get => settings?.GetState_SawtoothWidth() ?? 0;
            set
            {
                if (settings == null || Precision.IsValuesEqualsForCurrentPrecision(ToothWidth, value, MeasurementSystem)) 
                    return;
                CallDomainSetter(val => settings.SetState_SawtoothWidth(val), value);
                OnPropertyChanged(nameof(ToothWidth));
            }
        }

        public int ToothMinJoint
        {
            get => settings?.GetState_SawtoothMinJoint() ?? 0;
            set
            {
                if (settings == null || Precision.IsValuesEqualsForCurrentPrecision(ToothMinJoint, value, MeasurementSystem)) 
                    return;
                CallDomainSetter(val => settings.SetState_SawtoothMinJoint(val), value);
                OnPropertyChanged(nameof(ToothMinJoint));
            }
        }

        public int ToothMinHeight
        {
            get => settings?.GetState_SawtoothMinHeight() ?? 0;
            set
            {
                if (settings == null || Precision.IsValuesEqualsForCurrentPrecision(ToothMinHeight, value, MeasurementSystem)) return;
                CallDomainSetter(val => settings.SetState_SawtoothMinHeight(val), value);
                OnPropertyChanged(nameof(ToothMinHeight));
            }
        }

        #endregion

        /// <summary>
        /// Returns "N/A" for a single-net accordion, for a missing settings object, or when the
        /// differential-pair settings hold no pair.
        /// </summary>
        protected override string GetDiffPairName()
        {
            settings?.GetState_SawtoothAngle();
            if (!IsDiffPairAccordion || settings == null)
            {
                return "N/A";
            }

            var diffPair = DiffPairSettings.GetState_DiffPair();
            if (diffPair == null)
            {
                return "N/A";
            }
            // The pair's COM reference is released once its name has been read; a null name also
            // gives "N/A".
            using (new ComObjectReleaser(diffPair))
            {
                return diffPair.GetState_Name() ?? "N/A";
            }
        }

        public override string DiffPairClassName
        {
            get => GetDiffPairClassName();
        }


        /// <summary>
        /// Follows the same guards as GetDiffPairName, then asks the helper service for the
        /// differential-pair class names of the pair on this board.
        /// </summary>
        private string GetDiffPairClassName()
        {
            if (!IsDiffPairAccordion || settings == null)
            {
                return "N/A";
            }

            var diffPair = DiffPairSettings.GetState_DiffPair();
            if (diffPair == null)
            {
                return "N/A";
            }

            return DataObjectHelper.PcbHelperService.GetClassNamesForPrimitive(diffPair,
                TClassMemberKind.eClassMemberKind_DifferentialPair, Board, false);
        }


        /// <summary>
        /// base.Initialize runs first, then settings is cached from the parent accordion; the
        /// getters that read settings without a null check depend on this cache.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            settings = ParentObject.GetState_Settings();
        }

        public IPCB_AccordionMakerSettings Settings => settings;

        /// <summary>
        /// Cached settings object. It is null before Initialize and after Dispose, so most
        /// properties return defaults while it is null.
        /// </summary>
        private IPCB_AccordionMakerSettings settings;
        /// <summary>
        /// A differential-pair accordion is recognised only by its settings implementing the
        /// differential-pair interface, and this flag chooses between the net and pair code paths
        /// below.
        /// </summary>
        public bool IsDiffPairAccordion => settings is IPCB_AccordionDiffPairMakerSettings;

        private IPCB_AccordionDiffPairMakerSettings DiffPairSettings => settings as IPCB_AccordionDiffPairMakerSettings;

        #region Source Diff Pairs

        /// <summary>
        /// Filled on first read of SourceDiffPairs and kept afterwards; nothing here rebuilds it.
        /// </summary>
        private ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> sourceDiffPairs;

        public ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> SourceDiffPairs
        {
            get { return sourceDiffPairs ?? (sourceDiffPairs = GetSourceDiffPairs()); }
        }

        /// <summary>
        /// The helper enumerates candidate pairs from the settings, the pair flag and the board,
        /// and each pair is wrapped with this object as its owner.
        /// </summary>
        private ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> GetSourceDiffPairs()
        {
            return new ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper>(
                PcbHelper.EnumerateSourceDiffPairs(Settings, IsDiffPairAccordion, GetBoard())
                    .Select(dp => new PcbDiffPairWithLengthInterfaceWrapper(dp, this))
            );
        }

        #endregion

        /// <summary>
        /// A differential-pair accordion has no single net, so it reports "N/A" rather than a class
        /// name.
        /// </summary>
        protected override string GetNetClassName()
        {
            if (IsDiffPairAccordion)
            {
                return "N/A";
            }

            return DataObjectHelper.PcbHelperService.GetClassNameForNet(ParentObject.GetState_Net(), Board);
        }

        protected override string GetNetName()
        {
            if (IsDiffPairAccordion)
            {
                return "N/A";
            }

            // The net COM reference is released after its name is read; a missing net or a null
            // name both give "N/A".
            var net = ParentObject.GetState_Net();
            if (net == null)
            {
                return "N/A";
            }

            using (new ComObjectReleaser(net))
            {
                return net.GetState_Name() ?? "N/A";
            }
        }

        /// <summary>
        /// NaN means no delay: it is used both for a differential-pair accordion and for a net that
        /// is not an IPCB_PrimDelay.
        /// </summary>
        protected override double GetNetDelay()
        {
            return IsDiffPairAccordion
                ? double.NaN
                : (ParentObject.GetState_Net() as IPCB_PrimDelay)?.GetState_PropagationDelay() ?? double.NaN;
        }

        public int Gap
        {
            get => settings?.GetState_Gap() ?? 0;
            set
            {
                // Unchanged values are filtered first, then a missing settings object stops the
                // write.
                if (Precision.IsValuesEqualsForCurrentPrecision(Gap, value, MeasurementSystem) || settings == null) 
                    return;
                CallDomainSetter(val => settings.SetState_Gap(val), value);
                OnPropertyChanged(nameof(Gap));
            }
        }


        public int Amplitude
        {
            get => settings?.GetState_Amplitude() ?? 0;
            set
            {
                if (Precision.IsValuesEqualsForCurrentPrecision(Amplitude, value, MeasurementSystem) || settings == null) 
                    return;
                CallDomainSetter(val => settings.SetState_Amplitude(val), value);
                OnPropertyChanged(nameof(Amplitude));
            }
        }

        public int MinAmplitude
        {
            get => settings?.GetState_MinAmplitude() ?? 0;
            set
            {
                if (Precision.IsValuesEqualsForCurrentPrecision(MinAmplitude, value, MeasurementSystem) || settings == null)
                    return;
                CallDomainSetter(val => settings.SetState_MinAmplitude(val), value);
                OnPropertyChanged(nameof(MinAmplitude));
            }
        }

        /// <summary>
        /// Radius is not stored separately; it reads and writes Gap, so both raise only the Gap
        /// notification.
        /// </summary>
        public int Radius
        {
            get { return Gap; }
            set { Gap = value; }
        }
        
        /// <summary>
        /// Forwards to GapIncrement, so radius and gap share one increment value.
        /// </summary>
        public int RadiusIncrement
        {
            get => GetRadiusIncrement();
            set => SetRadiusIncrement(value);
        }

        private int GetRadiusIncrement()
        {
            return GapIncrement;
        }

        private void SetRadiusIncrement(int radiusIncrement)
        {
            GapIncrement = radiusIncrement;
        }

        #region Source nets

        /// <summary>
        /// Filled on first read of SourceNets; Dispose disposes each wrapper and clears the cache.
        /// </summary>
        private ObservableCollection<PcbNetWithLengthInterfaceWrapper> sourceNets;

        public ObservableCollection<PcbNetWithLengthInterfaceWrapper> SourceNets
        {
            get { return sourceNets ?? (sourceNets = GetSourceNets()); }
        }

        /// <summary>
        /// Wraps every board net, orders them by Length from longest to shortest, then drops the
        /// accordion's own Net, so the first item is the longest other net; SetTargetLengthMode
        /// relies on that order.
        /// </summary>
        public ObservableCollection<PcbNetWithLengthInterfaceWrapper> GetSourceNets()
        {
            return new ObservableCollection<PcbNetWithLengthInterfaceWrapper>(DataObjectHelper.PcbHelperService.GetNetList(Board)
                .Select(n => new PcbNetWithLengthInterfaceWrapper(n, this)).OrderByDescending(n => n.Length).Where(n => n.WrappedObject != Net));
        }

        #endregion


        /// <summary>
        /// Exposes the inherited helper to wrappers that hold this object as their owner.
        /// </summary>
        public IPcbDataObjectHelper GetDataObjectHelper()
        {
            return DataObjectHelper;
        }

        #region Recent Lengths

        /// <summary>
        /// Lazily built from the settings' recent-length slots; RefreshRecentLengths adds to it in
        /// place.
        /// </summary>
        private ObservableCollection<PcbIntegerMeasurementWrapper> recentLengths;

        public ObservableCollection<PcbIntegerMeasurementWrapper> RecentLengths
        {
            get { return recentLengths ?? (recentLengths = GetRecentLengths()); }
        }

        public ObservableCollection<PcbIntegerMeasurementWrapper> GetRecentLengths()
        {
            var lengths = new ObservableCollection<PcbIntegerMeasurementWrapper>();

            // The null-conditional is defensive; GetRecentUsedLengths always returns a list,
            // possibly empty.
            GetRecentUsedLengths()?.ForEach(w => lengths.Add(w));
            
            return lengths;
        }

        /// <summary>
        /// Adds only values not already present, each at the front, so new items end up in reverse
        /// order of reading: with [a] shown and recent [b, c] both new, the list becomes [c, b, a].
        /// Existing items are never removed or reordered.
        /// </summary>
        public void RefreshRecentLengths()
        {
            foreach (var recent in GetRecentUsedLengths())
            {
                // Duplicates are detected by comparing wrapper Value, not by wrapper identity.
                if (RecentLengths.All(r => r.Value != recent.Value))
                {
                    RecentLengths.Insert(0, recent);
                }
            }
        }

        #endregion

        #region Range Controls

        /// <summary>
        /// Lazily built list of length-range wrappers, replaced by ReloadRules and disposed in
        /// Dispose.
        /// </summary>
        public ObservableCollection<PcbLengthRangeInterfaceWrapper> Rules
        {
            get { return rules ?? (rules = GetRules()); }
        }

        private ObservableCollection<PcbLengthRangeInterfaceWrapper> rules;

        /// <summary>
        /// The target range is recalculated first, so the rebuilt rule list reads the updated
        /// ranges; the old list is replaced, not disposed.
        /// </summary>
        public void ReloadRules()
        {
            ReloadPcbRules();
            rules = GetRules();
        }

        /// <summary>
        /// Reads the settings again from the parent instead of using the cached field, and does
        /// nothing if either is null.
        /// </summary>
        public void ReloadPcbRules()
        {
            ParentObject?.GetState_Settings()?.RecalculateTargetRange();
        }

        /// <summary>
        /// Disposes the cached rule and source-net wrappers and drops the settings reference before
        /// the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (rules != null)
            {
                foreach (var rangeRule in rules)
                {
                    rangeRule.Dispose();
                }

                rules = null;
            }

            if (sourceNets != null)
            {
                foreach (var sourceNet in sourceNets)
                {
                    sourceNet.Dispose();
                }

                sourceNets = null;
            }

            // After this, the null-conditional getters return defaults and the guarded setters
            // stop writing.
            settings = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Needs settings to be set. The length rule, if one exists, comes first, followed by one
        /// wrapper per matched-length range in index order; when neither exists the list is empty.
        /// </summary>
        public ObservableCollection<PcbLengthRangeInterfaceWrapper> GetRules()
        {
            var rules = new ObservableCollection<PcbLengthRangeInterfaceWrapper>();

            var lengthRule = settings.GetState_LengthRule();
            if (lengthRule != null)
            {
                // The releaser is disposed as soon as the wrapper has been constructed, so each
                // wrapper is built while the COM reference is still held.
                using (new ComObjectReleaser(lengthRule))
                {
                    rules.Add(new PcbLengthRangeLengthRuleInterfaceWrapper(lengthRule, this));
                }
            }

            var matchingPcbRuleRangesCount = settings.MatchinglngthRuleRanges_Count();
            if (matchingPcbRuleRangesCount > 0)
            {
                // Runs from 0 to count-1, so a count of 3 gives indices 0, 1 and 2.
                for (var i = 0; i <= matchingPcbRuleRangesCount - 1; i++)
                {
                    var rangeState = settings.GetState_MatchinglngthRuleRanges(i);
                    using (new ComObjectReleaser(rangeState))
                    {
                        rules.Add(new PcbMatchedLengthRangeInterfaceWrapper(rangeState, this, settings));
                    }
                }
            }

            return rules;
        }

        /// <summary>
        /// Iterates lazily and reads Settings on each step; unlike GetRules, no ComObjectReleaser
        /// wraps the yielded ranges.
        /// </summary>
        public IEnumerable<IPCB_MatchedLengthRange> EnumerateMatchedLengthRanges()
        {
            var ruleRangesCount = Settings.MatchinglngthRuleRanges_Count();
            for (var i = 0; i < ruleRangesCount; i++)
            {
                yield return Settings.GetState_MatchinglngthRuleRanges(i);
            }
        }

        #endregion

        #region Recently used value lists

        /// <summary>
        /// Reads every recent-length slot and keeps only values greater than -1; for example slots
        /// [100, -1, 250] give two wrappers, 100 and 250.
        /// </summary>
        private List<PcbIntegerMeasurementWrapper> GetRecentUsedLengths()
        {
            var recentLengths = new List<PcbIntegerMeasurementWrapper>();

            // The count is read from settings again on each pass through the loop condition.
            for (var i = 0; i <= settings.GetState_RecentlyUsedLengthsCount() - 1; i++)
            {
                var recentLength = settings.GetState_RecentlyUsedLengths(i);

                if (recentLength > -1)
                {
                    recentLengths.Add(new PcbIntegerMeasurementWrapper(recentLength, this));
                }
            }

            return recentLengths;
        }

        #endregion

        /// <summary>
        /// Opens the single-rule editor from the PCB server's UI manager for the given rule on the
        /// current board, passing a zero window handle and null as the last argument.
        /// </summary>
        public void EditRule(IPCB_Rule rule)
        {
            (BasePcbDataObject.PcbIntf as PCBInterfaces.IPCBServerModule).GetState_UIManager()
                .RunEditSingleRule(new IntPtr(0), rule, Board as PCBInterfaces.IPCB_Board2,
                null);
        }

        #region MiterRadiusRatio
        
        /// <summary>
        /// Does nothing without a parent accordion. In read-only display mode the action runs
        /// directly and the accordion is rebuilt with no modify bracket.
        /// </summary>
        public override void InvokeDomainMethod(Action method)
        {
            if (ParentObject == null)
            {
                return;
            }

            if (DisplayMode == PropertiesPanelDisplayMode.ReadOnly)
            {
                method.Invoke();
                ParentObject?.Rebuild();
                return;
            }

            // A separate reference to the accordion is taken so the releaser can drop it after the
            // modify bracket, without affecting ParentObject.
            var primitive = ParentObject.AddRcwRef<IPCB_Accordion>();
            using (new ComObjectReleaser(primitive))
            {
                primitive.BeginModify();
                // The finally block means a throwing action still ends the modify bracket; the
                // exception then propagates after the redraw.
                try
                {
                    method.Invoke();
                }
                finally
                {
                    // A successful rebuild commits the change, while a failed rebuild cancels the
                    // modification; the primitive is redrawn on both paths.
                    if (primitive.Rebuild())
                    {
                        primitive.EndModify();
                    }
                    else
                    {
                        primitive.CancelModify();
                    }

                    Board.ViewManager_GraphicallyInvalidatePrimitive(primitive);
                }
            }
        }
        
        /// <summary>
        /// Rebuilds the accordion outside any modify bracket, and only when a parent exists.
        /// </summary>
        public void Rebuild()
        {
            ParentObject?.Rebuild();
        }

        /// <summary>
        /// Fixed step of 0.05 for stepping the miter-to-radius ratio.
        /// </summary>
        public double MiterIncrement => 0.05;

        public double MiterRadiusRatio
        {
            get => GetMiterRadiusRatio();
            set
            {
                // Exact equality: a value differing by any amount is written.
                if (GetMiterRadiusRatio() == value)
                {
                    return;
                }
                SetMiterRadiusRatio(value);
            }
        }

        /// <summary>
        /// Needs settings to be set, as it has no null guard.
        /// </summary>
        private double GetMiterRadiusRatio()
        {
            return settings.GetState_MitterRadiusRatio();
        }

        private void SetMiterRadiusRatio(double newValue)
        {
            CallDomainSetter(val => settings.SetState_MitterRadiusRatio(val), newValue);
            OnPropertyChanged(nameof(MiterRadiusRatio));
        }

        #endregion

        /// <summary>
        /// Lazily built from the settings' recent-delay slots; RefreshRecentDelays adds to it in
        /// place.
        /// </summary>
        private ObservableCollection<double> recentDelays;

        public ObservableCollection<double> RecentDelays
        {
            get { return recentDelays ?? (recentDelays = GetRecentDelays()); }
        }

        public ObservableCollection<double> GetRecentDelays()
        {
            return new ObservableCollection<double>(GetRecentUsedDelays());
        }

        /// <summary>
        /// Adds new delays at the front in the same way as RefreshRecentLengths, comparing the raw
        /// doubles for equality.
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
        /// Keeps only delays greater than -1, so slots [1.5, -1, 2.0] give [1.5, 2.0].
        /// </summary>
        private List<double> GetRecentUsedDelays()
        {
            var recentDelays = new List<double>();
            for (var i = 0; i <= settings.GetState_RecentlyUsedDelaysCount() - 1; i++)
            {
                var recentDelay = settings.GetState_RecentlyUsedDelays(i);

                if (recentDelay > -1d)
                {
                    recentDelays.Add(recentDelay);
                }
            }

            return recentDelays;
        }
        
        /// <summary>
        /// The accordion is rebuilt before the base class finishes the modification.
        /// </summary>
        public override void EndModify()
        {
            ParentObject?.Rebuild();
            base.EndModify();
        }

        /// <summary>
        /// The parent is invalidated only when it is also a smart-union object; the base
        /// invalidation runs in every case.
        /// </summary>
        public override void Invalidate()
        {
            ((ParentObject as IPCB_SmartUnionObject))?.Invalidate();
            base.Invalidate();
        }
        
        /// <summary>
        /// Hides the base ParentObject with an accordion-typed view, which is null when the base
        /// parent is not an accordion.
        /// </summary>
        protected IPCB_Accordion ParentObject => base.ParentObject as IPCB_Accordion;
        public override int ObjectId => 1100;
        
        #region Calculation readonly properties
        
        /// <summary>
        /// Computed length reported by the accordion, or 0 when the parent does not implement
        /// IPCB_Accordion2.
        /// </summary>
        public int Length => (ParentObject as PCBInterfaces.IPCB_Accordion2)?.GetState_AccordionLength() ?? 0;

        /// <summary>
        /// The setter stores the net and reinitialises the target range in one domain call, so the
        /// range follows the new source.
        /// </summary>
        public IPCB_Net LastSourceNet
        {
            get => settings?.GetState_LastSourceNet();
            set
            {
                if (settings == null)
                {
                    return;
                }

                CallDomainSetter(val =>
                {
                    settings.SetState_LastSourceNet(val);
                    settings.InitilizeTargetRange();
                }, value);
                OnPropertyChanged(nameof(LastSourceNet));
            }
        }

        /// <summary>
        /// Mirrors LastSourceNet for differential pairs: storing a pair also reinitialises the
        /// target range.
        /// </summary>
        public IPCB_DifferentialPair LastSourceDiffPair
        {
            get => settings?.GetState_LastSourceDiffPair();
            set
            {
                if (settings == null)
                {
                    return;
                }

                CallDomainSetter(val =>
                {
                    settings.SetState_LastSourceDiffPair(val);
                    settings.InitilizeTargetRange();
                }, value);
                OnPropertyChanged(nameof(LastSourceDiffPair));
            }
        }

        /// <summary>
        /// Unlike the other setters, this one raises no PropertyChanged and does not go through
        /// CallDomainSetter.
        /// </summary>
        public bool UseTargetSource
        {
            get => settings?.GetState_UseTargetSource() ?? false;
            set => settings?.SetState_UseTargetSource(value);
        }

        #endregion

        #region General

        /// <summary>
        /// The properties below forward to private getter and setter pairs; the getters need
        /// settings to be set, and the setters raise PropertyChanged after the domain write.
        /// </summary>
        public int TargetLength
        {
            get { return GetTargetLength(); }
            set { SetTargetLength(value); }
        }

        public TTargetLengthMode TargetLengthMode
        {
            get { return GetTargetLengthMode(); }
            set { SetTargetLengthMode(value); }
        }

        #endregion

        #region Options

        public bool ClipToTargetLength
        {
            get { return GetClipToTargetLength(); }
            set { SetClipToTargetLength(value); }
        }

        public TAccordionStyle Style
        {
            get { return GetStyle(); }
            set { SetStyle(value); }
        }

        public TAccordionMode Mode
        {
            get { return GetMode(); }
            set { SetMode(value); }
        }

        public int AmplitudeIncrement
        {
            get { return GetAmplitudeIncrement(); }
            set { SetAmplitudeIncrement(value); }
        }

        public int GapIncrement
        {
            get { return GetGapIncrement(); }
            set { SetGapIncrement(value); }
        }

        public bool ShowLengthGauge
        {
            get { return GetShowLengthGauge(); }
            set { SetShowLengthGauge(value); }
        }

        public IPCB_MatchedNetLengthsConstraint ActualMatchedLengthRule
        {
            get { return GetActualMatchedLengthRule(); }
            set { SetActualMatchedLengthRule(value); }
        }

        public double TargetDelay
        {
            get { return GetTargetDelay(); }
            set { SetTargetDelay(value); }
        }

        public bool UseDelayUnits
        {
            get { return GetUseDelayUnits(); }
            set { SetUseDelayUnits(value); }
        }

        #endregion

        #region Getters

        /// <summary>
        /// No null guard: calling this before Initialize or after Dispose dereferences a null
        /// settings field.
        /// </summary>
        private int GetTargetLength()
        {
            return settings.GetState_TargetLength();
        }

        private TTargetLengthMode GetTargetLengthMode()
        {
            return settings.GetState_TargetLengthMode();
        }

        private bool GetClipToTargetLength()
        {
            return settings.GetState_ClipToTargetLength();
        }

        private TAccordionStyle GetStyle()
        {
            return settings.GetState_Style();
        }

        private TAccordionMode GetMode()
        {
            return settings.GetState_AccordionMode();
        }

        private int GetAmplitudeIncrement()
        {
            return settings.GetState_AmplitudeIncrement();
        }

        private int GetGapIncrement()
        {
            return settings.GetState_GapIncrement();
        }

        private bool GetShowLengthGauge()
        {
            return settings.GetState_ShowLengthGauge();
        }

        private IPCB_MatchedNetLengthsConstraint GetActualMatchedLengthRule()
        {
            return settings.GetState_ActualMatchedLengthRule();
        }


        private double GetTargetDelay()
        {
            return settings.GetState_TargetDelay();
        }

        private bool GetUseDelayUnits()
        {
            return settings.GetState_UseDelayUnits();
        }

        #endregion

        #region Setters

        private void SetTargetLength(int newValue)
        {
            CallDomainSetter(val => settings.SetState_TargetLength(val), newValue);
            OnPropertyChanged(nameof(TargetLength));
        }

        /// <summary>
        /// Runs as one domain action: for a match mode it first copies the target from the first
        /// source candidate, then sets the mode and reinitialises the target range.
        /// </summary>
        private void SetTargetLengthMode(TTargetLengthMode newValue)
        {
            InvokeDomainMethod(new Action(() =>
            {
                // With match-net mode the first SourceNets item, which is the longest net other
                // than this one, supplies either its total delay or its length, depending on
                // UseDelayUnits.
                if (newValue == TTargetLengthMode.eTargetLengthMode_MatchSelectedNet)
                {
                    // With no candidates only the mode is stored and the previous target stays in
                    // place.
                    if (SourceNets.Any())
                    {
                        var source = SourceNets.FirstOrDefault();
                        if (source != null)
                        {
                            if (UseDelayUnits)
                            {
                                settings.SetState_TargetDelay(source.DelayTotal);
                            }
                            else
                            {
                                settings.SetState_TargetLength(source.Length);
                            }
                            // The source net is recorded as well, so LastSourceNet reflects the
                            // net the target was copied from.
                            settings.SetState_LastSourceNet(source.WrappedObject as IPCB_Net);
                        }
                    }
                }
                else if (newValue == TTargetLengthMode.eTargetLengthMode_MatchSelectedDifferentialPair)
                {
                    // The differential-pair case uses the first SourceDiffPairs item in the order
                    // the helper enumerated them, with no sorting here.
                    if (SourceDiffPairs.Any())
                    {
                        var source = SourceDiffPairs.FirstOrDefault();
                        if (source != null)
                        {
                            if (UseDelayUnits)
                            {
                                settings.SetState_TargetDelay(source.DelayTotal);
                            }
                            else
                            {
                                settings.SetState_TargetLength(source.Length);
                            }
                            settings.SetState_LastSourceDiffPair(source.WrappedObject as IPCB_DifferentialPair);
                        }
                    }
                }
                // The mode is stored after the target values so that InitilizeTargetRange works
                // from the copied length or delay.
                settings.SetState_TargetLengthMode(newValue);
                settings.InitilizeTargetRange();
            }));
            // Several dependent properties may change through this one action, so each of them is
            // announced after it completes.
            OnPropertyChanged(nameof(LastSourceNet));
            OnPropertyChanged(nameof(LastSourceDiffPair));
            OnPropertyChanged(nameof(TargetLength));
            OnPropertyChanged(nameof(RecentLengths));
            OnPropertyChanged(nameof(TargetDelay));
            OnPropertyChanged(nameof(RecentDelays));
        }

        private void SetClipToTargetLength(bool newValue)
        {
            CallDomainSetter(val => settings.SetState_ClipToTargetLength(val), newValue);
            OnPropertyChanged(nameof(ClipToTargetLength));
        }


        private void SetStyle(TAccordionStyle newValue)
        {
            CallDomainSetter(val => settings.SetState_Style(val), newValue);
            OnPropertyChanged(nameof(Style));
        }

        private void SetMode(TAccordionMode newValue)
        {
            CallDomainSetter(val => settings.SetState_AccordionMode(val), newValue);
            OnPropertyChanged(nameof(Mode));
        }

        private void SetAmplitudeIncrement(int newValue)
        {
            CallDomainSetter(val => settings.SetState_AmplitudeIncrement(val), newValue);
            OnPropertyChanged(nameof(AmplitudeIncrement));
        }

        private void SetGapIncrement(int newValue)
        {
            CallDomainSetter(val => settings.SetState_GapIncrement(val), newValue);
            OnPropertyChanged(nameof(GapIncrement));
        }

        private void SetShowLengthGauge(bool newValue)
        {
            CallDomainSetter(val => settings.SetState_ShowLengthGauge(val), newValue);
            OnPropertyChanged(nameof(ShowLengthGauge));
        }

        private void SetActualMatchedLengthRule(IPCB_MatchedNetLengthsConstraint newValue)
        {
            CallDomainSetter(val => settings.SetState_ActualMatchedLengthRule(val), newValue);
            OnPropertyChanged(nameof(ActualMatchedLengthRule));
        }

        private void SetTargetDelay(double newValue)
        {
            CallDomainSetter(val => settings.SetState_TargetDelay(val), newValue);
            OnPropertyChanged(nameof(TargetDelay));
        }

        private void SetUseDelayUnits(bool newValue)
        {
            CallDomainSetter(val => settings.SetState_UseDelayUnits(val), newValue);
            OnPropertyChanged(nameof(UseDelayUnits));
        }

        #endregion

        /// <summary>
        /// The setter casts to IPCB_Accordion2 to call UpdateLayer and then announces Layer.
        /// </summary>
        public override TV7_Layer Layer
        {
            get => ParentObject.GetState_V7Layer();
            set
            {
                (ParentObject as PCBInterfaces.IPCB_Accordion2).UpdateLayer(value);
                OnPropertyChanged(nameof(Layer));
            }
        }

        /// <summary>
        /// Offers the layer list from the inherited display-order helper, called with the first
        /// flag set and the rest cleared.
        /// </summary>
        public IEnumerable<PcbLayerWrapper> Layers
        {
            get { return GetLayerListInDisplayOrder(true, false, false, false, false, false, false, false, false); }
        }

        /// <summary>
        /// Net-element totals for this primitive come from the inherited PropagationDelay and
        /// SelectedResistance and from the accordion Length.
        /// </summary>
        public override double NetElementIndividualDelay => PropagationDelay;
        public override long NetElementIndividualLength => Length;
        public override double NetElementIndividualResistance => SelectedResistance;

        /// <summary>
        /// Order of precedence: auto-tuning, then face filling, then the accordion mode; a mode
        /// other than trombone or sawtooth uses the base type id.
        /// </summary>
        public override Guid ObjectTypeId
        {
            get
            {
                if (IsAutoTuning)
                    return AutoTuningDataObjectType;
                
                if (IsFaceFilling)
                    return FaceFillingDataObjectType;

                return Mode switch
                {
                    TAccordionMode.eTrombone => PcbTromboneDataObjectType,
                    TAccordionMode.eSawtooth => PcbSawtoothDataObjectType,
                    _ => base.ObjectTypeId
                };
            }
        }

        /// <summary>
        /// Only signal layers are offered, narrowed by the inherited valid-layer set.
        /// </summary>
        public override IEnumerable<IPCB_LayerObject> GetAvailableLayers()
        {
            return ApplyValidLayerSet(EnumerateSignalLayers());
        }

        /// <summary>
        /// The parameter named settings is the dictionary passed in, not the cached accordion
        /// settings. Only a "Mode" key of "AutoTraceTuning" or "FaceFilling" has an effect, and
        /// these flags are only ever set to true here.
        /// </summary>
        public override void SetSettings(Dictionary<string, string> settings)
        {
            if (settings.ContainsKey("Mode"))
            {
                if (settings["Mode"] == "AutoTraceTuning")
                    IsAutoTuning = true;
                if (settings["Mode"] == "FaceFilling")
                    IsFaceFilling = true;
            }
        }

        /// <summary>
        /// Both flags can be true at once, in which case ObjectTypeId reports auto-tuning.
        /// </summary>
        public bool IsFaceFilling { get; private set; }
        public bool IsAutoTuning { get; private set; }


        #region Construction

        /// <summary>
        /// Parameterless constructor; settings stays null until Initialize runs.
        /// </summary>
        public PcbAccordionDataObject() : base()
        {
        }

        /// <summary>
        /// Passes the accordion and helper to the base class; settings is cached later by
        /// Initialize.
        /// </summary>
        public PcbAccordionDataObject(IPCB_Accordion parentObject, IDataObjectHelper DataObjectHelper) : base(
            parentObject, DataObjectHelper)
        {
        }

        #endregion

    }
}
