// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMComponent.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMComponent : IDDMObject, RT_Workspace.IComponent
    {
    }
}
