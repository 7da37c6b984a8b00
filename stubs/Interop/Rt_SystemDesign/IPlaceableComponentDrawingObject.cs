// Stand-in for the host's interop interface Rt_SystemDesign.IPlaceableComponentDrawingObject.
namespace Rt_SystemDesign
{
    public interface IPlaceableComponentDrawingObject : IParametrizedDrawingPrimitive
    {
        ILinkedPropertySource GetComment();
        IDrawingObjectEntry[] GetEntries();
        ILinkedSchComponent GetSchComponent();
        void UpdateEntries();
    }
}
