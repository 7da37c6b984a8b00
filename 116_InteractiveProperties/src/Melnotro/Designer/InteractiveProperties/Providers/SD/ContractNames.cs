/*
 * Exposes one shared string constant; as a const, its value is copied into any assembly that uses
 * it, so changes need those callers recompiled.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SD
{
	public static class ContractNames
	{
		public const string DataObjectFactoryName = "SdDataObjectFactory";
	}
}
