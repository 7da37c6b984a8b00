/*
 * Reports a via-based object's stack size on a given board layer.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public interface IViaBasedDataObject
	{
		int GetStackSizeOnLayer(Basic.TV7_Layer layer);
	}
}
