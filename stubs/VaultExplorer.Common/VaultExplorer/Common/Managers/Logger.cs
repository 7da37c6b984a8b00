// Stand-in for VaultExplorer.Common.Managers.Logger: warnings go to the host's log through the plug-in logger.
using System;

namespace VaultExplorer.Common.Managers
{
    public static class Logger
    {
        public static void Warn(Exception exception, string message) => Melnotro.Dxp.Classes.Logger.Warn(message + Environment.NewLine + exception);
    }
}
