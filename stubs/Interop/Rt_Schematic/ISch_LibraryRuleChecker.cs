// Stand-in for the host's interop interface Rt_Schematic.ISch_LibraryRuleChecker.
namespace Rt_Schematic
{
    public interface ISch_LibraryRuleChecker
    {
    }
}
