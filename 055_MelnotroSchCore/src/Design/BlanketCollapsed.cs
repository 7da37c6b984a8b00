/*
 * Adds no state to its SchematicDataObject base: both constructors defer wholly to the base, and
 * Accept routes visitors to the BlanketCollapsed overload of Visit.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public class BlanketCollapsed : SchematicDataObject
    {
        public BlanketCollapsed(Layer2Id id) : base(id)
        {
        }

        public BlanketCollapsed(BlanketCollapsed blanketCollapsed) : base(blanketCollapsed)
        {
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
