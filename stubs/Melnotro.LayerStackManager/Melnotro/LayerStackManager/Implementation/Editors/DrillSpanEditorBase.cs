// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.Editors.DrillSpanEditorBase.
using Melnotro.LayerStackManager.Services;

namespace Melnotro.LayerStackManager.Implementation.Editors
{
    public abstract class DrillSpanEditorBase
    {
        protected DrillSpanEditorBase(IStackupDocumentInternal document)
        {
            Document = document;
        }

        protected IStackupDocumentInternal Document { get; }
    }
}
