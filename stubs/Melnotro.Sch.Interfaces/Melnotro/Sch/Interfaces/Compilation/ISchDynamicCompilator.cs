// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.ISchDynamicCompilator.
namespace Melnotro.Sch.Interfaces.Compilation
{
    public interface ISchDynamicCompilator
    {
        RT_Workspace.IDDMProject GetDDMProject(string projectFullPath);
        void SetOriginalProject(string projectFullPath, RT_Workspace.IProject originalProject);
        object GetIDMObjectHelper();
    }
}
