// Stand-in for the host's interop interface SCHInterfaces.ISchImage.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchImage
    {
        bool GetState_IsSolid();
        bool GetState_KeepAspect();
        bool GetState_EmbedImage();
    }
}
