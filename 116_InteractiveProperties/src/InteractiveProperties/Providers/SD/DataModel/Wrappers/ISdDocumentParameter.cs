/*
 * Internal contract for a notifying document parameter. Only Name and Value carry labels, in order
 * 0 then 1, and the editable, system and project flags are read-only.
 */
namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Display;


    internal interface ISdDocumentParameter : INotifyObject
    {
        bool IsEditable { get; }

        bool IsSystem { get; }

        bool IsProject { get; }
        
        [Label("Name", Order = 0)]
        string Name { get; set; }

        [Label("Value", Order = 1)]
        string Value { get; set; }
    }
}
