// Stand-in for the host's interop interface Rt_SystemDesign.IVirtualModuleDrawingObject.
namespace Rt_SystemDesign
{
    public interface IVirtualModuleDrawingObject : IParametrizedDrawingPrimitive, ILineStyleHolder
    {
        ILinkedPropertySource GetTitle();
        ILinkedComponentDrawingObject[] GetLinkedComponents();
        IDrawingObjectEntry[] GetEntries();
        void AddLinkedComponent();
        void RemoveLinkedComponent(ILinkedComponentDrawingObject component);
        void UpdateLinkedComponents(System.Collections.Generic.IEnumerable<ILinkedComponentDrawingObject> components);
        double GetWidth();
        void SetWidth(double value);
        double GetHeight();
        void SetHeight(double value);
        FillStyle GetFillStyle();
        void SetFillStyle(FillStyle value);
    }
}
