// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataImage: a picture placed in its rectangle, linked to a file or embedded.
using Rt_Schematic;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataImage : ISchDataRectangle
    {
        bool GetEmbedImage();
        string GetFileName();
        TRotationBy90 GetOrientation();
        bool DataExists();
    }
}
