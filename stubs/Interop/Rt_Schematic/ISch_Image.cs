// Stand-in for the host's interop interface Rt_Schematic.ISch_Image.
namespace Rt_Schematic
{
    public interface ISch_Image : ISch_Rectangle
    {
        bool GetState_EmbedImage();
        bool GetState_KeepAspect();
        void SetState_FileName(string value);
        void SetState_EmbedImage(bool value);
        void SetState_KeepAspect(bool value);
        string GetState_FileName();
    }
}
