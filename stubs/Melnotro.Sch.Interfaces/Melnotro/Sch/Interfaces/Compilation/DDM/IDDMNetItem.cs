// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMNetItem.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMNetItem : IDDMObject, RT_Workspace.INetItem
    {
    }
}
