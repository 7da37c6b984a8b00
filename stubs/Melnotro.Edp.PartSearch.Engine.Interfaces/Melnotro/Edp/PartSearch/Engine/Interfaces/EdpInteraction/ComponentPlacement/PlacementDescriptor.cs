// Stand-in for the part search engine contract PlacementDescriptor: a component to place and how.
using System;

namespace Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction.ComponentPlacement
{
    public class PlacementDescriptor : ComponentDescriptor
    {
        public string SelectedFootprintGuid { get; set; }
        public DateTime PlaceStartTime { get; set; }
    }
}
