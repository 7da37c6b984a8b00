// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessLayoutConnectionPoint.
namespace SCHInterfaces
{
    public interface ISchHarnessLayoutConnectionPoint : ILabel
    {
        Rt_Schematic.THarnessLayoutConnectionPointStyle GetState_Style();
    }
}
