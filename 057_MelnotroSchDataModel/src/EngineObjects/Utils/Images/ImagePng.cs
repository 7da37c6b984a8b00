using System.IO;
using Melnotro.Sch.DataModel.ImageCache;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    /// <summary>
    /// A PNG decoded through GDI+ like a bitmap; it is saved and rotated through the PNG encoder.
    /// </summary>
    public class ImagePng : ImageBmp
    {
        public override string GraphicClass => "TdxPNGImage";

        public override bool IsBitmap => false;

        public ImagePng(ImageId imageId, Stream rawData, TRotationBy90 orientation) : base(imageId, rawData, orientation)
        {
        }
    }
}
