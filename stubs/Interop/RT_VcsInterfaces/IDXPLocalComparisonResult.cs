// Stand-in for the host's interop interface RT_VcsInterfaces.IDXPLocalComparisonResult.
namespace RT_VcsInterfaces
{
    public interface IDXPLocalComparisonResult
    {
        bool GetIsDone();
        bool GetIsSuccess();
        string GetErrorMessage();
        void Terminate();
    }
}
