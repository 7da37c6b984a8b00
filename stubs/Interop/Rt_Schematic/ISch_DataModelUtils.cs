// Stand-in for the host's interop interface Rt_Schematic.ISch_DataModelUtils, which the schematic core's data model utilities implement for the host.
namespace Rt_Schematic
{
    public interface ISch_DataModelUtils
    {
    }
}
