// Stand-in for the host's interop interface RT_XLibrariesInterfaces.IXLibValue.
namespace RT_XLibrariesInterfaces
{
    public interface IXLibValue
    {
        string GetState_StrVal();
    }
}
