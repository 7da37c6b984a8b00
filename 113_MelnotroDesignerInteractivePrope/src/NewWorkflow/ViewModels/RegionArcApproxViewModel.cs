/*
 * Edits a region's arc approximation as a single-line text box, formatting and parsing it as a
 * length with LengthValueConverter in the region's measurement system. The setter parses the text
 * against every selected region's current ArcApproximation. It then writes one converted value per
 * region through the shared update strategy and refreshes ValueString, ValueIsDefined and
 * dependent properties. The read-only state follows the shared lock flag.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RegionArcApproxViewModel : PropertyViewModelBase<PcbRegionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public RegionArcApproxViewModel(IReadOnlyList<PcbRegionDataObject> dataObjects,
            LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update() =>
            OnPropertyChanged(string.Empty);
        protected override IEnumerable<string?> GetSearchableStrings() =>
            SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);

        public override string PropAutomationId => "RegionArcApproximation";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => [];

        public string Name =>
            Properties.Resources.Region_ArcApproximation;

        public string? ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        public bool ValueIsDefined =>
            GetIsPropertyValueDefined(region=> (SmartNumericValue<int>) region.ArcApproximation);

        protected override bool IsReadOnlyOverride()
        {
            // A locked primitive makes this field read-only.
            return this.propertiesSharedData.IsLockPrimitive;
        }

        public bool IsMultiline => false;

        private string GetValueString() =>
            GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.ArcApproximation, f.MeasurementSystem)!);

        private void SetValueString(string? valueString)
        {
            // If the text cannot be converted, the converter's error is thrown as a
            // ValidationException and no region changes.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(r => r.ArcApproximation), out var values, out var error))
            {
                throw new ValidationException(error!);
            }

            // Each call of the lambda takes the next queued value, so values are applied in the
            // order ExecuteUpdate visits the regions.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                p => p.ArcApproximation = values.Dequeue(), PropertyId, nameof(PcbRegionDataObject.ArcApproximation));
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
