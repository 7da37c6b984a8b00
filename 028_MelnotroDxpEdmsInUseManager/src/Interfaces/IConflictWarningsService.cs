/*
 * Declares a disposable service that says, per project GUID, whether conflict prevention warnings
 * are on, and can drop or refresh that cached setting.
 */
namespace Melnotro.Dxp.Edms.InUseManager.Interfaces
{
    public interface IConflictWarningsService : System.IDisposable
    {
        bool IsProjectConflictPreventionWarningsEnabledCache(string projectGuid);
        void RemoveProjectConflictPreventionWarningsOptionCache(string projectGuid);
        void RefreshProjectConflictPreventionWarningsOption(string projectGuid);
    }
}
