// Stand-in for the host's interop interface RT_XLibrariesInterfaces.IXLibLString.
namespace RT_XLibrariesInterfaces
{
    public interface IXLibLString
    {
        string GetValue(string cultureName);
    }
}
