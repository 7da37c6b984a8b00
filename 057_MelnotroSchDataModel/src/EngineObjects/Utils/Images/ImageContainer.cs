/*
 * Links a SchDataImage to a decoded image held by the image cache, looking it up by the id stored
 * in the data object. After asking the cache, loading a file, rotating and importing a bitmap each
 * write the resulting id back, or ImageId.Empty when no image came back. The last failure text is
 * kept in errorMessage and exposed as ErrorMessage. Clear and Dispose only drop the reference and
 * never dispose the image.
 */
using System;
using System.Drawing;
using System.IO;
using Melnotro.Sch.DataModel.ImageCache;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using Rt_Util;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    public class ImageContainer : IDisposable
    {
        private readonly SchDataImage dataImage;
        private ImageBase image;
        private string errorMessage;

        public bool IsLoaded => image?.IsLoaded ?? false;
        public int Width => image?.Width ?? 0;
        public int Height => image?.Height ?? 0;
        public double ImageRatio => image?.ImageRatio ?? 0;
        public ImageId ImageId => image.ImageId;

        public ImageContainer(SchDataImage dataImage)
        {
            this.dataImage = dataImage;
            var imageId = dataImage.GetImageId();
            image = ImageCache.ImageCache.Instance.GetImage(imageId, out errorMessage);
        }

        /// <summary>
        /// The clone shares the image: the new data object gets the same id, which the new
        /// container resolves through the cache.
        /// </summary>
        public ImageContainer Clone(SchDataImage newDataImage)
        {
            newDataImage.SetImageId(dataImage.GetImageId());
            return new ImageContainer(newDataImage);
        }

        public string Hash => image?.GetHash();

        public string ErrorMessage => errorMessage;

        /// <summary>
        /// Clearing first means a failed load leaves the container empty, though the data object
        /// keeps its old id when the file is missing or its format is unsupported.
        /// </summary>
        public bool LoadFromFile(string fileName)
        {
            Clear();
            if (!File.Exists(fileName))
            {
                errorMessage = $"Cannot open file {fileName}. File does not exist.";
                return false;
            }

            var imageFormat = ImageUtils.ImageFormatFromFileName(fileName);
            if (!ImageBase.IsValidImageFormat(imageFormat))
            {
                errorMessage = $"Unsupported image format {imageFormat}";
                return false;
            }

            using var file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            Stream stream = file;
            // Metafile bytes are copied into memory and given one trailing orientation byte
            // (Rot0), the byte that ImageEnhancedMetafile overwrites on rotation and strips in
            // SaveToStream.
            var isMetafile = imageFormat.Equals("TMetafile", StringComparison.OrdinalIgnoreCase);
            if (isMetafile)
            {
                stream = new MemoryStream();
                file.CopyTo(stream);
                // hack - adding magic byte for metafile image
                stream.WriteByte((byte)TRotationBy90.Rot0);
            }

            image = ImageCache.ImageCache.Instance.GetImage(stream, imageFormat, TRotationBy90.Rot0, out errorMessage);
            dataImage.SetImageId(image?.ImageId ?? ImageId.Empty);
            if (isMetafile)
            {
                // Only the memory copy is disposed here; the file stream is closed by its using
                // declaration.
                stream.Dispose();
            }
            return image != null;
        }

        public void SaveToFile(string fileName)
        {
            image?.SaveToFile(fileName);
        }

        /// <summary>
        /// An empty container counts as success; otherwise success needs both a non-null result and
        /// an empty error message.
        /// </summary>
        public bool Rotate(TRotationBy90 rotateBy)
        {
            if (image == null)
            { // nothing to do
                return true;
            }
            image = ImageCache.ImageCache.Instance.GetRotatedImage(image.ImageId, rotateBy, out errorMessage);
            dataImage.SetImageId(image?.ImageId ?? ImageId.Empty);
            return image != null && string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// It is used by OLE infrastructure of MS Office
        /// </summary>
        public void Import(IntPtr hbitmap)
        {
            // Encodes the bitmap handle as BMP and registers it as "TBitmap"; a zero handle leaves
            // the container empty.
            Clear();

            if (hbitmap == IntPtr.Zero)
            {
                return;
            }

            using var bitmap = Image.FromHbitmap(hbitmap);
            using var buffer = new MemoryStream();
            bitmap.Save(buffer, System.Drawing.Imaging.ImageFormat.Bmp);
            image = ImageCache.ImageCache.Instance.GetImage(buffer, "TBitmap", TRotationBy90.Rot0, out errorMessage);
            dataImage.SetImageId(image?.ImageId ?? ImageId.Empty);
        }

        public void Clear()
        {
            image = null;
        }

        public void Draw(Graphics g, int x, int y, int width, int height)
        {
            image?.Draw(g, x, y, width, height, out errorMessage);
        }

        /// <summary>
        /// It is used only for drawing embedded images to metafiles
        /// </summary>
        public void Draw(IntPtr handle, int x, int y, int width, int height, TPaintColorMode colorMode)
        {
            // Nothing is drawn when no image is loaded; errors go to ErrorMessage.
            if (!IsLoaded)
            {
                return;
            }

            image?.DrawToMetafile(handle, x, y, width, height, colorMode, dataImage, out errorMessage);
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
