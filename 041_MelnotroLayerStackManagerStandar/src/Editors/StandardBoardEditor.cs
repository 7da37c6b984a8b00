/*
 * Supplies a board editor that adds no behavior of its own and only passes the stackup document to
 * BoardEditorBase.
 */
using Melnotro.LayerStackManager.Implementation.Editors;
using Melnotro.LayerStackManager.LayerSchema;
using Melnotro.LayerStackManager.Services;
namespace Melnotro.LayerStackManager.StandardStackup.Editors
{
    class StandardBoardEditor : BoardEditorBase
    {
        public StandardBoardEditor(IStackupDocumentInternal document) : base(document) { }
    }
}
