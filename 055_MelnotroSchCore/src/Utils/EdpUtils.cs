/*
 * Returns library engine interfaces and starts their server modules on the main context when
 * needed. The library interface is looked up first, and its server is started only if that lookup
 * returns null. The device sheet manager path checks its server before every lookup.
 */
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.Core.Utils
{
    public static class EdpUtils
    {
        public static RT_LibraryInterface.ILibraryInterface GetLibraryInterface()
        {
            RT_LibraryInterface.ILibraryInterface libraryInterface = EDP.Utils.GetLibraryInterface();
            if (libraryInterface == null)
            {
                // The server check and start run synchronously on the main context, then the
                // interface is fetched a second time.
                ContextSwitcher.MainContextSync(() =>
                    {
                        if (DXP.GlobalVars.Client.GetServerModuleByName("LibraryInterface") == null)
                            DXP.GlobalVars.Client.StartServer("LibraryInterface");
                    }
                );
                libraryInterface = EDP.Utils.GetLibraryInterface();
            }
            return libraryInterface;
        }

        public static RT_IntegratedLibrary.IDeviceSheetManager GetDeviceSheetManager()
        {
            // Unlike GetLibraryInterface, this check runs on every call, even when the manager is
            // already available.
            ContextSwitcher.MainContextSync(() =>
                {
                    if (DXP.GlobalVars.Client.GetServerModuleByName("IntegratedLibrary") == null)
                        DXP.GlobalVars.Client.StartServer("IntegratedLibrary");
                }
            );
            return EDP.Utils.GetDeviceSheetManager();
        }

    }
}
