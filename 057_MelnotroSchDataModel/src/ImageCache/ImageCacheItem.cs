/*
 * Holds one cached image: its raw bytes wrapped in a memory stream, its format name, orientation
 * and id, and the ImageBase decoded from them on demand. GetImage decodes once and keeps the
 * result, and GetDataForExport writes that decoded object back out, so export relies on a
 * successful GetImage having run first. Dispose releases both the decoded image and the stream.
 */
using System;
using System.IO;
using System.Text;
using Melnotro.Sch.DataModel.EngineObjects.Utils.Images;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.ImageCache
{
    public class ImageCacheItem : IDisposable
    {
        private readonly Stream dataStream;
        private readonly TRotationBy90 orientation;
        private readonly ImageId imageId;
        private readonly string format;
        /// <summary>
        /// Null until GetImage decodes successfully; a failed decode leaves it null, so the next
        /// GetImage call tries again.
        /// </summary>
        private ImageBase image;

        public TRotationBy90 Orientation => orientation;

        public ImageId ImageId => imageId;

        public long DataSize => dataStream.Length;

        public ImageCacheItem(ImageId imageId, byte[] data, string format, TRotationBy90 orientation)
        {
            dataStream = new MemoryStream(data);
            this.format = format;
            this.orientation = orientation;
            this.imageId = imageId;
        }

        public byte[] GetDataForExport()
        {
            using (var outStream = new MemoryStream())
            {
                // Bitmaps are written as they are; any other graphic is written as a bitmap, then
                // a one-byte length, the UTF-8 graphic class name and the native data, which is
                // the layout GetRawImageData in ImageCache splits apart on import.
                if (image.IsBitmap)
                {
                    image.SaveToStream(outStream);
                    return outStream.ToArray();
                }

                image.SaveBmpToStream(outStream);
                var imageClass = Encoding.UTF8.GetBytes(image.GraphicClass);
                outStream.WriteByte((byte)imageClass.Length);
                outStream.Write(imageClass, 0, imageClass.Length);
                image.SaveToStream(outStream);
                return outStream.ToArray();
            }
        }

        public ImageBase GetImage(out string errorMessage)
        {
            errorMessage = string.Empty;
            // When the image was already decoded, errorMessage stays empty.
            return image ?? (image = ImageBase.FromImageFormat(imageId, dataStream, format, orientation, out errorMessage));
        }

        public bool IsImageLoaded()
        {
            return image != null;
        }

        #region IDisposable Support
        public void Dispose()
        {
            image?.Dispose();
            dataStream?.Dispose();
        }
        #endregion

        #region Debug
        /// <summary>
        /// Reads one byte and then restores the stream position; a position past the end is clamped
        /// to the last byte, e.g. pos 25 on 10 bytes reads index 9.
        /// </summary>
        public byte DebugGetByte(long pos)
        {
            var backupPosition = dataStream.Position;
            if (pos >= dataStream.Length)
            {
                pos = dataStream.Length - 1;
            }
            dataStream.Position = pos;
            var @byte = (byte)dataStream.ReadByte();
            dataStream.Position = backupPosition;
            return @byte;
        }
        #endregion
    }
}
