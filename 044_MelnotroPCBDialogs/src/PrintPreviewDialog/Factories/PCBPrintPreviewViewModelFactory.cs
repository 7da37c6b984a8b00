/*
 * Extends the shared print-preview view-model factory with PCB-specific sections and blocks. Each
 * override matches the model's runtime type and builds the matching view model from the model, the
 * repository and this factory. Anything unmatched is passed to the base class. Each view model
 * receives this instance, so any sections or blocks it creates through that reference also reach
 * these overrides.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Factories;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Factories
{
    public class PCBPrintPreviewViewModelFactory : PrintPreviewViewModelFactory
    {
        /// <summary>
        /// Handles pages and advanced settings. Any other section, including null, which matches no
        /// type pattern, goes to the base Construct.
        /// </summary>
        public override IConfigurableSectionViewModel Construct(IConfigurableSection model, IPrintSettingsRepository repository)
        {
            switch (model)
            {
                case PagesSettings pagesSettings:
                    return new PagesSettingsViewModel(pagesSettings, repository, this);

                case AdvancedSettings advancedSettings:
                    return new AdvancedSettingsViewModel(advancedSettings, repository, this);
            }

            return base.Construct(model, repository);
        }

        /// <summary>
        /// Handles the colour, designator, advanced page option, font replacement and pages tab
        /// blocks. Any other block, including null, falls through to the base Construct.
        /// </summary>
        public override IConfigurableSectionBlockViewModel Construct(IConfigurableSectionBlock model, IPrintSettingsRepository repository)
        {
            var m = model;
            switch (m)
            {
                case ColorSettings colorSettings:
                    return new ColorSettingsViewModel(colorSettings, repository, this);

                case DesignatorPrintSettings designatorPrintSettings:
                    return new DesignatorPrintSettingsViewModel(designatorPrintSettings, repository, this);

                case AdvancedPageOptionsSettings advancedPageOptionsSettings:
                    return new AdvancedPageOptionsSettingsViewModel(advancedPageOptionsSettings, repository, this);

                case ReplaceFontsSettings replaceFontsSettings:
                    return new ReplaceFontSettingsViewModel(replaceFontsSettings, repository, this);

                // The pages tab block gets the view model from the PagesAndLayers namespace.
                case PagesTabContent pagesTabContent:
                    return new PagesAndLayers.PagesViewModel(pagesTabContent, repository, this);
            }

            return base.Construct(model, repository);
        }
    }
}
