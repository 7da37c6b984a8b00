// Stand-in for the host's interop enum Rt_Comments.Interfaces.TDrawingLineSize (dlsBold is the other spelling of dlzBold).

namespace Rt_Comments.Interfaces
{
    public enum TDrawingLineSize
    {
        dlzThin,
        dlzMedium,
        dlzBold,
        dlsBold = dlzBold
    }
}
