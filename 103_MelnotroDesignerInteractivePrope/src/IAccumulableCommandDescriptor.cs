/*
 * Identifies a command by name and key so it can be submitted to the change accumulation service.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public interface IAccumulableCommandDescriptor
	{
		string CommandName { get; }

		string Key { get; }
	}
}
