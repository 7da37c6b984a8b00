/*
 * Contract for a notifying connection net. It has a fixed connection id, a designator, and names
 * for the net and both ends. It also has nullable from and to pin pairs that can be set, and
 * arrays listing the pins available for each side.
 */
namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD
{
    using System.Collections.Generic;
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Rt_SystemDesign;

    public interface ISdConnectionNet : INotifyObject
    {
        int PhysicalConnectionId { get; }

        string Designator { get; }

        string NetName { get; }

        string PinFromName { get; }

        string NetFromName { get; }

        string PinToName { get; }
        string NetToName { get; }

        KeyValuePair? PinFrom { get; set; }

        KeyValuePair? PinTo { get; set; }

        KeyValuePair[] PinsFrom { get; }

        KeyValuePair[] PinsTo { get; }
    }

}
