// Stand-in for the host SDK's DXP.IOptionsManagerHelper: the readers and writers of a server's options.
using RT_ClientServerInterface;

namespace DXP
{
    public static class IOptionsManagerHelper
    {
        public static IOptionsReader GetOptionsReader(IOptionsManager manager, string serverName, string fileName) => manager?.GetOptionsReader(serverName, fileName);

        public static IOptionsWriter GetOptionsWriter(IOptionsManager manager, string serverName) => manager?.GetOptionsWriter(serverName);
    }
}
