using Melnotro.Har.Base.DesignUtils.Interfaces;

namespace Melnotro.Har.LayoutDrawing.DesignUtils.Interfaces
{
    /// <summary>
    /// The layout drawing's connections manager; it adds nothing to the shared contract.
    /// </summary>
    public interface IHarnessLayoutDrawingConnectionsArrayManager : IHarnessDocumentConnectionsArrayManager
    {
    }
}
