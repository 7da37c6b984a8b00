// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.DataModel.StackupDataModel.
namespace Melnotro.LayerStackManager.Implementation.DataModel
{
    public class StackupDataModel
    {
        public IStackupData Stackup { get; set; }
    }
}
