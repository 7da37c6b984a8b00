// Stand-in for the host's Sch.GraphicallyEditLocationNotifyViewsCmd interactive command.
using SCHInterfaces;

namespace Sch
{
    public class GraphicallyEditLocationNotifyViewsCmd : CmdBase
    {
        public GraphicallyEditLocationNotifyViewsCmd(ISCH_GraphicalViewInterface schView, IGraphicalObject handleToObject)
            : base(schView)
        {
            ObjectHandle = handleToObject;
        }

        public GraphicallyEditLocationNotifyViewsCmd(ISCH_GraphicalViewInterface schView)
            : base(schView)
        {
        }

        protected IGraphicalObject ObjectHandle { get; }
    }
}
