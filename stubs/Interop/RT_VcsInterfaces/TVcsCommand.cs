// Stand-in for the host's interop enum RT_VcsInterfaces.TVcsCommand.
namespace RT_VcsInterfaces
{
    public enum TVcsCommand
    {
        cmdNone,
        cmdOpen,
        cmdHistory,
        cmdCompare,
        cmdAdd
    }
}
