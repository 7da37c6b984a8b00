/*
 * Defines three enums: counterclockwise rotation in 90-degree steps, plus vertical and horizontal
 * alignment choices.
 */
namespace InteractiveProperties.Providers.SD.DataModel.DataObjects
{
    public enum OrthogonalRotation
    {
        Ccw0,
        Ccw90,
        Ccw180,
        Ccw270
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }
}
