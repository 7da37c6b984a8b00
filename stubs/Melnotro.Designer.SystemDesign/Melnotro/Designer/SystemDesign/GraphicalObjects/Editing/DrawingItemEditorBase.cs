// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.DrawingItemEditorBase: the base of item editors.
using System;
using Melnotro.Designer.SystemDesign.Commands.GraphicalCommands.CommandBuilders;
using Melnotro.Designer.SystemDesign.Interfaces.Editing;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Editing
{
    public abstract class DrawingItemEditorBase : IDrawingItemEditor
    {
        protected DrawingDocumentEditingData EditingData { get; private set; }

        protected IPropertyCommandService PropertyCommandService { get; set; }

        public abstract bool CanEdit(DrawingDocumentEditingData data);

        public virtual void OnBeginEdit(DrawingDocumentEditingData data)
        {
            EditingData = data;
        }

        public virtual void OnEndEdit(bool cancel)
        {
        }

        protected void UnselectItems()
        {
        }

        /// <summary>Builds the commands and, unless the edit is cancelled, runs them.</summary>
        protected void ExecuteInCurrentContext(Action<CommandBuilder, bool> build, bool cancel)
        {
            var builder = new CommandBuilder();
            build(builder, cancel);
            if (!cancel)
                EditingData.ExecutedCommands.AddRange(builder.Commands);
        }
    }
}
