// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectMatedPinMap.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectMatedPinMap
    {
        string GetPin();
        bool ComparePin(IDrawingObjectMatedPinMap other);
        KeyValuePair? GetMatedPin();
        void SetMatedPin(KeyValuePair? value);
        KeyValuePair[] GetAvailablePins();
    }
}
