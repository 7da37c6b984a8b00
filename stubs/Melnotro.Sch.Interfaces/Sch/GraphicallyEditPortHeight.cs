// Stand-in for the host's Sch.GraphicallyEditPortHeight interactive command.
using SCHInterfaces;

namespace Sch
{
    public class GraphicallyEditPortHeight : CmdBase
    {
        public GraphicallyEditPortHeight(ISCH_GraphicalViewInterface schView, IGraphicalObject handleToObject)
            : base(schView)
        {
            ObjectHandle = handleToObject;
        }

        public GraphicallyEditPortHeight(ISCH_GraphicalViewInterface schView)
            : base(schView)
        {
        }

        protected IGraphicalObject ObjectHandle { get; }
    }
}
