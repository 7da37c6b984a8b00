// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.DataModel.IStackupData.
namespace Melnotro.LayerStackManager.Implementation.DataModel
{
    public interface IStackupData
    {
        IStackDataCollection Stacks { get; }
    }
}
