using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Contracts
{
    /// <summary>
    /// Builds the layer stack manager's data objects for the LSM property provider.
    /// </summary>
    public interface ILsmDataObjectFactory : IDataObjectFactory
    {
    }
}
