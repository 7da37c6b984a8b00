// Stand-in for the system-design editor's Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items.Board.OrthogonalRotation.
namespace Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items.Board
{
    public enum OrthogonalRotation
    {
        Ccw0,
        Ccw90,
        Ccw180,
        Ccw270
    }
}
