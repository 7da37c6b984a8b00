// Stand-in for the part search engine contract ComponentDragDropRequest: a component dragged from a panel element.
namespace Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction.ComponentPlacement
{
    public class ComponentDragDropRequest
    {
        public PlacementDescriptor Component { get; set; }
        public DragSource Source { get; set; }
    }
}
