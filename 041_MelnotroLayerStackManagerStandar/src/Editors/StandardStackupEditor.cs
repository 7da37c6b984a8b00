/*
 * Supplies a stackup editor that only passes the stackup document to StackupEditorBase and adds no
 * behavior.
 */
using Melnotro.LayerStackManager.Implementation.Editors;
using Melnotro.LayerStackManager.Services;
namespace Melnotro.LayerStackManager.StandardStackup.Editors
{
    class StandardStackupEditor : StackupEditorBase
    {
        public StandardStackupEditor(IStackupDocumentInternal document) : base(document) { }
    }
}
