// Stand-in for the host SDK's IntegratedLibrary.GlobalVars: the integrated library server, a host stand-in object.
using System.Linq;

namespace IntegratedLibrary
{
    public static class GlobalVars
    {
        public static RT_IntegratedLibrary.IIntegratedLibraryManager IntegratedLibraryServer { get; set; } =
            Interop.HostObject.Create<RT_IntegratedLibrary.IIntegratedLibraryManager>();

        // An integrated library is known by its file's extension.
        public static bool IsIntLibrary(string libraryName) =>
            string.Equals(System.IO.Path.GetExtension(libraryName ?? string.Empty), ".IntLib", System.StringComparison.OrdinalIgnoreCase);

        // A database library is a .DbLib or .SVNDbLib file.
        public static bool IsDbLibrary(string libraryName) =>
            new[] { ".DbLib", ".SVNDbLib" }.Contains(System.IO.Path.GetExtension(libraryName ?? string.Empty), System.StringComparer.OrdinalIgnoreCase);
    }
}
