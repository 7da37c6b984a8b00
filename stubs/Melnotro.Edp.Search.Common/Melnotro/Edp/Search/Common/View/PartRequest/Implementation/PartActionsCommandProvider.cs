// Stand-in for the program's part request command provider: the host's part request actions, read once until reset.
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Search.Common.Interfaces;
using Melnotro.Edp.Search.Common.Interfaces.PartRequest;

namespace Melnotro.Edp.Search.Common.View.PartRequest.Implementation
{
    public class PartActionsCommandProvider : IPartRequestCommandsProvider
    {
        private const string PartRequestTreeName = "PartRequest";
        private readonly IDxpHelper dxpHelper;
        private IDxpCommand[] commands;

        public PartActionsCommandProvider(IDxpHelper dxpHelper, PartRequestMode mode)
        {
            this.dxpHelper = dxpHelper;
            Mode = mode;
        }

        public PartRequestMode Mode { get; }

        public IEnumerable<IDxpCommand> GetCommands() => commands ?? (commands = dxpHelper.EnumCommandsByTreeName(PartRequestTreeName).ToArray());

        public void ResetCache() => commands = null;
    }
}
