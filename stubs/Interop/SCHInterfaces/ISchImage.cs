// Stand-in for the host's interop interface SCHInterfaces.ISchImage.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchImage : IRectangle
    {
        bool GetState_KeepAspect();
        bool GetState_EmbedImage();
        string GetState_ErrorText();
        void GetImageOriginalSize(ref int width, ref int height);
        void DrawToHDC(System.IntPtr handle, int x, int y, int width, int height, Rt_Util.TPaintColorMode colorMode);
        void DrawToMetafileHDC(System.IntPtr handle, int x, int y, int width, int height, Rt_Util.TPaintColorMode colorMode);
    }
}
