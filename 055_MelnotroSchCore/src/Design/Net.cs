/*
 * A connection of net type. It reports ConnectionType.eNet and dispatches visitors to its own
 * Visit overload, and the rest of its behavior comes from Connection.
 */
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public class Net : Connection
    {
        public Net(Layer2Id id)
            : base(id)
        {
        }

        public Net(Net net)
            : base(net)
        {
        }

        public override ConnectionType GetConnectionType()
        {
            return ConnectionType.eNet;
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
