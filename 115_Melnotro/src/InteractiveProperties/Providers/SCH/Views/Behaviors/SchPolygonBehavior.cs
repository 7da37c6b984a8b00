using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.SCH.Views.Behaviors
{
    /// <summary>
    /// The behaviour of objects drawn as a run of vertices (wires, buses): the schematic rules of
    /// <see cref="SchBaseBehavior"/>, so a wire inside a schematic block stays read only.
    /// </summary>
    public class SchPolygonBehavior : SchBaseBehavior
    {
        public SchPolygonBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
