using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel.Contracts
{
    /// <summary>
    /// The Variant Manager provider's factory of data objects for its entities and processes.
    /// </summary>
    public interface IVmDataObjectFactory : IDataObjectFactory
    {
    }
}
