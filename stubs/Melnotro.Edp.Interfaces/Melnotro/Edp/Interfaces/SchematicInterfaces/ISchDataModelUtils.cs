// Stand-in for the host's Melnotro.Edp.Interfaces.SchematicInterfaces.ISchDataModelUtils: the schematic server's data-model queries.
using Rt_Schematic;

namespace Melnotro.Edp.Interfaces.SchematicInterfaces
{
    public interface ISchDataModelUtils
    {
        IReuseBlockInstancesInfo GetReuseBlocksInstancesInfo(ISch_SchematicBlock schematicBlock, string revisionGuid);
        IReuseBlockInstancesInfo GetReuseBlocksInstancesInfo(ISch_ReuseSheetSymbol reuseSheetSymbol, string revisionGuid);
        RT_SafeInterfaceList.ISafeInterfaceList ReuseBlocksFindAllInstances(RT_SafeInterfaceList.ISafeInterfaceList reuseBlocks, out string names);
        void ReuseBlocksDissolve(RT_SafeInterfaceList.ISafeInterfaceList reuseBlocks);
        IComponentSubPartsInfo GetComponentSubPartsInfo(ISch_Component component);
        bool ChangeComponentsLibraryToLibrary(RT_SafeInterfaceList.ISafeInterfaceList components, string libraryName, string tableName, bool allowSelectNew);
        bool ChangeComponentsLibraryToVault(RT_SafeInterfaceList.ISafeInterfaceList components, string vaultGuid, bool allowSelectNew);
        void UpdateComponentSubPartsToGivenRevision(IComponentSubPartsInfo componentSubPartsInfo, string vaultGuid, string itemGuid, string revisionGuid, string designItemId, string sourceLibraryName);
    }
}
