// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Editors.ViaSpanEditorBase.
using Melnotro.LayerStackManager.Services;

namespace Melnotro.LayerStackManager.Implementation.Editors
{
    public abstract class ViaSpanEditorBase
    {
        protected ViaSpanEditorBase(IStackupDocumentInternal document)
        {
            Document = document;
        }

        protected IStackupDocumentInternal Document { get; }
    }
}
