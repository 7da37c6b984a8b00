// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMDocument.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMDocument : IDDMObject, RT_Workspace.IDocument
    {
    }
}
