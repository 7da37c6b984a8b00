/*
 * Edits the Scale of the selected PCB design views in a single-line text box. A
 * ScaleValueConverter formats the first object's scale for display and parses typed text back into
 * a double. A parsed value is written to every selected object through the shared update strategy,
 * and the text and its defined state are then raised again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DesignViewScaleViewModel : PropertyViewModelBase<PcbDesignViewDataObject>, ISimpleTextBoxPropertyViewModel
    {
        public string Name => Resources.Scale;

        public string ValueString
        {
            get => scaleConverter.Convert(GetFromFirstObjectChecked(designView => designView.Scale));
            // Text that the converter rejects throws ValidationException with the converter's
            // message before any update runs, so bad input changes no data object.
            set
            {
                if (!scaleConverter.TryConvertBack(value, out double newScale, out string errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }

                // Notifications follow the write so that bindings read the new scale.
                // DependentPropertiesIds is empty, so no other property view model is listed for
                // refresh.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => { designView.Scale = newScale; }, PropertyId, nameof(PcbDesignViewDataObject.Scale), true);
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(designView => designView.Scale);

        public bool IsMultiline => false;

        private readonly ScaleValueConverter scaleConverter;
        private readonly IUpdateStrategy updateStrategy;

        public DesignViewScaleViewModel(IReadOnlyList<PcbDesignViewDataObject> dataObjects, ScaleValueConverter scaleConverter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.scaleConverter = scaleConverter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        /// <summary>
        /// Raises a change with an empty property name, so bindings re-read ValueString and
        /// ValueIsDefined from the current data objects.
        /// </summary>
        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "DesignViewScale";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();
    }
}
