// Stand-in for the host's interop interface SCHInterfaces.ISchSplice.
namespace SCHInterfaces
{
    public interface ISchSplice : ILabel
    {
        Rt_Schematic.TSpliceObjectStyle GetState_Style();
    }
}
