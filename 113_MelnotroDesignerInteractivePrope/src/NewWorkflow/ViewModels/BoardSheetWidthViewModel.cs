/*
 * Shows and edits the width of a single PCB document's sheet as one text-box property. The
 * constructor caches the sheet object from the only data object, and the getter and setter work on
 * that cached sheet. The getter formats the raw width through the length converter in the
 * document's measurement system. The setter parses text back to an integer, writes it inside the
 * document's domain-method wrapper, and then raises notifications. Release clears the cached
 * sheet, so the value reads as null and the property becomes read-only.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardSheetWidthViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private IPCB_Sheet pcbSheet;

        public BoardSheetWidthViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects, LengthValueConverter lengthFormatter) : base(dataObjects)
        {
            // Exactly one document is allowed, because every read and write below goes through
            // FirstObjectUnchecked and would silently ignore any further objects.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("documents cannot be multi-selected");
            }
            this.lengthFormatter = lengthFormatter;
            // The sheet is fetched once here and reused, so it must be cleared in
            // ReleaseDataObjects.
            pcbSheet = FirstObjectUnchecked.GetPcbSheet();
        }

        public override void Update()
        {
            // An empty property name tells WPF bindings that every property changed, so all bound
            // values are re-read.
            OnPropertyChanged(String.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "BoardSheetWidth";

        public override void ReleaseDataObjects()
        {
            pcbSheet = null;

            ReleaseDataObjectsBase();
        }

        #region Overrides of ChangeNotifierBase

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        #endregion

        #region ISimpleTextBoxPropertyViewModel Members

        public string Name => Properties.Resources.Width;
        public string ValueString
        {
            get
            {
                // After release the sheet is null, and the text box shows no value instead of
                // throwing.
                if (pcbSheet == null)
                {
                    return null;
                }

                return (string)lengthFormatter.Convert(pcbSheet.GetState_SheetWidth(), FirstObjectUnchecked.MeasurementSystem);
            }
            set
            {
                // The parse also receives the current width. On failure it throws
                // ValidationException with the converter's message, before anything is written, so
                // the sheet stays unchanged.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, pcbSheet.GetState_SheetWidth(), out int valueInt, out string errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }

                // The write goes through the document's InvokeDomainMethod wrapper rather than
                // calling the sheet directly.
                FirstObjectUnchecked.InvokeDomainMethod(() =>
                {
                    pcbSheet.SetState_SheetWidth(valueInt);
                });

                OnPropertyChanged(nameof(ValueString));

                InvokeNotifyDependentProperties();
            }
        }
        public bool ValueIsDefined => true;
        protected override bool IsReadOnlyOverride()
        {
            // A locked sheet is read-only, and a released (null) sheet falls back to read-only as
            // well.
            return pcbSheet?.GetState_LockSheet() ?? true;
        }

        public bool IsMultiline => false;

        #endregion
    }
}
