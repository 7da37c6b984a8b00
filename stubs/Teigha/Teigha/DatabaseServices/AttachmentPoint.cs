// Stand-in for the Teigha library's Teigha.DatabaseServices.AttachmentPoint: the nine anchors of a text.
namespace Teigha.DatabaseServices
{
    public enum AttachmentPoint
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
