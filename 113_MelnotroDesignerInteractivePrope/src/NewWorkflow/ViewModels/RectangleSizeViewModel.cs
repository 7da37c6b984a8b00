/*
 * Backs the width, height and hold-aspect-ratio editors for one or more rectangle tool data
 * objects in the PCB properties panel. Getters format each stored length with LengthValueConverter
 * in the object's measurement system. Setters parse the typed text back into one value per object,
 * write those values through the shared update strategy, and then raise change notifications for
 * the edited value and its defined flag. The lock state, display mode and update strategy all come
 * from the PcbPropertiesSharedData given at construction.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RectangleSizeViewModel : PropertyViewModelBase<PcbRectangleToolDataObject>
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public RectangleSizeViewModel(IReadOnlyList<PcbRectangleToolDataObject> dataObjects,
            LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            // The strategy is taken from the shared data once, so every setter in this class
            // writes through that same instance.
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;
        }

        public override string PropAutomationId => "Size";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => [];

        public override void Update()
        {
            // An empty property name tells INotifyPropertyChanged listeners that every property
            // changed, so Width, Height and all flags are read again at once.
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string?> GetSearchableStrings()
        {
            // Both the captions and the current formatted values are yielded, so a panel search
            // can match either a label or a number.
            yield return Properties.Resources.Rectangle_Width;
            yield return Properties.Resources.Height;
            yield return Width;
            yield return Height;
        }

        public string Width
        {
            get => GetWidthString();
            set => SetWidthString(value);
        }

        public bool WidthIsDefined =>
            GetIsPropertyValueDefined<int>(p => p.Width);

        public string Height
        {
            get => GetHeightString();
            set => SetHeightString(value);
        }

        public bool HeightIsDefined =>
            GetIsPropertyValueDefined<int>(p => p.Height);

        /// <summary>
        /// The width and height fields are hidden in Advanced display mode and shown in every other
        /// mode.
        /// </summary>
        public bool DimensionsVisible =>
            propertiesSharedData.DisplayMode != PropertiesPanelDisplayMode.Advanced;

        public bool IsHoldAspectRatio
        {
            get => GetFromFirstObjectChecked(f => f.HoldAspectRatio);
            set
            {
                // The same flag is written to every object in DataObjectsUnchecked. Both the flag
                // and its defined state are then notified, because one value applied to all
                // objects can change whether it reads as defined.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    p => p.HoldAspectRatio = value, PropertyId,
                    nameof(PcbRectangleToolDataObject.HoldAspectRatio));
                RaisePropertyChanged(nameof(IsHoldAspectRatio));
                OnPropertyChanged(nameof(ValueHoldAspectRatioIsDefined));
            }
        }

        public bool ValueHoldAspectRatioIsDefined =>
            GetIsPropertyValueDefined<bool>(p => p.HoldAspectRatio);

        protected override bool IsReadOnlyOverride()
        {
            // Editing is blocked while the shared data reports the primitive as locked.
            return this.propertiesSharedData.IsLockPrimitive;
        }

        private string? GetWidthString() =>
            GetFromFirstObjectChecked<string>(f => lengthFormatter.Convert(f.Width, f.MeasurementSystem)!);

        private void SetWidthString(string? valueString)
        {
            // TryConvertBack receives the text, the first object's measurement system and the
            // current widths of all objects. On failure, its error text is thrown as a
            // ValidationException before anything is written.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, 
                    GetDataObjectsValuesUnchecked(r => r.Width), out var values, out var error))
            {
                throw new ValidationException(error!);
            }

            // Each call of the lambda dequeues the next converted value, so values pair with
            // objects in the order ExecuteUpdate visits them. Notifications are raised only after
            // the write.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                p => p.Width = values.Dequeue(), PropertyId, nameof(Width));
            OnPropertyChanged(nameof(Width));
            OnPropertyChanged(nameof(WidthIsDefined));
            InvokeNotifyDependentProperties();
        }

        private string? GetHeightString() =>
            GetFromFirstObjectChecked<string>(f => lengthFormatter.Convert(f.Height, f.MeasurementSystem)!);

        private void SetHeightString(string? valueString)
        {
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(r => r.Height), out var values, out var error))
            {
                throw new ValidationException(error!);
            }

            // This follows the same flow as SetWidthString: parse against the current heights,
            // write one dequeued value per object, then notify Height, HeightIsDefined and
            // dependent properties.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                p => p.Height = values.Dequeue(), PropertyId, nameof(Height));
            OnPropertyChanged(nameof(Height));
            OnPropertyChanged(nameof(HeightIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
