/*
 * Edits the end point of PCB tracks as two text boxes, with X in Value0 and Y in Value1. Each
 * getter formats the first track's EndX or EndY with the length converter, in that track's
 * measurement system. Each setter parses the typed text into a queue of integers, throws
 * ValidationException when parsing fails, and then assigns the values in order through the shared
 * update strategy before raising its own notifications. The Y box is always enabled, and the row
 * is read-only while primitives are locked.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TrackEndViewModel : PropertyViewModelBase<PcbTrackDataObject>, ISimpleDoubleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        /// <summary>
        /// The update strategy is taken from the shared data, not passed in separately.
        /// </summary>
        public TrackEndViewModel(IReadOnlyList<PcbTrackDataObject> dataObjects, LengthValueConverter lengthFormatter,
                                PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            this.lengthFormatter = lengthFormatter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId => "TrackEnd";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// The list is empty, so no other property is declared as depending on the track end.
        /// </summary>
        public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

        public override void Update()
        {
            // An empty property name signals that every bound property may have changed, so both
            // boxes and their defined flags are reread.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleDoubleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        #region Implementation of ISimpleDoubleTextBoxPropertyViewModel

        public string Name => Properties.Resources.Track_End;

        public string Value0
        {
            get => GetValue0String();
            set => SetValue0String(value);
        }

        public bool Value0IsDefined => GetIsPropertyValueDefined(p => p.EndX);

        public string Value1
        {
            get => GetValue1String();
            set => SetValue1String(value);
        }

        public bool Value1IsDefined => GetIsPropertyValueDefined(p => p.EndY);

        #endregion

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        /// <summary>
        /// The automation ids of the two boxes reuse the data-object property names, so they read
        /// EndX and EndY.
        /// </summary>
        public string PropAutomationId0 => nameof(PcbTrackDataObject.EndX);

        public string PropAutomationId1 => nameof(PcbTrackDataObject.EndY);

        /// <summary>
        /// Fixed at true, so the Y box is never disabled, whatever the selection.
        /// </summary>
        public bool IsValue1Enabled => true;

        #region Private methods

        private string GetValue0String()
        {
            return GetFromFirstObjectChecked
            (
                f => lengthFormatter.Convert(f.EndX, f.MeasurementSystem)
            );
        }

        /// <summary>
        /// Parses the X text against the current EndX of every selected track. The order of
        /// operations matters: validation first, then the write, then the notifications.
        /// </summary>
        private void SetValue0String(string valueString)
        {
            // The returned queue supplies one value per track, in DataObjectsUnchecked order. For
            // example, with two tracks selected it holds two integers, and the first one goes to
            // the first track.
            bool isValid = lengthFormatter.TryConvertBack
            (
                valueString,
                FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.EndX),
                out Queue<int> values, out string errorMessage
            );

            // Throwing here leaves every track unchanged, because nothing has been written yet.
            if (!isValid)
                throw new ValidationException(errorMessage);

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p =>
            {
                p.EndX = values.Dequeue();
            }, PropertyId, nameof(PcbTrackDataObject.EndX), reportStartChanging: true);

            // Raises notifications only for the X box. EndY was not written, so Value1 needs no
            // refresh.
            OnPropertyChanged(nameof(Value0));
            OnPropertyChanged(nameof(Value0IsDefined));
            InvokeNotifyDependentProperties();
        }

        private string GetValue1String()
        {
            return GetFromFirstObjectChecked
            (
                f => lengthFormatter.Convert(f.EndY, f.MeasurementSystem)
            );
        }

        /// <summary>
        /// Mirrors SetValue0String but reads and writes EndY, so an edit to Y leaves every EndX as
        /// it was.
        /// </summary>
        private void SetValue1String(string valueString)
        {
            bool isValid = lengthFormatter.TryConvertBack
            (
                valueString,
                FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.EndY),
                out Queue<int> values, out string errorMessage
            );

            // Invalid input throws before the update, so no track's EndY is modified.
            if (!isValid)
                throw new ValidationException(errorMessage);

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p =>
            {
                p.EndY = values.Dequeue();
            }, PropertyId, nameof(PcbTrackDataObject.EndY), reportStartChanging: true);

            // Only the Y box and its defined flag are refreshed after the write.
            OnPropertyChanged(nameof(Value1));
            OnPropertyChanged(nameof(Value1IsDefined));
            InvokeNotifyDependentProperties();
        }

        #endregion
    }
}
