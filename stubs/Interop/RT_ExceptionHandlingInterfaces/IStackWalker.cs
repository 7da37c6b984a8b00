// Stand-in for the host's interop interface RT_ExceptionHandlingInterfaces.IStackWalker.
namespace RT_ExceptionHandlingInterfaces
{
    public interface IStackWalker
    {
        string GetThreadCallstack(int argThreadID, System.IntPtr argContext);
    }
}
