/*
 * Holds the constant name used as the contract identifier for the PCB data object factory.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB
{
    public static class ContractNames
    {
        public const string DataObjectFactoryName = "PcbDataObjectFactory";
    }
}
