/*
 * Schematic data object that carries a fixed Box2 bounding box given at construction; the copy
 * constructor carries the box over, and Accept routes visitors to the CompileMaskCollapsed Visit
 * overload.
 */
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    public class CompileMaskCollapsed : SchematicDataObject
    {
        private readonly Box2 boundingBox;

        public CompileMaskCollapsed(Layer2Id id, Box2 boundingBox) : base(id)
        {
            this.boundingBox = boundingBox;
        }

        public CompileMaskCollapsed(CompileMaskCollapsed compileMaskCollapsed) : base(compileMaskCollapsed)
        {
            boundingBox = compileMaskCollapsed.boundingBox;
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Returns the box stored by a constructor; no member of this class assigns it afterwards.
        /// </summary>
        public Box2 BoundingBox()
        {
            return boundingBox;
        }
    }
}
