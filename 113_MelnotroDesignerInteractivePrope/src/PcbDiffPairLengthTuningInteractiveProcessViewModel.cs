/*
 * Adapts the shared PCB length-tuning view model to differential pairs, and reads most of its
 * values from data objects of type PcbDiffPairLengthTuningInteractiveProcessDataObject.
 * Availability and class lists for the net info are computed from those data objects on each read.
 * The source pair collection is cached and cleared whenever the data objects change. The
 * target-length mode choices leave out line-spacing mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Interfaces;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    [WarmUp]
    public class PcbDiffPairLengthTuningInteractiveProcessViewModel : PcbLengthTuningInteractiveProcessViewModel
    {
        #region Constructor

        public PcbDiffPairLengthTuningInteractiveProcessViewModel(ISettingsService settingsService)
            : base(settingsService)
        {
        }

        #endregion

        #region Properties

        #region Property providers

        /// <summary>
        /// TargetLengthMode gets its own restricted list. Every other property falls through to the
        /// base provider.
        /// </summary>
        public override IEnumerable<Object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            if (prop.Name == nameof(TargetLengthMode))
            {
                return TargetLengthModePossibleValues;
            }

            return base.GetPropertyPossibleValues(prop);
        }

        /// <summary>
        /// Built once for the type and shared by all instances, so each query returns the same
        /// array.
        /// </summary>
        private static readonly object[] TargetLengthModePossibleValues =
            EnumValues.GetAsObjectsExcept(TTargetLengthMode.eUseLineSpacing);

        #region Net information

        /// <summary>
        /// A null data object counts as not available, and so does a null DataObjectsInternal after
        /// the OfType filter.
        /// </summary>
        public override bool IsDiffPairNameAvailable =>
            NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjectsInternal?.OfType<PcbDiffPairLengthTuningInteractiveProcessDataObject>(), primObj => primObj?.IsDiffPairAvailable ?? false);

        public bool IsDiffPairClassAvailable =>
            NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjectsInternal?.OfType<PcbDiffPairLengthTuningInteractiveProcessDataObject>(), primObj => primObj?.IsDiffPairClassAvailable ?? false);

        /// <summary>
        /// A null data object contributes an empty list, which keeps the shared-class computation
        /// working on partial data.
        /// </summary>
        public override List<string> DiffPairClasses/*Shared to selected pair*/ =>
            NetInformationSourceViewModel.GetSharedClasses(DataObjectsInternal?.OfType<PcbDiffPairLengthTuningInteractiveProcessDataObject>(), primObj => primObj?.DiffPairClasses ?? new List<string>());

        #endregion

        #endregion

        #region Behavior management

        /// <summary>
        /// Returns a new list on each call, always with the same three behavior types.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(PcbTuningStartBehavior),
                typeof(PcbAccordionBehavior),
                typeof(PcbDiffPairLengthTuningInteractiveProcessBehavior)
            };
        }
        #endregion

        #region Data Administration

        /// <summary>
        /// The base handling runs first. Dropping the cache next makes the following
        /// SourceDiffPairs read fetch from the new data objects, and the notification tells
        /// bindings to re-read it.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();

            sourceDiffPairs = null;

            OnPropertyChanged(nameof(SourceDiffPairs));
        }
        #endregion


        private ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> sourceDiffPairs;

        /// <summary>
        /// Filled lazily on the first read. If the fetch yields null, nothing is cached and every
        /// read fetches again.
        /// </summary>
        public override ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> SourceDiffPairs => sourceDiffPairs ?? (sourceDiffPairs = GetSourceDiffPairs());

        private ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper> GetSourceDiffPairs()
        {
            // The cast throws if the data object property holds a different collection type.
            return (ObservableCollection<PcbDiffPairWithLengthInterfaceWrapper>)GetDataObjectPropertyValue(nameof(SourceDiffPairs));
        }

        public override bool IsAccordion => false;

        public override bool IsDiffPairAccordion => true;

        /// <summary>
        /// Only the first data object is checked. An empty or null sequence gives false.
        /// </summary>
        public override bool IsTuningStarted => DataObjects?.FirstOrDefault()?.IsTuningStarted == true;


        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbDiffPairLengthTuningInteractiveProcessDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbDiffPairLengthTuningInteractiveProcessDataObject> DataObjects
        {
            // Cast is deferred, so an element of another type throws only when the sequence is
            // enumerated.
            get => DataObjectsInternal?.Cast<PcbDiffPairLengthTuningInteractiveProcessDataObject>();
            set
            {
                // A reference check, so assigning the same sequence instance raises no
                // notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
        #endregion
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Differential Pair Length Tuning";
    }
}
