/*
 * Supplies a via span editor that only passes the stackup document to ViaSpanEditorBase and adds
 * nothing.
 */
using Melnotro.LayerStackManager.Implementation.Editors;
using Melnotro.LayerStackManager.Services;
namespace Melnotro.LayerStackManager.StandardStackup.Editors
{
    class StandardViaSpanEditor : ViaSpanEditorBase
    {
        public StandardViaSpanEditor(IStackupDocumentInternal document) : base(document) { }
    }
}
