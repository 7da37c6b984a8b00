// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectMatedPartMap.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectMatedPartMap
    {
        string GetPart();
        KeyValuePair? GetMatedPart();
        void SetMatedPart(KeyValuePair? value);
        KeyValuePair[] GetAvailableParts();
        IDrawingObjectMatedPinMap[] GetMatedPins();
        bool GetIsDetailView();
        void SetIsDetailView(bool value);
        bool CanEditMatedPart();
        string GetOrder();
    }
}
