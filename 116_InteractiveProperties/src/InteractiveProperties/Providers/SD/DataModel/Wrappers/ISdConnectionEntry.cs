/*
 * Contract for a notifying connection entry. It has a fixed id, designator and part, editable type
 * and visibility flags, and a nullable mated pair with an array of available module entries.
 */
namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Rt_SystemDesign;

    public interface ISdConnectionEntry : INotifyObject
    {
        int Id { get; }

        bool IsMaleEntryType { get; set; }

        bool IsVisible { get; set; }

        string Designator { get; }

        string Part { get; }

        KeyValuePair? Mated { get; set; }

        KeyValuePair[] AvailableModuleEntries { get; }
    }
}
