// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMPin.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMPin : IDDMNetItem, RT_Workspace.IPin
    {
    }
}
