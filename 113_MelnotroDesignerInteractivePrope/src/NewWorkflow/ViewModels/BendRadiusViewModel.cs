/*
 * Shows and edits the bend radius of one selected PCB bend as a single-line text box. The radius
 * is stored as an integer and converted to and from text in the bend's measurement system by the
 * length converter. Rejected text raises ValidationException before anything is written. A
 * successful edit goes through the shared update strategy and then notifies the value, its defined
 * flag and any dependent properties.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BendRadiusViewModel : PropertyViewModelBase<PcbBendDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        public BendRadiusViewModel(IReadOnlyList<PcbBendDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;

            // Exactly one bend is required; FirstObjectUnchecked in the setter depends on this
            // check.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("Bend cannot be multiselected");
            }
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        /// <summary>
        /// Resolves to the literal "Radius", which stays in step with the data property's name.
        /// </summary>
        public override string PropAutomationId => nameof(PcbBendDataObject.Radius);

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.Bend_Radius;

        /// <summary>
        /// Delegates to the protected pair below, so a derived view model can reuse the same format
        /// and parse logic.
        /// </summary>
        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        protected string GetValueString()
        {
            return GetFromFirstObjectChecked(bend => (string)lengthFormatter.Convert(bend.Radius, bend.MeasurementSystem));
        }

        protected void SetValueString(string valueString)
        {
            // The current radius is passed in with the text; a failed parse throws the converter's
            // message and leaves the radius unchanged.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.Radius, out int value, out string messageString))
            {
                throw new ValidationException(messageString);
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.Radius = value, PropertyId, nameof(PcbBendDataObject.Radius));

            // Notifications are raised only after ExecuteUpdate has returned, so an update that
            // throws sends none.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }

        public bool ValueIsDefined => true;

        public bool IsMultiline => false;
    }
}
