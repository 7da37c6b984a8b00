// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Models.IComponent: one found component.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.Edp.ComponentSearch.Interfaces.Models
{
    public interface IComponent
    {
        string ItemGuid { get; }
        string RevisionGuid { get; }
        string Name { get; }
        string CategoryId { get; }
        bool IsManaged { get; }
        bool IsLatestRevision { get; }
        IReadOnlyDictionary<string, string> Parameters { get; }
        Task PreLoadModelsForPlacement();
    }
}
