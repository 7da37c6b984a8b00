// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Editing.IDrawingItemEditor: an editor of selected items.
using Melnotro.Designer.SystemDesign.GraphicalObjects.Editing;

namespace Melnotro.Designer.SystemDesign.Interfaces.Editing
{
    public interface IDrawingItemEditor
    {
        bool CanEdit(DrawingDocumentEditingData data);

        void OnBeginEdit(DrawingDocumentEditingData data);

        void OnEndEdit(bool cancel);
    }
}
