// Stand-in for the part search engine contract: the element a drag starts from.
namespace Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction.ComponentPlacement
{
    public class DragSource
    {
        public object UiElement { get; set; }
    }
}
