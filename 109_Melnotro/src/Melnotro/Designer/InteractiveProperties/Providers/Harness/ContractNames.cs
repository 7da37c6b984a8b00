/*
 * Holds a shared name for the harness data-object factory contract.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.Harness
{
    public static class ContractNames
    {
        public const string DataObjectFactoryName = "HarnessDataObjectFactory";
    }
}
