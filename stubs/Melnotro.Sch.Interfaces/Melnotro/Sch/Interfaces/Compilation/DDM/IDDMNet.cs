// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMNet.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMNet : IDDMObject, RT_Workspace.INet
    {
    }
}
