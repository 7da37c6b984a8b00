/*
 * Shows and edits the X and Y origin of one PCB document's sheet, as two length text boxes. The
 * constructor accepts exactly one document and caches its sheet. The getters format the sheet's
 * stored coordinates with LengthValueConverter in the document's measurement system. The setters
 * convert the text back, throw ValidationException with the converter's message on failure, and
 * write straight to the sheet inside InvokeDomainMethod. The boxes are read-only while the sheet
 * is locked. ReleaseDataObjects drops the sheet, after which both getters return null.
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
    internal class BoardSheetCoordinatesViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>, ISimpleDoubleTextBoxPropertyViewModel, IPropertyViewModelBase
    {
        private readonly LengthValueConverter lengthFormatter;
        private IPCB_Sheet? pcbSheet;

        public BoardSheetCoordinatesViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects, LengthValueConverter lengthFormatter) : base(dataObjects)
        {
            // Zero or several documents are rejected, so FirstObjectUnchecked always refers to the
            // only document.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("documents cannot be multi-selected");
            }
            this.lengthFormatter = lengthFormatter;
            // The cached sheet can be null, which the nullable field and every null check below
            // allow for.
            this.pcbSheet = FirstObjectUnchecked.GetPcbSheet();
        }

        public override void Update()
        {
            this.OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleDoubleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "BoardSheetCoordinates";

        public override void ReleaseDataObjects()
        {
            this.pcbSheet = null;
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.XAndY;

        public string? Value0
        {
            // Converts the stored SheetX for display, for example into millimetres or mils,
            // depending on the document's MeasurementSystem.
            get => this.pcbSheet == null ? null : (string?) lengthFormatter.Convert(this.pcbSheet.GetState_SheetX(), FirstObjectUnchecked.MeasurementSystem);
            set
            {
                // The current SheetX is passed to TryConvertBack along with the typed text. On
                // failure the converter's errorMessage becomes the validation error, and the sheet
                // is left untouched.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, pcbSheet!.GetState_SheetX(), out var valueInt, out var errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }
                // The write goes through the document's InvokeDomainMethod rather than the update
                // strategy, which is possible because only one document is ever selected.
                FirstObjectUnchecked.InvokeDomainMethod(() => this.pcbSheet!.SetState_SheetX(valueInt));
                this.OnPropertyChanged(nameof(Value0));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// With a single document there is never a mixed value, so both boxes always report a
        /// defined value.
        /// </summary>
        public bool Value0IsDefined => true;

        public string? Value1
        {
            get => this.pcbSheet == null ? null : (string?) lengthFormatter.Convert(this.pcbSheet.GetState_SheetY(), FirstObjectUnchecked.MeasurementSystem);
            set
            {
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, pcbSheet!.GetState_SheetY(), out var valueInt, out var errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }
                FirstObjectUnchecked.InvokeDomainMethod(() => this.pcbSheet!.SetState_SheetY(valueInt));
                this.OnPropertyChanged(nameof(Value1));
                InvokeNotifyDependentProperties();
            }
        }

        public bool Value1IsDefined => true;

        /// <summary>
        /// A locked sheet makes both boxes read-only, and so does a missing or released sheet,
        /// through `?? true`. BoardSheetLockViewModel lists this type as a dependent so this is
        /// rechecked after the lock changes.
        /// </summary>
        protected override bool IsReadOnlyOverride() => this.pcbSheet?.GetState_LockSheet() ?? true;

        /// <summary>
        /// Separate automation ids let UI tests address the X and Y boxes individually.
        /// </summary>
        public string PropAutomationId0 => "SheetX";
        public string PropAutomationId1 => "SheetY";
        public bool IsValue1Enabled => true;
    }
}
