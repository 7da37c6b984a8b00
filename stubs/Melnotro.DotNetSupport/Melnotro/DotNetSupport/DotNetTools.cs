// Stand-in for the host's Melnotro.DotNetSupport.DotNetTools: keeps the loading progress state instead of showing the host's progress window.
namespace Melnotro.DotNetSupport
{
    public class DotNetTools : IDotNetTools
    {
        public bool IsLoading { get; private set; }
        public string Caption { get; private set; }
        public string Message { get; private set; }

        public void StartLoadingProgress(string caption, string message)
        {
            Caption = caption;
            Message = message;
            IsLoading = true;
        }

        public void StopLoadingProgress()
        {
            IsLoading = false;
        }
    }
}
