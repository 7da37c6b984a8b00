/*
 * Holds the MEF contract name used to export the data-object factory.
 */
namespace InteractiveProperties.Providers.VM.DataModel
{
    public static class ContractNames
    {    
        public const string DataObjectFactoryName = "VMDataObjectFactory";
    }
}
