/*
 * Shows and edits the height of one PCB document's sheet as a single-line length text box. The
 * constructor accepts exactly one document and caches its sheet. The getter formats the stored
 * height in the document's measurement system. The setter converts text back, throws
 * ValidationException on failure, and writes the height inside InvokeDomainMethod. The box is
 * read-only while the sheet is locked, and it shows null once ReleaseDataObjects has dropped the
 * sheet.
 */
#nullable enable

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
    internal class BoardSheetHeightViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>, ISimpleTextBoxPropertyViewModel, IPropertyViewModelBase
    {
        private readonly LengthValueConverter lengthFormatter;
        private IPCB_Sheet? pcbSheet;

        public BoardSheetHeightViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects, LengthValueConverter lengthFormatter) : base(dataObjects)
        {

            // Anything other than exactly one document throws, so FirstObjectUnchecked is the only
            // document.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("documents cannot be multi-selected");
            }
            this.lengthFormatter = lengthFormatter;
            this.pcbSheet = FirstObjectUnchecked.GetPcbSheet();
        }

        public override void Update()
        {
            this.OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "BoardSheetHeight";

        public override void ReleaseDataObjects()
        {
            this.pcbSheet = null;
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.Height;

        public string? ValueString
        {
            // Null when no sheet is available, otherwise the stored height converted to display
            // text in the document's MeasurementSystem.
            get => this.pcbSheet == null ? null :  (string?)lengthFormatter.Convert(this.pcbSheet.GetState_SheetHeight(), FirstObjectUnchecked.MeasurementSystem);
            set
            {
                // The current height is passed alongside the text. Conversion failure throws with
                // the converter's message, and the height is not changed.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, pcbSheet!.GetState_SheetHeight(), out var valueInt, out var errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }
                // Writes directly on the cached sheet inside the document's domain-method wrapper,
                // not through an update strategy.
                FirstObjectUnchecked.InvokeDomainMethod(() => this.pcbSheet!.SetState_SheetHeight(valueInt));
                this.OnPropertyChanged(nameof(ValueString));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// A single document never has a mixed value, so the height is always defined.
        /// </summary>
        public bool ValueIsDefined => true;
        /// <summary>
        /// Read-only while the sheet is locked or when no sheet is cached. The lock view model
        /// notifies this type when the lock changes.
        /// </summary>
        protected override bool IsReadOnlyOverride() => this.pcbSheet?.GetState_LockSheet() ?? true;

        public bool IsMultiline => false;
    }
}
