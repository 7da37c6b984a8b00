/*
 * Supplies a layer stack editor that only passes the stackup document to LayerStackEditorBase,
 * with nothing added.
 */
using Melnotro.LayerStackManager.Implementation.Editors;
using Melnotro.LayerStackManager.Services;
namespace Melnotro.LayerStackManager.StandardStackup.Editors
{
    class StandardLayerStackEditor : LayerStackEditorBase
    {
        public StandardLayerStackEditor(IStackupDocumentInternal document) : base(document) { }
    }
}
