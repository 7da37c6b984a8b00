using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.CM.DataModel.Contracts
{
    /// <summary>
    /// The Constraints Manager provider's factory of data objects for a document's selected entities.
    /// </summary>
    public interface ICmDataObjectFactory : IDataObjectFactory
    {
    }
}
