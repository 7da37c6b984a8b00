// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Catalog.IPrioritySolution: a solution and its ranked supplier parts.
using System.Collections.Generic;

namespace Melnotro.ActiveBOM.Catalog
{
    public interface IPrioritySolution
    {
        ISolution Solution { get; }
        IEnumerable<IPriorityPartChoice> PartChoices { get; }
    }
}
