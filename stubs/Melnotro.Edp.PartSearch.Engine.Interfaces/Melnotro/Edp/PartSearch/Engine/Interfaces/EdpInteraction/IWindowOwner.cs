// Stand-in for the part search engine contract Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction.IWindowOwner.
namespace Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction
{
    public interface IWindowOwner
    {
        void SetOwner(System.Windows.Window window);
    }
}
