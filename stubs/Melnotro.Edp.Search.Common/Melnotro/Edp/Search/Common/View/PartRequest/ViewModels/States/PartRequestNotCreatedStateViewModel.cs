// Stand-in for the program's "no part request yet" state: the commands that can create one.
using System.Linq;
using Melnotro.Edp.Search.Common.Interfaces.PartRequest;
using Melnotro.Edp.Search.Common.View.PartRequest.ViewModels.CommonTemplates;

namespace Melnotro.Edp.Search.Common.View.PartRequest.ViewModels.States
{
    public class PartRequestNotCreatedStateViewModel
    {
        private readonly IPartRequestCommandsProvider provider;

        public PartRequestNotCreatedStateViewModel(IPartRequestCommandsProvider provider)
        {
            this.provider = provider;
            UpdateActions();
        }

        public PartRequestCommandsViewModel Commands { get; } = new PartRequestCommandsViewModel();

        public void UpdateActions()
        {
            Commands.Commands.Clear();
            foreach (var command in provider.GetCommands().Select(c => new PartRequestCommandViewModel(c)))
                Commands.Commands.Add(command);
        }
    }
}
