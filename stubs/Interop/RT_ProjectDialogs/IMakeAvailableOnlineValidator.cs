// Stand-in for the host's interop interface RT_ProjectDialogs.IMakeAvailableOnlineValidator.
namespace RT_ProjectDialogs
{
    public interface IMakeAvailableOnlineValidator
    {
        bool CanSwitchProjectToVCS(string projectPath, out string message);
    }
}
