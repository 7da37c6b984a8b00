/*
 * Exposes the drawing-element print options as bindable flags over a DrawingsBlockSettings model.
 * Each setter passes SetAndRun a selector for the model property, the new value and the matching
 * setter on the schematic print repository. Only when SetAndRun returns true is a
 * PreviewSettingsChangedNotificationMessage sent through the factory's messenger; a false return
 * sends nothing. The getters read the model directly.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.SCH.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// Represents the drawing elements block: each change is written to the model and to the schematic
    /// print settings, and asks for a new preview.
    /// </summary>
    public class DrawingsBlockViewModel : BaseSettingsBlockViewModel<DrawingsBlockSettings>
    {
        public DrawingsBlockViewModel(DrawingsBlockSettings model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
        }

        /// <summary>
        /// Always valid; every value is a plain flag.
        /// </summary>
        public override bool IsValid => true;

        /// <summary>
        /// This is the base repository seen as the schematic print-preview repository, whose
        /// setters the properties below hand to SetAndRun.
        /// </summary>
        private ISHCPrintPreviewRepository SchRepository => Repository as ISHCPrintPreviewRepository;

        public bool NoERCMarkers
        {
            get => Model.NoERCMarkers;
            set
            {
                // The repository method is turned into a delegate when the setter runs, so
                // SchRepository is read before SetAndRun decides anything.
                if (SetAndRun(model => model.NoERCMarkers, value, SchRepository.SetShowNoERCMarkers))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool ThinCross
        {
            get => Model.ThinCross;
            set
            {
                // The thin, thick and small cross options are separate flags, and nothing in this
                // class keeps them exclusive of each other.
                if (SetAndRun(model => model.ThinCross, value, SchRepository.SetThinCross))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool ThickCross
        {
            get => Model.ThickCross;
            set
            {
                if (SetAndRun(model => model.ThickCross, value, SchRepository.SetThickCross))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool SmallCross
        {
            get => Model.SmallCross;
            set
            {
                if (SetAndRun(model => model.SmallCross, value, SchRepository.SetSmallCross))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool Checkbox
        {
            get => Model.Checkbox;
            set
            {
                if (SetAndRun(model => model.Checkbox, value, SchRepository.SetCheckbox))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool Triangle
        {
            get => Model.Triangle;
            set
            {
                if (SetAndRun(model => model.Triangle, value, SchRepository.SetTriangle))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool ParameterSets
        {
            get => Model.ParameterSets;
            set
            {
                // Each property's repository setter has its own name, so a new flag must be paired
                // with the right setter by hand.
                if (SetAndRun(model => model.ParameterSets, value, SchRepository.SetShowParameterSets))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool Probes
        {
            get => Model.Probes;
            set
            {
                if (SetAndRun(model => model.Probes, value, SchRepository.SetShowProbes))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool Blankets
        {
            get => Model.Blankets;
            set
            {
                if (SetAndRun(model => model.Blankets, value, SchRepository.SetShowBlankets))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool Notes
        {
            get => Model.Notes;
            set
            {
                if (SetAndRun(model => model.Notes, value, SchRepository.SetShowNotes))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        public bool IncludeCollapsedNotes
        {
            get => Model.IncludeCollapsedNotes;
            set
            {
                // This flag is stored apart from Notes, and this class does not tie it to Notes
                // being on.
                if (SetAndRun(model => model.IncludeCollapsedNotes, value, SchRepository.SetIncludeCollapsedNotes))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }
    }
}
