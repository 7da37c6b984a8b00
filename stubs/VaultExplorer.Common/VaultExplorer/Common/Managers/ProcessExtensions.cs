// Stand-in for VaultExplorer.Common.Managers.ProcessExtensions: opens an address or file as the shell does.
using Melnotro.Dxp.Classes.Utils;

namespace VaultExplorer.Common.Managers
{
    public static class ProcessExtensions
    {
        public static void SafeStartProcess(this string fileName) => ProcessHelper.SafeStartProcess(fileName);
    }
}
