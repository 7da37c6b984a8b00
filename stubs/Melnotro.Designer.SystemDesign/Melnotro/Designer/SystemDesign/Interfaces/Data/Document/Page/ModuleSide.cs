// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.ModuleSide: the module side an entry is docked to.
namespace Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page
{
    public enum ModuleSide
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
