using Melnotro.Har.Base.DesignUtils.Interfaces;

namespace Melnotro.Har.LayoutDrawing.DesignUtils.Interfaces
{
    /// <summary>
    /// One Visit per layout-drawing model object type; the layout drawing has none yet.
    /// </summary>
    public interface IHarnessLayoutDrawingObjectsVisitor : IHarnessDocumentObjectsVisitor
    {
    }
}
