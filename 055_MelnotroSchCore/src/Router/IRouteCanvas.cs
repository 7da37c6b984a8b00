using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Router
{
    /// <summary>
    /// Bounds of the area used for routing.
    /// </summary>
    public interface IRouteCanvas
    {
        int Grid { get; }

        int MinX { get; } // in canvas grid units
        int MaxX { get; } // in canvas grid units

        /// <summary>
        /// Unlike the X bounds, these carry no unit note of their own.
        /// </summary>
        int MinY { get; }
        int MaxY { get; }

        bool IsInRange(int x, int y); // in canvas grid units
    }
}
