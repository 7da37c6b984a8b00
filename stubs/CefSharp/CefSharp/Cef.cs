// Stand-in for CefSharp.Cef: starts the browser engine once per process.
namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized)
                return false;
            IsInitialized = true;
            return true;
        }
    }
}
