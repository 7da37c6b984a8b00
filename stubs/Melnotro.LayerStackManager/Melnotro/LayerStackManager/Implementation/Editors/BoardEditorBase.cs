// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Editors.BoardEditorBase.
using Melnotro.LayerStackManager.Services;

namespace Melnotro.LayerStackManager.Implementation.Editors
{
    public abstract class BoardEditorBase
    {
        protected BoardEditorBase(IStackupDocumentInternal document)
        {
            Document = document;
        }

        protected IStackupDocumentInternal Document { get; }
    }
}
