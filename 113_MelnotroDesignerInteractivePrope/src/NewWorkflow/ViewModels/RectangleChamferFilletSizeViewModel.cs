/*
 * Edits the chamfer or fillet corner size of rectangle-tool objects as a single-line text box
 * whose label follows the corner mode. Label and visibility are decided from the first checked
 * object's CornerMode, which is why RectangleCornerModeViewModel lists this type as a dependent.
 * Parsing goes through LengthValueConverter, which receives every object's current size and
 * returns a queue of integers that the update strategy hands out one per object.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RectangleChamferFilletSizeViewModel : PropertyViewModelBase<PcbRectangleToolDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public RectangleChamferFilletSizeViewModel(IReadOnlyList<PcbRectangleToolDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        public override string PropAutomationId => "ChamferFilletSize";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name
        {
            get
            {
                // Only the first checked object decides the label, so with mixed fillet and
                // chamfer modes the label follows that first object.
                bool isFilletMode = GetFromFirstObjectChecked(f => f.CornerMode == TPlaceRectangleCornerMode.eRectangleFillet);

                return isFilletMode ? Resources.Rectangle_FilletSize : Resources.Rectangle_ChamferSize;
            }
        }

        public string ValueString { get => GetValueString(); set => SetValueString(value); }

        public bool ValueIsDefined => GetIsPropertyValueDefined(p => p.ChamferFilletSize);

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;
        public bool IsMultiline => false;
        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string?> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        protected override bool IsVisibleOverride()
        {
            var mode = GetFromFirstObjectChecked(f => f.CornerMode);
            // Hidden when the first checked object uses the mode that the corner-mode combo box
            // labels as a plain rectangle; fillet and chamfer modes show the row.
            return  mode != TPlaceRectangleCornerMode.eRectangleRot;
        }

        private string GetValueString() => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.ChamferFilletSize, f.MeasurementSystem));

        private void SetValueString(string valueString)
        {
            // The converter gets each object's current size alongside the text; if it fails,
            // nothing is written and its message is thrown as a ValidationException.
            if (!lengthFormatter.TryConvertBack(valueString,
                                                FirstObjectUnchecked.MeasurementSystem,
                                                GetDataObjectsValuesUnchecked(r => r.ChamferFilletSize),
                                                out System.Collections.Generic.Queue<int> values,
                                                out string errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                         p => p.ChamferFilletSize = values.Dequeue(),
                                         PropertyId,
                                         nameof(PcbRectangleToolDataObject.ChamferFilletSize));

            // Raised after the write so the text and defined flag reflect the new sizes before
            // dependents are notified.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
