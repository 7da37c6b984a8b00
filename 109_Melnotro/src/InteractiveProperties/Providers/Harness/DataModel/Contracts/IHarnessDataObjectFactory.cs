namespace InteractiveProperties.Providers.Harness.DataModel.Contracts
{
    /// <summary>
    /// The harness documents' data object factory, as the harness property provider asks for it.
    /// </summary>
    public interface IHarnessDataObjectFactory
    {
    }
}
