// Stand-in for the host SDK's IntegratedLibrary.GlobalVars: the integrated library server, a host stand-in object.
namespace IntegratedLibrary
{
    public static class GlobalVars
    {
        public static RT_IntegratedLibrary.IIntegratedLibraryManager IntegratedLibraryServer { get; set; } =
            Interop.HostObject.Create<RT_IntegratedLibrary.IIntegratedLibraryManager>();
    }
}
