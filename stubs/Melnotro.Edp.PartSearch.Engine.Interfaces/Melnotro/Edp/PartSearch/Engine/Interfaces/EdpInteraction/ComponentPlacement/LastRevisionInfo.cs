// Stand-in for the part search engine contract LastRevisionInfo: a revision already read, with its details.
using Melnotro.Edp.Interfaces.ComponentService.Data;

namespace Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction.ComponentPlacement
{
    public class LastRevisionInfo
    {
        public object LastRevision { get; set; }
        public ComponentDetails LastRevisionDetails { get; set; }
    }
}
