// Stand-in for the host's Sch.GraphicallyEditPortWidth interactive command.
using SCHInterfaces;

namespace Sch
{
    public class GraphicallyEditPortWidth : CmdBase
    {
        public GraphicallyEditPortWidth(ISCH_GraphicalViewInterface schView, IGraphicalObject handleToObject)
            : base(schView)
        {
            ObjectHandle = handleToObject;
        }

        public GraphicallyEditPortWidth(ISCH_GraphicalViewInterface schView)
            : base(schView)
        {
        }

        protected IGraphicalObject ObjectHandle { get; }
    }
}
