/*
 * Edits a region's cavity height as a single-line text box that is visible only when every checked
 * region is a cavity. The getter formats CavityHeight with LengthValueConverter in the region's
 * measurement system. The setter parses the text against all current cavity heights, writes one
 * value per region through the shared update strategy, and refreshes ValueString, ValueIsDefined
 * and dependent properties. The field becomes read-only while the shared data reports a locked
 * primitive.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Collections.Generic;
using RT_PCB;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RegionCavityHeightViewModel : PropertyViewModelBase<PcbRegionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public RegionCavityHeightViewModel(IReadOnlyList<PcbRegionDataObject> dataObjects,
            LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId => "RegionCavityHeight";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => [];

        public override void Update() =>
            OnPropertyChanged(string.Empty);
        protected override IEnumerable<string?> GetSearchableStrings()
        {
            // Both the caption and the current formatted value are offered to the panel search.
            yield return Name;
            yield return ValueString;
        }

        public string Name =>
            Properties.Resources.CavityHeight;

        public string? ValueString
        {
            get => GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.CavityHeight, f.MeasurementSystem)!);
            set
            {
                // A failed conversion throws ValidationException with the converter's error,
                // leaving every region unchanged.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                        GetDataObjectsValuesUnchecked(r=>r.CavityHeight), out var valuesInt, out var error))
                {
                    throw new ValidationException(error!);
                }

                // One queued value is taken per call, in the order ExecuteUpdate walks
                // DataObjectsUnchecked.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, region => 
                    region.CavityHeight = valuesInt.Dequeue(), PropertyId, nameof(PcbRegionDataObject.CavityHeight));
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }
        public bool ValueIsDefined =>
            GetIsPropertyValueDefined<int>(region => region.CavityHeight);

        protected override bool IsReadOnlyOverride()
        {
            // Editing is blocked whenever the shared data reports the primitive as locked.
            return this.propertiesSharedData.IsLockPrimitive;
        }

        public bool IsMultiline => false;

        protected override bool IsVisibleOverride() =>
            DataObjectsChecked.All(region => region.Kind == TRegionKind.Cavity);
    }
}
