using System.IO;
using Melnotro.Sch.DataModel.ImageCache;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    /// <summary>
    /// A GIF decoded through GDI+ like a bitmap; it is saved with the GIF encoder.
    /// </summary>
    public class ImageGif : ImageBmp
    {
        public override string GraphicClass => "TGifImage";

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
        public ImageGif(ImageId imageId, Stream rawData, TRotationBy90 orientation) : base(imageId, rawData, orientation)
        {
        }
    }
}
