// Stand-in for the host's Sch.GraphicallyEditPortHeightFromOrigin interactive command.
using SCHInterfaces;

namespace Sch
{
    public class GraphicallyEditPortHeightFromOrigin : CmdBase
    {
        public GraphicallyEditPortHeightFromOrigin(ISCH_GraphicalViewInterface schView, IGraphicalObject handleToObject)
            : base(schView)
        {
            ObjectHandle = handleToObject;
        }

        public GraphicallyEditPortHeightFromOrigin(ISCH_GraphicalViewInterface schView)
            : base(schView)
        {
        }

        protected IGraphicalObject ObjectHandle { get; }
    }
}
