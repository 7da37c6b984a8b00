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
    }
}
