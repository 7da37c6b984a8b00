/*
 * Enumerates the kinds of event about accumulated changes: submitted, applied, cancelled or
 * updated.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public enum CumulativeChangesEventType
	{
		Submitted,

		Applied,

		Cancelled,

		Updated
	}
}
