// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Rules.EditGetRootAsParentRule: the parent as root.
using System.Linq;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Rules
{
    public class EditGetRootAsParentRule : EditorGetRootRule
    {
        /// <summary>The parent when it is edited too, else the item itself.</summary>
        public override DrawingDocumentItem GetRoot(DrawingDocumentItem item, DrawingDocumentItem[] items)
        {
            return item.Parent != null && items.Contains(item.Parent) ? item.Parent : item;
        }
    }
}
