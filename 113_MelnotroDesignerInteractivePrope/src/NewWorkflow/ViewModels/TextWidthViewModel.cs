/*
 * Shows and edits the width of multi-line PCB text objects as a single text box. The getter
 * formats the first object's MultilineTextWidth with the length converter, in that object's
 * measurement system. The setter parses the typed string into a queue of integers, throws
 * ValidationException when parsing fails, and assigns the values in order to the data objects
 * through the shared update strategy. The row is visible only when every selected text is
 * multi-line and is not a bar code. It is read-only while primitives are locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextWidthViewModel :
        PropertyViewModelBase<PcbTextDataObject>,
        ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly LengthValueConverter lengthFormatter;

        public TextWidthViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.propertiesSharedData = propertiesSharedData;
            this.lengthFormatter = lengthFormatter;
        }

        public override void Update()
        {
            // By the INotifyPropertyChanged convention, an empty property name tells bindings that
            // every property may have changed.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
           return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        /// <summary>
        /// Bar-code texts are hidden even when they are multi-line. If DataObjectsChecked is empty,
        /// All returns true and the row stays visible.
        /// </summary>
        protected override bool IsVisibleOverride()
        {
            // Show only when multiline
            return DataObjectsChecked.All(text => text.IsMultiline && text.TextKind != RT_PCB.TTextKind.Bar_Code);
        }

        public override string PropAutomationId => "FontWidth";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

        #region Implementation of ISimpleTextBoxPropertyViewModel

        public string Name => Properties.Resources.Text_Width;

        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }
        
        public bool ValueIsDefined => GetIsPropertyValueDefined(text => text.MultilineTextWidth);

        #endregion

        /// <summary>
        /// Read-only state follows only the shared lock flag and does not depend on the selected
        /// texts.
        /// </summary>
        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        /// <summary>
        /// Describes the edit box, not the text object: the width is typed on one line.
        /// </summary>
        public bool IsMultiline => false;

        #region Private methods

        private string GetValueString()
        {
            return GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.MultilineTextWidth, f.MeasurementSystem));
        }

        private void SetValueString(string valueString)
        {
            // The current widths of all objects are passed in with the typed text. The update
            // below dequeues one entry per object, so the queue's order must match
            // DataObjectsUnchecked. For example, with three texts selected, the three entries go
            // to the first, second and third text in turn.
            bool isValid = lengthFormatter.TryConvertBack
            (
                valueString,
                FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.MultilineTextWidth),
                out Queue<int> values, out string errorMessage
            );

            // Invalid input throws before any data object is touched, so a failed edit leaves
            // every width unchanged.
            if (!isValid)
                throw new ValidationException(errorMessage);

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p =>
            {
                p.MultilineTextWidth = values.Dequeue();
            }, PropertyId, nameof(PcbTextDataObject.MultilineTextWidth), reportStartChanging: true);

            // Notifies the view after the write so it rereads the formatted width and whether it
            // is defined.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }

        #endregion
    }
}
