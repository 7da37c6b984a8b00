/*
 * Edits the line width of one or more selected PCB primitives in a single text box. The getter
 * formats the width through the length converter in the object's measurement system. The setter
 * parses the text against each object's current width and writes one resulting value to each
 * object through the shared update strategy. The box is read-only while the shared data marks
 * primitives as locked.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class LineWidthViewModel : PropertyViewModelBase<IPcbLineWidthDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;

        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public LineWidthViewModel(IReadOnlyList<IPcbLineWidthDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;

            this.lengthFormatter = lengthFormatter;
        }

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "LineWidth";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.LineWidth;
        public bool ValueIsDefined => GetIsPropertyValueDefined(p=>p.LineWidth);
        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        public bool IsMultiline => false;

        public string ValueString
        {
            get => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.LineWidth, f.MeasurementSystem));
            set
            {
                // The current widths of all objects go to the converter, which returns a queue of
                // new integer widths. A parse failure throws before anything is written.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.LineWidth), out var valuesInt, out var resultText))
                {
                    throw new ValidationException(resultText);
                }

                // Each object takes the next value from the queue, so the queue needs one width
                // per object, in the order of DataObjectsUnchecked. With three objects selected,
                // the first object gets the first width dequeued, and so on.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.LineWidth = valuesInt.Dequeue(), PropertyId, "LineWidth", true);

                OnPropertyChanged();
                // Raised separately because writing a width to every object can turn a mixed
                // selection into one with a defined value.
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }
    }
}
