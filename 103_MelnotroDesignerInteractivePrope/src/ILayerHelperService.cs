/*
 * Classifies a wrapped layer as a top, bottom or multi-layer.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public interface ILayerHelperService
	{
		bool IsTopLayer(IBaseWrapper layerWrapper);

		bool IsBottomLayer(IBaseWrapper layerWrapper);

		bool IsMultiLayer(IBaseWrapper layerWrapper);
	}
}
