/*
 * Exposes the special-string expansion print options as bindable flags over an
 * ExpansionBlockSettings model, in the same way as the drawings block. Each setter hands SetAndRun
 * the model property, the new value and a schematic repository setter. It sends a
 * PreviewSettingsChangedNotificationMessage only when SetAndRun returns true.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.SCH.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// Represents the special-string expansion block: each change is written to the model and to the schematic
    /// print settings, and asks for a new preview.
    /// </summary>
    public class ExpansionBlockViewModel : BaseSettingsBlockViewModel<ExpansionBlockSettings>
    {
        public ExpansionBlockViewModel(ExpansionBlockSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
        }

        /// <summary>
        /// Always valid; every value is a plain flag.
        /// </summary>
        public override bool IsValid => true;

        /// <summary>
        /// The base repository is seen as the schematic print-preview repository, whose setters the
        /// flags below pass to SetAndRun.
        /// </summary>
        private ISHCPrintPreviewRepository SchRepository => Repository as ISHCPrintPreviewRepository;

        public bool ExpandDesignators
        {
            get => Model.ExpandDesignators;
            set
            {
                // The delegate is made from SchRepository each time the setter runs.
                if (SetAndRun(model => model.ExpandDesignators, value, SchRepository.SetExpandDesignator))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool ExpandNetLabels
        {
            get => Model.ExpandNetLabels;
            set
            {
                if (SetAndRun(model => model.ExpandNetLabels, value, SchRepository.SetExpandNetLabel))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool ExpandPortsAndSheetEntries
        {
            get => Model.ExpandPortsAndSheetEntries;
            set
            {
                // Ports and sheet entries share the single SetExpandPort setter, so one flag
                // governs both.
                if (SetAndRun(model => model.ExpandPortsAndSheetEntries, value, SchRepository.SetExpandPort))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool ExpandSheetNumberParams
        {
            get => Model.ExpandSheetNumberParams;
            set
            {
                // The sheet number and document number flags go to separate setters and change
                // independently.
                if (SetAndRun(model => model.ExpandSheetNumberParams, value, SchRepository.SetExpandSheetNum))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool ExpandDocumentNumberParams
        {
            get => Model.ExpandDocumentNumberParams;
            set
            {
                if (SetAndRun(model => model.ExpandDocumentNumberParams, value, SchRepository.SetExpandDocNum))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }
    }
}
