// Stand-in for the host SDK's EDP.Utils: the host's program folder is the folder the stand-in host runs from;
// coordinates are in the host's units, 10000 to the mil.
using System;
using System.Globalization;
using System.IO;

namespace EDP
{
    public static class Utils
    {
        /// <summary>A length in millimetres rounded to the host's coordinate accuracy (10000 units to the mil, 0.0254 mm a mil).</summary>
        public static double MMAccuracy(double millimetres) => Math.Round(millimetres / 0.0254 * 10000) * 0.0254 / 10000;

        /// <summary>The comments plug-in's server module, as the host has it loaded.</summary>
        public static object GetCommentServerModule() => DXP.GlobalVars.Client?.GetServerModuleByName("Comments");

        /// <summary>The component search plug-in's server module, as the host has it loaded.</summary>
        public static object GetComponentSearchCache() => DXP.GlobalVars.Client?.GetServerModuleByName("ComponentSearch");

        /// <summary>The integrated library server, as the host has it loaded.</summary>
        public static RT_IntegratedLibrary.IIntegratedLibraryManager LoadIntegratedLibraryManager() => IntegratedLibrary.GlobalVars.IntegratedLibraryServer;

        /// <summary>The host's model type manager.</summary>
        public static RT_IntegratedLibrary.IModelTypeManager LoadModelTypeManager() => Interop.HostObject.Create<RT_IntegratedLibrary.IModelTypeManager>();

        public static Rt_EDMS.IEDMS_DXPServerManager GetDXPServerManager() => DXP.GlobalVars.Client?.GetDXPServerManager();

        public static bool IsConnectedToWorkspace() => GetDXPServerManager()?.IsConnectedToWorkspace() ?? false;

        /// <summary>True when the host has the part search server ("PartSearch") loaded.</summary>
        public static bool InitializePartSearchServer() => DXP.GlobalVars.Client?.GetServerModuleByName("PartSearch") != null;

        /// <summary>True when the workspace server can be reached.</summary>
        public static bool CheckServerConnection() => IsConnectedToWorkspace();

        /// <summary>A new parameter value convertor factory of the host.</summary>
        public static Rt_EDMS.IParameterValueConvertorFactory CreateEDMS_ParameterValueConvertorFactory() =>
            Interop.HostObject.Create<Rt_EDMS.IParameterValueConvertorFactory>();

        public static Rt_EDMS.IEDMS_AFSManager GetAFSManager() => DXP.GlobalVars.Client?.GetAFSManager();

        public static Rt_EDMS.IEDMS_VaultManager GetVaultManager() => DXP.GlobalVars.Client?.GetVaultManager();

        public static Rt_EDMS.IEDMS_VaultFileCache GetEDMS_VaultFileCache() => DXP.GlobalVars.Client?.GetVaultFileCache();

        public static RT_ComponentSearch.IComponentSearch ComponentSearch { get; set; } = Interop.HostObject.Create<RT_ComponentSearch.IComponentSearch>();

        public static RT_LibraryInterface.ILibraryInterface LibraryInterface { get; set; } = Interop.HostObject.Create<RT_LibraryInterface.ILibraryInterface>();

        public static RT_ComponentSearch.IComponentSearch GetComponentSearch() => ComponentSearch;

        public static RT_SupplierManager.ISupplierManager SupplierManager { get; set; } = Interop.HostObject.Create<RT_SupplierManager.ISupplierManager>();

        public static object GetSupplierManager() => SupplierManager;

        public static RT_LibraryInterface.ILibraryInterface GetLibraryInterface() => LibraryInterface;

        public static RT_IntegratedLibrary.IDeviceSheetManager DeviceSheetManager { get; set; } = Interop.HostObject.Create<RT_IntegratedLibrary.IDeviceSheetManager>();

        public static RT_IntegratedLibrary.IDeviceSheetManager GetDeviceSheetManager() => DeviceSheetManager;

        private const double CoordsPerMil = 10000;

        public static string CoordToMilStr(int coord) => (coord / CoordsPerMil).ToString("0.###", CultureInfo.InvariantCulture) + "mil";

        public static string CoordToMMStr(int coord) => CoordToMMStrNoUnit(coord, 0) + "mm";

        /// <summary>Millimetres without the unit, rounded to the given decimals (0 keeps four).</summary>
        public static string CoordToMMStrNoUnit(int coord, int decimals) =>
            Math.Round(coord / CoordsPerMil * 0.0254, decimals > 0 ? decimals : 4).ToString(CultureInfo.InvariantCulture);

        public static double CoordToMils(int coord) => coord / CoordsPerMil;

        public static double CoordToMMs(int coord) => coord / CoordsPerMil * 0.0254;

        public static int MilsToCoord(double mils) => (int)Math.Round(mils * CoordsPerMil);

        public static double MilsToRealCoord(double mils) => mils * CoordsPerMil;

        public static int MMsToCoord(double mms) => (int)Math.Round(mms / 0.0254 * CoordsPerMil);

        /// <summary>A coordinate in the board's display units: millimetres for the metric units, else mils.</summary>
        public static string CoordUnitToString(int coord, RT_PCB.TUnit unit)
        {
            switch (unit)
            {
                case RT_PCB.TUnit.eUnitMM:
                case RT_PCB.TUnit.eMetric:
                case RT_PCB.TUnit.Metric:
                case RT_PCB.TUnit.eUnit_Metric:
                    return CoordToMMStrNoUnit(coord, 0) + "mm";
                default:
                    return CoordToMilStr(coord);
            }
        }

        public static string MelnotroSystemPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
    }
}
