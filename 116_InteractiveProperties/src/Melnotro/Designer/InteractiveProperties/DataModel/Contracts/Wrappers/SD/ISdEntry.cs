/*
 * Contract for a notifying entry with an editable designator, type flag, visibility and mated
 * pair. It also has a read-only part, an array of available mated entries, an IsComplex flag and
 * an array of mated parts.
 */
namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using global::InteractiveProperties.Providers.SD.DataModel.Wrappers;
    using Rt_SystemDesign;
    using System.Collections.Generic;

    public interface ISdEntry : INotifyObject
    {
        string Designator { get; set; }

        bool IsMailEntryType { get; set; }

        bool IsVisible { get; set; }

        string Part { get; }

        KeyValuePair? Mated { get; set; }

        KeyValuePair[] AvailableMatedEntries { get; }

        bool IsComplex { get; }

        ISdMatedParts[] PartsCollection { get; }
    }
}
