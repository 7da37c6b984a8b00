/*
 * Edits width and height for the checked schematic objects. The getters show the first checked
 * object's values, and the setters write the new value to every checked object through SetValue
 * and notify that property. With nothing checked, both values read as 0. Search matches the two
 * labels and the two values written with their measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels
{
    internal class SizeViewModel : SchPropertyViewModelBase<ISizeDataObject>
    {
        private readonly SchPropertiesSharedData propertiesSharedData;

        public SizeViewModel(IReadOnlyList<ISizeDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
        }

        public override string Name => "Width";
        /// <summary>
        /// Label for the second value, while Name labels the first one, Width.
        /// </summary>
        public string Name2 => "Height";

        public SmartNumericValue<int> Width
        {
            get => DataObject?.Width ?? 0;
            set => SetValue(dataObj => dataObj.Width = value, nameof(Width));
        }

        public SmartNumericValue<int> Height
        {
            get => DataObject?.Height ?? 0;
            set => SetValue(dataObj => dataObj.Height = value, nameof(Height));
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return Name2;
            // The value's string form is followed directly by the measurement system's name, with
            // no space between them.
            yield return $"{Width}{MeasurementSystem}";
            yield return $"{Height}{MeasurementSystem}";
        }

        public override string PropAutomationId => "Size";
        public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

        public bool WidthIsDefined => GetIsPropertyValueDefined(dataObject => dataObject.Width);

        public bool HeightIsDefined => GetIsPropertyValueDefined(dataObject => dataObject.Height);

        public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

        public override void Update() => OnPropertyChanged(string.Empty);
    }
}
