// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMComponentClass.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMComponentClass : IDDMObject, RT_Workspace.IComponentClass
    {
    }
}
