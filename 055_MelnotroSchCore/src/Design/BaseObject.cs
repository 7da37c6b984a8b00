/*
 * Schematic data object keyed by a Layer2Id, with a copy constructor, whose Accept routes visitors
 * to the BaseObject overload of Visit.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public class BaseObject : SchematicDataObject
    {
        public BaseObject(Layer2Id id) : base(id)
        {
        }

        public BaseObject(BaseObject baseObject) : base(baseObject)
        {
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
