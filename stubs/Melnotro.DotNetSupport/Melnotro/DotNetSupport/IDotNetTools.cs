// Stand-in for the host's Melnotro.DotNetSupport.IDotNetTools.
namespace Melnotro.DotNetSupport
{
    public interface IDotNetTools
    {
        void StartLoadingProgress(string caption, string message);
        void StopLoadingProgress();
    }
}
