// Stand-in for the host SDK's SCH.GlobalVars: the schematic server, which the stand-in host does not run (null).
namespace SCH
{
    public static class GlobalVars
    {
        public static Rt_Schematic.ISch_ServerInterface SchServer { get; set; }

        public static object GetSchServerModule() => SchServer;
    }
}
