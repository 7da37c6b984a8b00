// Stand-in for the host's interop enum SCHInterfaces.THitTestResult.
namespace SCHInterfaces
{
    public enum THitTestResult
    {
        eHitTestResult_NoHit,
        THitTest_None = eHitTestResult_NoHit,
        THitTest_Moving,
        THitTest_DragVertexHandle,
        THitTest_ResizeLeftBottom,
        THitTest_ResizeLeftTop,
        THitTest_ResizeRightBottom,
        THitTest_ResizeRightTop,
        THitTest_ResizeLeftMidY,
        THitTest_ResizeRightMidY,
        THitTest_ResizeMidXTop,
        THitTest_ResizeMidXBottom
    }
}
