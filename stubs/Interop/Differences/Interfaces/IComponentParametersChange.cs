// Stand-in for the host's interop interface Differences.Interfaces.IComponentParametersChange.
namespace Differences.Interfaces
{
    public interface IComponentParametersChange
    {
        RT_Workspace.IParameter GetReferenceParameter();
        RT_Workspace.IParameter GetTargetParameter();
        TModificationKind GetModificationKind();
    }
}
