// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Geometry.ArcData: an arc from a start to an end point, straight when no centre is given.
namespace Ansys.Ansoft.Edb.Geometry
{
    public class ArcData
    {
        public ArcData(PointData start, PointData end)
        {
            Start = start;
            End = end;
        }

        public ArcData(PointData start, PointData end, RotationDirection direction, PointData center) : this(start, end)
        {
            Direction = direction;
            Center = center;
        }

        public PointData Start { get; }
        public PointData End { get; }
        public RotationDirection Direction { get; }
        public PointData Center { get; }

        public override string ToString() => Center == null ? $"line {Start} {End}" : $"arc {Start} {End} {Center} {Direction}";
    }
}
