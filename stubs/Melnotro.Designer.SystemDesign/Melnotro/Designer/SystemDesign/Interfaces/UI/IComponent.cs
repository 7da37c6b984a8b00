// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.UI.IComponent: an item with a designator.
namespace Melnotro.Designer.SystemDesign.Interfaces.UI
{
    public interface IComponent
    {
        string Designator { get; }
    }
}
