/*
 * Shows and edits the length of selected objects that implement IPcbTrackLengthDataObject, as a
 * single text box. The getter formats the first object's Length in its measurement system. The
 * setter parses the typed text into one integer per object, throws ValidationException on bad
 * input, and writes the values in order through the shared update strategy. Editing is blocked
 * while primitives are locked or when any selected object reports that its length is not editable.
 * The row is visible when at least one selected object is not a wirebond track.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TrackLengthViewModel : PropertyViewModelBase<IPcbTrackLengthDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public TrackLengthViewModel(IReadOnlyList<IPcbTrackLengthDataObject> dataObjects, LengthValueConverter lengthFormatter,
                                    PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        public override string PropAutomationId => "Length";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// No other property is declared as depending on the length.
        /// </summary>
        public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

        #region Implementation of ISimpleTextBoxPropertyViewModel

        public string Name => Properties.Resources.Track_Length;

        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(p => p.Length);

        /// <summary>
        /// Refers to the edit box, not the data: the length is typed on one line.
        /// </summary>
        public bool IsMultiline => false;
        #endregion

        /// <summary>
        /// The lock flag is checked first and short-circuits the check of the objects. After that,
        /// a single object with IsEditableLength false makes the whole row read-only, for example
        /// one such object among three selected tracks.
        /// </summary>
        protected override bool IsReadOnlyOverride()
        {
            if (propertiesSharedData.IsLockPrimitive)
                return true;

            return DataObjectsChecked.Any(t => !t.IsEditableLength);
        }
        
        /// <summary>
        /// An empty property name tells bindings to reread every property.
        /// </summary>
        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        /// <summary>
        /// Uses Any, so the row is hidden only when every selected object is a wirebond track. If
        /// DataObjectsChecked is empty, Any returns false and the row is hidden as well.
        /// </summary>
        protected override bool IsVisibleOverride()
        {
            // Hide when wirebond

            return DataObjectsChecked.Any(primitive =>
            {
                // Only PcbTrackDataObject instances are checked for Wirebond. Any other
                // implementation of the interface counts toward visibility.
                if (primitive is PcbTrackDataObject track && track.Wirebond)
                    return false;

                return true;
            });
        }

        #region Private methods

        private string GetValueString()
        {
            return GetFromFirstObjectChecked
            (
                f => lengthFormatter.Convert(f.Length, f.MeasurementSystem)
            );
        }

        /// <summary>
        /// Like the other length setters, it validates first, then writes, then notifies, so a
        /// parse failure modifies nothing.
        /// </summary>
        private void SetValueString(string valueString)
        {
            // The current lengths of all selected objects are passed in. The queue must yield one
            // integer per object, in DataObjectsUnchecked order, because the update below dequeues
            // once per object.
            bool isValid = lengthFormatter.TryConvertBack
            (
                valueString,
                FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.Length),
                out Queue<int> values, out string errorMessage
            );

            if (!isValid)
                throw new ValidationException(errorMessage);

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p =>
            {
                // Each object takes the next queued value. For example, with three objects
                // selected, the first, second and third entries go to them in that order.
                p.Length = values.Dequeue();
            }, PropertyId, nameof(IPcbTrackLengthDataObject.Length), reportStartChanging: true);

            // Refreshes the displayed length and its defined flag after the write, then notifies
            // the dependent properties.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }

        #endregion
    }
}
