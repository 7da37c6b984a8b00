// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.DataModel.IStackData.
namespace Melnotro.LayerStackManager.Implementation.DataModel
{
    public interface IStackData
    {
        ILayerDataCollection Layers { get; }
        ILayerStackInfo LayerStackInfo { get; }
    }
}
