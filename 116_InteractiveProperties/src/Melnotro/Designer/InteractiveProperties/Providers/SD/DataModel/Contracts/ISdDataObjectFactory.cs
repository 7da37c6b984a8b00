using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel.Contracts
{
    /// <summary>
    /// Creates the system-design panel data objects from drawing primitives.
    /// </summary>
    public interface ISdDataObjectFactory : IDataObjectFactory
    {
    }
}
