// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Rules.EditorGetRootRule: finds the item whose removal removes another.
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Rules
{
    public abstract class EditorGetRootRule
    {
        public abstract DrawingDocumentItem GetRoot(DrawingDocumentItem item, DrawingDocumentItem[] items);
    }
}
