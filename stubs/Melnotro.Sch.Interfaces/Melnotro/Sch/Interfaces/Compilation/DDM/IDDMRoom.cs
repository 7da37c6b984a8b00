// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMRoom.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMRoom : IDDMObject, RT_Workspace.IRoom
    {
    }
}
