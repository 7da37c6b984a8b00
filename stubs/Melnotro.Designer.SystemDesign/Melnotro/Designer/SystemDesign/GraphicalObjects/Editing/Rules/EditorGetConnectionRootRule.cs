// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Rules.EditorGetConnectionRootRule: the connection as root.
using System.Linq;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Rules
{
    public class EditorGetConnectionRootRule : EditorGetRootRule
    {
        /// <summary>A branch's connection group, or a point's parent, when it is edited too; else the item itself.</summary>
        public override DrawingDocumentItem GetRoot(DrawingDocumentItem item, DrawingDocumentItem[] items)
        {
            var root = (item as ConnectionDocumentItem)?.ConnectionGroup ?? item.Parent;
            return root != null && items.Contains(root) ? root : item;
        }
    }
}
