/*
 * Declares what a canvas object supports: a settable location, moving by offsets, rotation about a
 * point, mirroring, grid alignment and visitor dispatch.
 */
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    public interface ICanvasObject
    {
        Point Location { get; set; }

        void MoveBy(int dx, int dy);
        void Rotate(Point centerPoint, TRotationBy90 rotation);
        void Mirror(Point axis);
        void AlignToGrid(int gridSize);

        void Accept(ISchObjectVisitor visitor);
    }
}
