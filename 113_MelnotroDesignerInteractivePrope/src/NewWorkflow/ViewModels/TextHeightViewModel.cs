/*
 * Exposes the multiline text height of the selected PCB texts as a text-box property. Reading
 * formats the first checked object's height in that object's measurement system. Writing parses
 * the entered string against the current heights into one value per object and applies them
 * through the shared update strategy. It then raises change notifications. Visibility requires
 * every checked text to be multiline and not DxpImported, and read-only state follows the shared
 * locked-primitive flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextHeightViewModel : PropertyViewModelBase<PcbTextDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly LengthValueConverter lengthFormatter;
       
        public TextHeightViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.propertiesSharedData = propertiesSharedData;
            this.lengthFormatter = lengthFormatter;
        }

        public override void Update()
        {
            // An empty property name tells WPF bindings that every property may have changed, so
            // the view re-reads all values after an outside update.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        protected override bool IsVisibleOverride()
        {
            // A single-line text or a DxpImported one anywhere in the checked set hides the
            // property. All returns true when the checked set is empty.
            return DataObjectsChecked.All(text => text.IsMultiline && text.TextKind != RT_PCB.TTextKind.eText_DxpImported);
        }

        public override string PropAutomationId => "FontHeight";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        #region Public Interface      
        public string Name => Resources.Text_Height;

        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(text => text.MultilineTextHeight);
        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitive;
        }

        /// <summary>
        /// This is the view model's own constant, separate from the texts' IsMultiline flag tested
        /// in IsVisibleOverride.
        /// </summary>
        public bool IsMultiline => false;

        private string GetValueString()
        {
            return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.MultilineTextHeight, f.MeasurementSystem));
        }

        private void SetValueString(string valueString)
        {
            // The current heights are passed in so the converter can yield one value per object in
            // a queue. On failure the converter's error is thrown as a ValidationException before
            // any object is touched.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.MultilineTextHeight),
                    out Queue<int> values, out string error))
                throw new ValidationException(error);

            // Each object takes the next queued value, so the queue order must match the order of
            // DataObjectsUnchecked used to build it.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => { p.MultilineTextHeight = values.Dequeue(); }, PropertyId, nameof(RT_PCB.IPCB_Text.MultilineTextHeight));
            // Both are re-raised because the write may make the heights agree or differ across
            // objects.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
        #endregion
    }
}
