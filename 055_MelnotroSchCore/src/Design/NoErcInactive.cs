/*
 * An inactive no-ERC object that carries only its id and schematic data and adds nothing but its
 * own visitor dispatch.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public class NoErcInactive : SchematicDataObject
    {
        public NoErcInactive(Layer2Id id)
            : base(id)
        {
        }

        public NoErcInactive(NoErcInactive noErc)
            : base(noErc)
        {
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
