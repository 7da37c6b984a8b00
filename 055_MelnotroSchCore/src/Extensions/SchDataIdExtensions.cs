using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Extensions
{
    /// <summary>
    /// The core objects that data objects stand for: a component's Part and a pin's Pin are keyed
    /// by the data's unique id.
    /// </summary>
    public static class SchDataIdExtensions
    {
        extension(ISchDataComponent component)
        {
            public Layer2Id OwnerPartId => new Layer2Id(component.GetUniqueId());
        }

        extension(CoreObject coreObject)
        {
            public ISchDataGraphicalObject SchData => (coreObject as IHasSchData)?.GetSchData();
        }

        public static Layer2Id GetObjectGuId(this ISchDataPin pin) => new Layer2Id(pin.GetUniqueId());
    }
}
