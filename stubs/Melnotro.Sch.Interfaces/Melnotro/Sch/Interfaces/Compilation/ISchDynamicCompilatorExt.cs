// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.ISchDynamicCompilatorExt.
namespace Melnotro.Sch.Interfaces.Compilation
{
    public interface ISchDynamicCompilatorExt
    {
        string GetOwnerProjectPath(string documentPath);
        Rt_Schematic.ISchCommandManager CreateCommandManager(string projectPath, string documentPath, bool newRouter);
    }
}
