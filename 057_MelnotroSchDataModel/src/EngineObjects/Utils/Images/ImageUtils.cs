using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    public static class ImageUtils
    {
        /// <summary>
        /// The stored format name of a picture file, from its extension; empty for an unknown one.
        /// </summary>
        public static string ImageFormatFromFileName(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".bmp":
                    return "TBitmap";
                case ".jpg":
                case ".jpeg":
                    return "TJPEGImage";
                case ".png":
                    return "TdxPNGImage";
                case ".gif":
                    return "TGifImage";
                case ".emf":
                case ".wmf":
                    return "TMetafile";
                case ".svg":
                    return "TSVGImage";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The MIME type of a GDI+ image format; null when GDI+ has no codec for it.
        /// </summary>
        public static string ImageFormatToMime(ImageFormat format)
        {
            return ImageCodecInfo.GetImageDecoders().FirstOrDefault(codec => codec.FormatID == format.Guid)?.MimeType;
        }
    }
}
