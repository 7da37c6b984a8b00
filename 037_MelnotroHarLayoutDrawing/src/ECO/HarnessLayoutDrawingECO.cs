using RT_Workspace;

namespace Melnotro.Har.LayoutDrawing.ECO
{
    public partial class HarnessLayoutDrawingECO : IECO
    {
    }
}
