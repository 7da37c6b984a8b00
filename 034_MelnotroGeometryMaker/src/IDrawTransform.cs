using System.Windows;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Maps drawing coordinates, sizes and angles from an object's space to the space above it.
    /// </summary>
    public interface IDrawTransform
    {
        double ReverseZoom(double value);
        double ApplyZoom(double value);
        Point ApplyCoord(double x, double y);
        void ApplyCoordXY(ref double x, ref double y);
        Point ApplyCoord(Point point);
        void ApplyRotation(ref double angle);
        void ApplyArcRotation(ref double startAngle, ref double endAngle);
    }
}
