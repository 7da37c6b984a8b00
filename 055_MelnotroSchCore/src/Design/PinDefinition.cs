/*
 * Library pin object whose constructors only pass an id or a source object on to the base.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    // pin of symbol library component
    public class PinDefinition : CoreObject
    {
        public PinDefinition(Layer2Id id) : base(id)
        {
        }

        public PinDefinition(PinDefinition pinDefinition)
            : base(pinDefinition)
        {
        }
    }
}
