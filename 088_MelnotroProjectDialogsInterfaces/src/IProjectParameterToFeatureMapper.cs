using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Tells which project features a project's parameters switch on.
    /// </summary>
    public interface IProjectParameterToFeatureMapper
    {
        bool HasSimpleSyncParameter(ManagedProjectParameter[] parameters);
    }
}
