// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.DrawingItemEditingMode.
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Editing
{
    public enum DrawingItemEditingMode
    {
        Moving,
        Deleting
    }
}
