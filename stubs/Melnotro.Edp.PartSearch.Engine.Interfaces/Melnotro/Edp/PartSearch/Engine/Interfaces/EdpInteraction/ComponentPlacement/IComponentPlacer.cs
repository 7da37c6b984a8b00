// Stand-in for the part search engine contract IComponentPlacer: places or drags a vault component.
using System.Threading.Tasks;

namespace Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction.ComponentPlacement
{
    public interface IComponentPlacer
    {
        bool IsServiceAvailable();
        bool IsPlacementPossible(string vaultGuid);
        Task PlaceAsync(PlacementDescriptor descriptor);
        Task StartDragAndDropAsync(ComponentDragDropRequest request);
    }
}
