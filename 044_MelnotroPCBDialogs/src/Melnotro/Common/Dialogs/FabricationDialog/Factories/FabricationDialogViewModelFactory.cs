/*
 * Builds the view models for the fabrication dialog's Gerber settings blocks by checking the
 * model's concrete type. The X1 and X2 settings each get a matching view model that shares the
 * repository and this factory. Entry passes this factory to the Gerber dialog view model, so the
 * blocks are built through it.
 */
using Melnotro.Common.Dialogs.FabricationDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;
using Melnotro.PCB.Dialogs.FabricationDialog.ViewModels;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Infrastructure.Messaging.Interfaces;
using System;

namespace Melnotro.Common.Dialogs.FabricationDialog.Factories
{
    public class FabricationDialogViewModelFactory : IGerberSettingsViewModelFactory
    {
        public IMessenger Messenger => throw new NotImplementedException();

        public IConfigurableSectionViewModel Construct(IConfigurableSection model,
            IGerberSettingsRepositoryBase repository)
        {
            throw new NotImplementedException();
        }

        public IConfigurableSectionBlockViewModel Construct(IConfigurableSectionBlock model,
            IGerberSettingsRepositoryBase repository)
        {
            // The repository is narrowed to the PCB interface with "as", so a repository of
            // another type reaches the view model as null.
            var pcbRepository = repository as IGerberSettingsRepository;
            if (model is GerberX1Settings gerberX1Model)
            {
                // The factory passes itself along, so the new view model can request further view
                // models from the same factory.
                return new GerberX1SettingsViewModel(gerberX1Model, pcbRepository, this);
            }

            if (model is GerberX2Settings gerberX2Model)
            {
                return new GerberX2SettingsViewModel(gerberX2Model, pcbRepository, this);
            }

            throw new System.NotImplementedException();
        }
    }
}
