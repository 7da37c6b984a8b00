// Stand-in for the host's interop interface Rt_Schematic.ISch_Hyperlink.
namespace Rt_Schematic
{
    public interface ISch_Hyperlink : ISch_Label
    {
        string GetState_Url();
    }
}
