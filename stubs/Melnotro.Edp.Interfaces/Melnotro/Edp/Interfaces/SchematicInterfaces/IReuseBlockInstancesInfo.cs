// Stand-in for the host's Melnotro.Edp.Interfaces.SchematicInterfaces.IReuseBlockInstancesInfo: the instances of one reuse block in a project and their sheets.
namespace Melnotro.Edp.Interfaces.SchematicInterfaces
{
    public interface IReuseBlockInstancesInfo
    {
        int ReuseBlocksCount();
        ISchematicReuseBlock ReuseBlock(int index);
        int ReuseBlockSheetsCount();
        string ReuseBlockSheet(int index);
        string GetLatestRevisionFileMappings();
        bool CopyMainFileToReuseFolder();
    }
}
