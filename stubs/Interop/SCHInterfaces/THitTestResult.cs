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
        THitTest_ResizeMidXBottom,
        eHit_None = eHitTestResult_NoHit,
        Unused = eHitTestResult_NoHit,
        eHit_Move = THitTest_Moving,
        eHit_Vertex1,
        eHit_Vertex2,
        RadiusHandle,
        SecondaryRadiusHandle,
        StartAngleHandle,
        EndAngleHandle,
        MovableOutsideSheet,
        HitTestResult_None = eHitTestResult_NoHit,
        HintTestResult_RectangularGroup_SizeBp_00,
        HintTestResult_RectangularGroup_SizeBp_01,
        HintTestResult_RectangularGroup_SizeBp_02,
        HintTestResult_RectangularGroup_SizeBp_03,
        HintTestResult_RectangularGroup_SizeBp_04,
        HintTestResult_RectangularGroup_SizeBp_05,
        HintTestResult_RectangularGroup_SizeBp_06,
        HintTestResult_RectangularGroup_SizeBp_07
    }
}
