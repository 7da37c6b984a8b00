// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessWireData.
namespace SCHInterfaces
{
    public interface ISchHarnessWireData
    {
        void SetLengthType(Rt_Schematic.THarnessWireLengthType lengthType);
        void SetUserLength(long length);
        void SetLengthOffset(long lengthOffset);
    }
}
