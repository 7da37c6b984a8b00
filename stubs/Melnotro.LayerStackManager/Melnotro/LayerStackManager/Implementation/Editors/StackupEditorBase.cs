// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Editors.StackupEditorBase.
using Melnotro.LayerStackManager.Services;

namespace Melnotro.LayerStackManager.Implementation.Editors
{
    public abstract class StackupEditorBase
    {
        protected StackupEditorBase(IStackupDocumentInternal document)
        {
            Document = document;
        }

        protected IStackupDocumentInternal Document { get; }
    }
}
