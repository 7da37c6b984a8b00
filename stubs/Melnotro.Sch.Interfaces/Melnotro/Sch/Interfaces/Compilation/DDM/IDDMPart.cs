// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMPart.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMPart : IDDMObject, RT_Workspace.IPart
    {
    }
}
