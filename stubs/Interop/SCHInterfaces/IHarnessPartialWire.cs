// Stand-in for the host's interop interface SCHInterfaces.IHarnessPartialWire: one partial wire of a compound harness wire.
namespace SCHInterfaces
{
    public interface IHarnessPartialWire
    {
        int GetParameterCount();
        string GetParameterName(int index);
        string GetParameterValue(int index);
        /// <summary>Whether this partial wire differs from the other one.</summary>
        bool ComparePart(IHarnessPartialWire other);
        string GetComment();
        string GetPartId();
        bool HasPartId();
        uint GetPrimaryColor();
        uint GetSecondryColor();
        uint GetTertiaryColor();
        uint GetBorderColor();
    }
}
