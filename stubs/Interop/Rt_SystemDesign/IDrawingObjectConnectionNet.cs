// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectConnectionNet.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectConnectionNet
    {
        string GetDesignator();
        void SetDesignator(string value);
        string GetNetName();
        void SetNetName(string value);
        int GetPhysicalConnectionId();
        string GetPinFromName();
        string GetNetFromName();
        string GetPinToName();
        string GetNetToName();
        object GetPinFrom();
        void SetPinFrom(object value);
        object GetPinTo();
        void SetPinTo(object value);
        KeyValuePair[] GetFromPins();
        KeyValuePair[] GetToPins();
    }
}
