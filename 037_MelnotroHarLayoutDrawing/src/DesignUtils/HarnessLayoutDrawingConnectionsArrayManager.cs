/*
 * Binds the base harness connections-array manager to a layout drawing and marks it with the
 * layout interface, so the factory and the auto-connector can hand it out as a layout manager.
 */
#nullable enable
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils;
using Melnotro.Har.LayoutDrawing.Design;
using Melnotro.Har.LayoutDrawing.DesignUtils.Interfaces;

using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.DesignUtils;

namespace Melnotro.Har.LayoutDrawing.DesignUtils
{
    public class HarnessLayoutDrawingConnectionsArrayManager : HarnessDocumentConnectionsArrayManager, IHarnessLayoutDrawingConnectionsArrayManager
    {
        public HarnessLayoutDrawingConnectionsArrayManager(HarnessLayoutDrawing layoutDrawing) :
            base(layoutDrawing)
        { }
    }
}
