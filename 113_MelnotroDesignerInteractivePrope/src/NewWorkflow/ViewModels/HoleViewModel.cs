/*
 * Edits the hole size and its positive and negative tolerances for a selection of hole-bearing
 * objects, shown as text in a measurement system. Each getter formats the first checked object's
 * value. Each setter parses the text, using the first object's measurement system and the current
 * value of each object, into a queue of integers. It then hands the update strategy an assignment
 * that takes one queued value per object. After each write the dependent visualizer is notified.
 * The entry is hidden when only pads are selected and read-only when primitives are locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class HoleViewModel : PropertyViewModelBase<IHoleDataObject>
    {
        /// <summary>
        /// Names the pad/via visualizer, so InvokeNotifyDependentProperties refreshes it after any
        /// hole edit.
        /// </summary>
        private static readonly Guid[] ViaHoleDependentPropertyIds =
            {typeof(PadViaVisualizerViewModel).GUID};

        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData sharedData;
        private readonly IUpdateStrategy updateStrategy;

        public HoleViewModel(
            IReadOnlyList<IHoleDataObject> dataObjects,
            LengthValueConverter lengthFormatter,
            PcbPropertiesSharedData sharedData) : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.sharedData = sharedData;
            updateStrategy = sharedData.UpdateStrategy;
        }

        public override void Update()
        {
            OnPropertyChanged(String.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.ViaLayerEditor_HoleSize;
            // The current values are yielded too, so a search can match the displayed numbers as
            // well as the label.
            yield return HoleSize;
            yield return HoleNegativeTolerance;
            yield return HolePositiveTolerance;
        }

        public override string PropAutomationId => "ViaHole";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => ViaHoleDependentPropertyIds;

        protected override bool IsVisibleOverride() => CheckIsVisibleForPads();

        protected override bool IsReadOnlyOverride() => sharedData.IsLockPrimitive;

        public string HoleSize
        {
            // The first checked object supplies both the value and the measurement system used to
            // format it.
            get => GetFromFirstObjectChecked<string>(
                f => (string)lengthFormatter.Convert(f.HoleSize, f.MeasurementSystem));

            set
            {
                // A parse failure throws a ValidationException carrying the converter's message,
                // and nothing is written.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                        GetDataObjectsValuesUnchecked(d => d.HoleSize), out var valuesInt, out var error))
                {
                    throw new ValidationException(error);
                }

                int i = 0;

                // The loop pairs each parsed value with the object at the same index in
                // DataObjectsUnchecked. It only reads the values, which are taken later by
                // Dequeue.
                foreach (var valuesCount in valuesInt)
                {
                    var pcb = DataObjectsUnchecked[i];

                    // A stitching object may not get a hole larger than its current one. For
                    // example, a current HoleSize of 300 and a new value of 400 throws, while 250
                    // passes. The message shows both values in the object's unit, and the check
                    // finishes before any object is changed.
                    if (pcb is IPcbViaStitchingDataObject && valuesCount > pcb.HoleSize)
                    {
                        var measurementUnit = pcb.MeasurementSystem;
                        var currentDisplayValueConverted = (string)lengthFormatter.Convert(valuesCount, measurementUnit);
                        var valueOnBoard = (string)lengthFormatter.Convert(pcb.HoleSize, measurementUnit);
                        throw new ValidationException(string.Format(Resources.Stitching_GridErrorLessThenHoleSize,
                            valueOnBoard, currentDisplayValueConverted));
                    }

                    i++;
                }

                // Each call of the lambda dequeues the next value, so it relies on the strategy
                // applying it once per object, in the order of DataObjectsUnchecked.
                updateStrategy.ExecuteUpdateWithSuspendModify(
                    DataObjectsUnchecked,
                    p => p.HoleSize = valuesInt.Dequeue(),
                    PropertyId,
                    nameof(PcbViaDataObject.HoleSize));

                // The defined flag is raised as well, because writing to all objects can turn a
                // mixed value into a defined one.
                RaisePropertyChanged(nameof(HoleSize));
                RaisePropertyChanged(nameof(IsHoleSizeDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool IsHoleSizeDefined => GetIsPropertyValueDefined(p => p.HoleSize);

        public string HolePositiveTolerance
        {
            get => GetFromFirstObjectChecked<string>(
                f => (string)lengthFormatter.Convert(f.HolePositiveTolerance, f.MeasurementSystem));

            set
            {
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                        GetDataObjectsValuesUnchecked(d => d.HolePositiveTolerance), out var valuesInt, out var error))
                {
                    throw new ValidationException(error);
                }

                // The same parse-then-apply sequence as HoleSize, but without the stitching limit.
                updateStrategy.ExecuteUpdateWithSuspendModify(
                    DataObjectsUnchecked,
                    p => p.HolePositiveTolerance = valuesInt.Dequeue(),
                    PropertyId,
                    nameof(PcbViaDataObject.HolePositiveTolerance));

                RaisePropertyChanged(nameof(HolePositiveTolerance));
                RaisePropertyChanged(nameof(IsHolePositiveToleranceDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool IsHolePositiveToleranceDefined => GetIsPropertyValueDefined(p => p.HolePositiveTolerance);

        public string HoleNegativeTolerance
        {
            get => GetFromFirstObjectChecked<string>(
                f => (string)lengthFormatter.Convert(f.HoleNegativeTolerance, f.MeasurementSystem));

            set
            {
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                        GetDataObjectsValuesUnchecked(d => d.HoleNegativeTolerance), out var valuesInt, out var error))
                {
                    throw new ValidationException(error);
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(
                    DataObjectsUnchecked,
                    p => p.HoleNegativeTolerance = valuesInt.Dequeue(),
                    PropertyId,
                    nameof(PcbViaDataObject.HoleNegativeTolerance));

                RaisePropertyChanged(nameof(HoleNegativeTolerance));
                RaisePropertyChanged(nameof(IsHoleNegativeToleranceDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool IsHoleNegativeToleranceDefined => GetIsPropertyValueDefined(p => p.HoleNegativeTolerance);

        /// <summary>
        /// Returns false only when every checked object is a pad, so any non-pad in the selection
        /// makes the entry visible. An empty selection also gives false, because All returns true
        /// on an empty sequence.
        /// </summary>
        private bool CheckIsVisibleForPads() =>
            !DataObjectsChecked.All(primitive => primitive is PcbPadDataObject);
    }
}
