// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.DrawingDocumentEditingData: the items of one edit and how they are edited.
using System.Collections.Generic;
using Melnotro.Designer.SystemDesign.Interfaces.Editing;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Editing
{
    public class DrawingDocumentEditingData
    {
        public DrawingItemEditingData[] EditingItems { get; set; }
        public DrawingItemEditingMode Mode { get; set; }
        public IEditorUI UI { get; set; }

        /// <summary>The commands the edits ran, in order.</summary>
        public List<object> ExecutedCommands { get; } = new List<object>();

        public bool IsEditingMode(DrawingItemEditingMode mode) => Mode == mode;
    }
}
