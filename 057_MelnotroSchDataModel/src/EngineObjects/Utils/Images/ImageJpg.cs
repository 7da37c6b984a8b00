using System.IO;
using Melnotro.Sch.DataModel.ImageCache;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    /// <summary>
    /// A JPEG decoded through GDI+ like a bitmap; it is saved and rotated through the JPEG encoder.
    /// </summary>
    public class ImageJpg : ImageBmp
    {
        public override string GraphicClass => "TJPEGImage";

        /// <summary>
        /// Reports false so the 1bpp special case in ImageBmp rotation applies only to true
        /// bitmaps.
        /// </summary>
        public override bool IsBitmap => false;

        /// <summary>
        /// Constructor for picture object (not SVG)
        /// </summary>
        /// <param name="rawData">
        /// Raw data stream
        /// </param>
        public ImageJpg(ImageId imageId, Stream rawData, TRotationBy90 orientation) : base(imageId, rawData, orientation)
        {            
        }
    }
}
