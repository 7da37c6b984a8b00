/*
 * Describes a section by its two endpoints and a point-on-section test that can take a proximity
 * tolerance.
 */
namespace Melnotro.Sch.Layer2Base.Design.Geometry
{
    public interface ISection
    {
        Point GetPoint1();

        Point GetPoint2();

        bool Contains(Point pointToCheck, int proximityDelta = 0);
    }
}
