/*
 * Supplies a drill span editor that only passes the stackup document to DrillSpanEditorBase and
 * adds nothing further.
 */
using Melnotro.LayerStackManager.Implementation.Editors;
using Melnotro.LayerStackManager.Services;
namespace Melnotro.LayerStackManager.StandardStackup.Editors
{
    class StandardDrillSpanEditor : DrillSpanEditorBase
    {
        public StandardDrillSpanEditor(IStackupDocumentInternal document) : base(document) { }
    }
}
