namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// A harness connector as the properties panel lists it: the entries placed on it.
    /// </summary>
    public interface ISchHarnessConnector
    {
        SchHarnessEntryWrapperCollection Entries { get; }
    }
}
