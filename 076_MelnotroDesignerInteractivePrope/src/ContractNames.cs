/*
 * Declares one public constant string giving a data object factory name.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public static class ContractNames
    {
        public const string DataObjectFactoryName = "LsmDataObjectFactory";
    }
}
