// Stand-in for the host's Sch.GraphicallyEditPortWidthFromOrigin interactive command.
using SCHInterfaces;

namespace Sch
{
    public class GraphicallyEditPortWidthFromOrigin : CmdBase
    {
        public GraphicallyEditPortWidthFromOrigin(ISCH_GraphicalViewInterface schView, IGraphicalObject handleToObject)
            : base(schView)
        {
            ObjectHandle = handleToObject;
        }

        public GraphicallyEditPortWidthFromOrigin(ISCH_GraphicalViewInterface schView)
            : base(schView)
        {
        }

        protected IGraphicalObject ObjectHandle { get; }
    }
}
