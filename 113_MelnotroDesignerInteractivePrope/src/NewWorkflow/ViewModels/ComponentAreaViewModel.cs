/*
 * Shows a component's area as a single text box, formatted in the component's own measurement
 * system. When the user edits the text, the converter parses it back, and the update strategy
 * applies the number to every selected component. When the selected components do not share one
 * value, `ValueIsDefined` reports that through the base class.
 */
#region References

using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Autofac;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ComponentAreaViewModel :
        PropertyViewModelBase<PcbComponentDataObject>,
        ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        public ComponentAreaViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects,
            AreaValueConverter areaFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.areaFormatter = areaFormatter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update() => OnPropertyChanged(string.Empty);

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        public override string PropAutomationId => "ComponentArea";

        public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.Area;

        public string ValueString
        {
            // Only the first checked object is shown, formatted in that object's own units.
            get => GetFromFirstObjectChecked(f => (string)areaFormatter.Convert(f.Area, f.MeasurementSystem));

            set
            {
                // Parsing uses the first object's units, and a failure surfaces the converter's
                // own error message to the view.
                if (!areaFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, out var valueDouble,
                        out var error))
                {
                    throw new ValidationException(error);
                }

                // The parsed value goes to all selected components in one update, not just the
                // first.
                updateStrategy.ExecuteUpdate<PcbComponentDataObject>(
                    DataObjectsUnchecked,
                    component => component.Area = (double)valueDouble, PropertyId,
                    nameof(PcbComponentDataObject.Area), true);

                OnPropertyChanged(nameof(ValueString));
                // The defined state is re-raised because a previously mixed selection now shares a
                // single value.
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.Area);

        public bool IsMultiline => false;

        #region Private fields

        private readonly AreaValueConverter areaFormatter;

        #endregion
    }
}
