// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.PartRequest.IPartRequestCommandsProvider.
using System.Collections.Generic;

namespace Melnotro.Edp.Search.Common.Interfaces.PartRequest
{
    public interface IPartRequestCommandsProvider
    {
        IEnumerable<IDxpCommand> GetCommands();
        void ResetCache();
    }
}
