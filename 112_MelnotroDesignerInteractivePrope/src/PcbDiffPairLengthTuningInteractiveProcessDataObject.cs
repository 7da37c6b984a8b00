/*
 * Exposes the differential-pair accordion (length tuning) settings of a PCB process to a property
 * panel: pair name, class names, a list of candidate source pairs, and the target length mode. The
 * base class holds the parent as IPCB_AccordionMakerSettings, and this class re-exposes it as
 * IPCB_AccordionDiffPairMakerSettings. Initialize caches the accordion settings in a field, which
 * stays null until it runs. Source pairs come from the parent's pair classifier, are wrapped, and
 * are cached on first read. Changing the target length mode can seed the target from the first
 * source pair, and then raises change notices for the dependent properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using PCBInterfaces;

using RT_PCB;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Edp.Classes.Utils;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{

    public class PcbDiffPairLengthTuningInteractiveProcessDataObject : PcbLengthTuningInteractiveProcessDataObject, ITuningProcessObject
    {
        /// <summary>
        /// Set in Initialize. It stays null before that, or when the parent is not accordion
        /// settings; LastSourceDiffPair then reads null and ignores writes.
        /// </summary>
        private IPCB_AccordionMakerSettings settings;
        /// <summary>
        /// Lazy cache filled on the first read of SourceDiffPairs; nothing in this class resets it
        /// afterwards.
        /// </summary>
        private ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> sourceDiffPairs = null;

        public override string DiffPairClassName
        {
            get { return GetDiffPairClassName(); }
        }

        public bool IsDiffPairClassAvailable
        {
            get
            {
                // Availability is decided by comparing against the "N/A" placeholder text, so a
                // class actually named N/A would read as unavailable.
                return !string.Equals(DiffPairClassName, "N/A");
            }
        }

        public override string DiffPairName
        {
            get { return GetDiffPairName(); }
        }

        public override List<string> DiffPairClasses
        {
            get
            {
                // The helper takes a map from class kind to primitive. Only the diff-pair entry is
                // added, and the result is looked up under the same key. An empty list comes back
                // when there is no pair, no entry, or no names.
                var entryMap = new Dictionary<TClassMemberKind, RT_PCB.IPCB_Primitive>();
                var pair = ParentObject?.GetState_DiffPair();
                if (pair is not null)
                {
                    entryMap.Add(TClassMemberKind.ePCB_ClassKind_DiffPair, pair);
                    if (DataObjectHelper.PcbHelperService.GetClassNamesForPrimitives(Board, entryMap, false).TryGetValue(TClassMemberKind.ePCB_ClassKind_DiffPair, out var result))
                    {
                        if (result.Count > 0)
                        {
                            return result;
                        }
                    }
                }
                return new List<string>();
            }
        }

        private string GetDiffPairName()
        {
            var pair = ParentObject.GetState_DiffPair();
            if (pair is null)
                return "N/A";
            // The releaser wraps the COM pair object so it is released when the block ends, after
            // its name has been read.
            using (ComObjectReleaser releaser = new ComObjectReleaser(pair))
            {
                var result = pair.GetState_Name();
                // A null name maps to "N/A", so callers always get a string.
                return result is null ? "N/A" : result;
            }
        }

        public override void Initialize()
        {
            // The base initializes first; target range recalculation happens only when the parent
            // really is accordion settings.
            base.Initialize();
            settings = ParentObject as IPCB_AccordionMakerSettings;
            settings?.RecalculateTargetRange();
        }

        private string GetDiffPairClassName()
        {   
            return DataObjectHelper.PcbHelperService.GetClassNameForDiffPair(ParentObject.GetState_DiffPair(), Board);
        }

        public ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> SourceDiffPairs
        {
            get
            {
                if (sourceDiffPairs is null)
                {
                    sourceDiffPairs = GetSourceDiffPairs();
                }

                return sourceDiffPairs;
            }
        }

        protected override void SetTargetLengthMode(TTargetLengthMode newValue)
        {
            InvokeDomainMethod(() =>
            {
                // Seeding happens only in board diff-pair accordion mode with at least one source
                // pair. With delay units the first pair's total delay becomes the target,
                // otherwise its length. That pair is also recorded as the last source pair.
                if (newValue == TTargetLengthMode.eBoardDiffPairAccordion && SourceDiffPairs.Any())
                {
                    PcbDiffPairWithLengthInterfaceWrapper firstPair = SourceDiffPairs.FirstOrDefault();
                    if ((PcbDiffPairWithLengthInterfaceWrapper)null != firstPair)
                    {
                        if (UseDelayUnits)
                        {
                            settings.SetState_TargetDelay(firstPair.DelayTotal);
                        }
                        else
                        {
                            settings.SetState_TargetLength(firstPair.Length);
                        }

                        settings.SetState_LastSourceDiffPair(firstPair.WrappedObject as IPCB_DifferentialPair);
                    }
                }

                // The mode is stored after seeding and the range is initialized last, so the range
                // is computed from the new target and mode.
                this.settings.SetState_TargetLengthMode(newValue);
                settings.InitilizeTargetRange();
            });

            // Raised after the domain call so bindings reread values that the mode change may have
            // rewritten.
            OnPropertyChanged("LastSourceDiffPair");
            OnPropertyChanged("TargetLength");
            OnPropertyChanged("RecentLengths");
            OnPropertyChanged("TargetDelay");
            OnPropertyChanged("RecentDelays");
        }

        public ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> GetSourceDiffPairs()
        {
            var result = new ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper>();
            // This local shadows the settings field. A parent that is not accordion settings
            // yields an empty collection.
            if (ParentObject is not IPCB_AccordionMakerSettings settings)
            {
                return result;
            }

            // The classifier must run before its categories are read. It is seeded with this
            // parent's pair and the board.
            settings.DiffPairClassifier_Run(ParentObject.GetState_DiffPair(), GetBoard());

            // The bounds are written as count minus one with <=, so a count of zero runs no
            // iterations.
            for (int i = 0; i <= settings.DiffPairClassifier_CategoriesCount() - 1; i++)
            {
                var list = settings.DiffPairClassifier_CategoryObjects(i);
                for (int j = 0; j <= list.GetCount_ISafeInterfaceList() - 1; j++)
                {
                    // Entries that are not IRoutedLengthInfo, or whose primitive is not a
                    // differential pair, are skipped silently.
                    var rli = list.Get_ISafeInterfaceList(j) as IRoutedLengthInfo;
                    var primitive = rli?.GetState_Primitive() as IPCB_DifferentialPair;
                    if (primitive is not null)
                    {
                        result.Add(new PcbDiffPairWithLengthInterfaceWrapper(primitive, this));
                    }
                }
            }
            return result;
        }

        public override IPCB_DifferentialPair LastSourceDiffPair
        {
            get => settings?.GetState_LastSourceDiffPair();
            set
            {
                if (settings is null)
                    return;
                // The write and the target range reset are passed together through
                // CallDomainSetter.
                CallDomainSetter((val) =>
                {
                    settings.SetState_LastSourceDiffPair(val);
                    settings.InitilizeTargetRange();
                }, value);
                OnPropertyChanged("LastSourceDiffPair");
            }
        }

        public override bool IsDiffPairAccordion => true;

        public PcbDiffPairLengthTuningInteractiveProcessDataObject()
        {
        }

        /// <summary>
        /// The diff-pair settings are upcast for the base; the ParentObject property below casts
        /// them back down.
        /// </summary>
        public PcbDiffPairLengthTuningInteractiveProcessDataObject(
            IPCB_AccordionDiffPairMakerSettings parentObject, 
            IDataObjectHelper DataObjectHelper)
            : base(parentObject as IPCB_AccordionMakerSettings, DataObjectHelper)
        {
        }

        /// <summary>
        /// Hides the base property with a downcast; it returns null if the stored parent is not
        /// diff-pair settings.
        /// </summary>
        protected new IPCB_AccordionDiffPairMakerSettings ParentObject
        {
            get => base.ParentObject as IPCB_AccordionDiffPairMakerSettings;
        }

        public override int ObjectId => 5;

        public IPCB_DifferentialPair DiffPair => GetDiffPair();

        private IPCB_DifferentialPair GetDiffPair()
        {
            return ParentObject.GetState_DiffPair();
        }
    }
}
