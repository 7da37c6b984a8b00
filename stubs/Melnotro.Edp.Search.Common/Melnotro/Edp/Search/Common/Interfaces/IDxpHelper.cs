// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.IDxpHelper: the host's actions listed by menu tree.
using System.Collections.Generic;

namespace Melnotro.Edp.Search.Common.Interfaces
{
    public interface IDxpHelper
    {
        IEnumerable<IDxpCommand> EnumCommandsByTreeName(string treeName);
        void ResetCache();
    }
}
