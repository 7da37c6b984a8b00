// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessLayoutConnectionPointConnector.
namespace Rt_Schematic
{
    public interface ISch_HarnessLayoutConnectionPointConnector
    {
        string GetState_UniqueId();
        int GetState_PinsCount();
        string GetState_PinId(int index);
        void AddPin(string pinId);
        void RemovePin(string pinId);
    }
}
