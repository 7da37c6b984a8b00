/*
 * Routes schematic-specific print settings models to matching view models, and hands every other
 * model to the shared base factory. Each Construct overload checks the model's runtime type and
 * passes the model, the repository and this factory instance to the view model it creates.
 */
using Melnotro.Common.Dialogs.PrintPreviewDialog.Factories;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.Models;
using Melnotro.SCH.Dialogs.PrintPreviewDialog.ViewModels;

namespace Melnotro.SCH.Dialogs.PrintPreviewDialog.Factories
{
    /// <summary>
    /// Constructs <see cref="IConfigurableSectionViewModel"/> instances
    /// for SCH PrintPreview based on the supplied <see cref="IConfigurableSection"/> instances.
    /// </summary>
    public class SHCPrintPreviewViewModelFactory : PrintPreviewViewModelFactory
    {
        public override IConfigurableSectionViewModel Construct(IConfigurableSection model, IPrintSettingsRepository repository)
        {
            // A null model matches no pattern, so it falls through to the base factory.
            if (model is DrawingsSettings drawingsSettings)
            {
                return new DrawingsSettingsViewModel(drawingsSettings, repository, this);
            }

            return base.Construct(model, repository);
        }
        public override IConfigurableSectionBlockViewModel Construct(IConfigurableSectionBlock model, IPrintSettingsRepository repository)
        {
            if (model is DrawingsBlockSettings drawingsBlockSettings)
                return new DrawingsBlockViewModel(drawingsBlockSettings, repository, this);

            // The two block model classes are unrelated, so these checks can run in either order.
            if (model is ExpansionBlockSettings expansionsBlockSettings)
                return new ExpansionBlockViewModel(expansionsBlockSettings, repository, this);

            return base.Construct(model, repository);
        }
    }
}
