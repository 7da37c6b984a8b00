// Stand-in for the host's interop interface RT_ClientServerInterface.IPreviewImage.
namespace RT_ClientServerInterface
{
    public interface IPreviewImage
    {
        uint CreateFullsizePictureBitmap();
        System.IntPtr InitializeFullsizeDrawing(int width, int height);
        void FinalizeFullsizeDrawing();
    }
}
