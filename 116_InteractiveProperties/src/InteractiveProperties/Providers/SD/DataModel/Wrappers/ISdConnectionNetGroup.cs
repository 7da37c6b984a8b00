/*
 * Contract for a notifying group of connection nets. It has a read-only id, designator and group
 * name, optional from and to entries with their candidate arrays, the member nets as an array, and
 * a settable detail toggle.
 */
namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
    using Rt_SystemDesign;

    public interface ISdConnectionNetGroup : INotifyObject
    {
        int Id { get; }

        bool ShowDetail { get; set; }  

        string Designator { get; }

        string NetGroupName { get; }

        KeyValuePair? EntryFrom { get; }

        KeyValuePair? EntryTo { get; }

        KeyValuePair[] EntriesFrom { get; }

        KeyValuePair[] EntriesTo { get; }

        ISdConnectionNet[] GroupNets { get; }
    }
}
