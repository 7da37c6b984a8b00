// Stand-in for the host's interop interface RT_VcsInterfaces.IDXPLocalComparisonCallback.
namespace RT_VcsInterfaces
{
    public interface IDXPLocalComparisonCallback
    {
        void Handle(IDXPLocalComparisonResult argResult);
    }
}
