// Stand-in for the host's interop interface that IPCB_Board4.GetState_GraphicCodeGenerator returns: the barcode generator's checks.
namespace PCBInterfaces
{
    public interface IPCB_GraphicCodeGenerator
    {
        bool IsValidDataMatrixString(string text);
    }
}
