// Stand-in for the host's interop interface RT_SchInteractive.IInteractiveProcessFactory.
using SCHInterfaces;

namespace RT_SchInteractive
{
    public interface IInteractiveProcessFactory
    {
        void SetHelper(IInteractiveProcessHelper argHelper);
        ICmd CreateGraphicallyEditWirePointCmd(ISCH_GraphicalViewInterface argSchView, IGraphicalObject argHandleToObject, int argIndex);
        ICmd CreateGraphicallyEditPortWidthCmd(ISCH_GraphicalViewInterface argSchView, IGraphicalObject argHandleToObject);
        ICmd CreateGraphicallyEditPortWidthFromOriginCmd(ISCH_GraphicalViewInterface argSchView, IGraphicalObject argHandleToObject);
        ICmd CreateGraphicallyEditPortHeightCmd(ISCH_GraphicalViewInterface argSchView, IGraphicalObject argHandleToObject);
        ICmd CreateGraphicallyEditPortHeightFromOriginCmd(ISCH_GraphicalViewInterface argSchView, IGraphicalObject argHandleToObject);
        ICmd CreateGraphicallyEditLocationNotifyViewsCmd(ISCH_GraphicalViewInterface argSchView, IGraphicalObject argHandleToObject);
        ICmd CreateFromData(ISCH_GraphicalViewInterface argSchView, string argData);
    }
}
