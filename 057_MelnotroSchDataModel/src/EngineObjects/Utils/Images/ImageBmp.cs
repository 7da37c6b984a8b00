/*
 * Raster image backed by a GDI+ Image decoded from the raw stream, and the base of the JPEG and
 * GIF classes, which change only the class name and IsBitmap. Drawing scales the decoded picture
 * into a rectangle, and saving re-encodes it with the encoder mapped to GraphicClass. Rotation
 * turns a clone, re-encodes it and registers the result with the image cache to get a new id.
 * Transparent is decided once, at construction, by IsAlphaPicture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.ImageCache;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    public class ImageBmp : ImageBase
    {
        protected readonly Image Picture;

        public override bool IsLoaded => Picture != null;
        public override int Width => Picture?.Width ?? 0;
        public override int Height => Picture?.Height ?? 0;
        public override string GraphicClass => "TBitmap";

        public override bool IsBitmap => true;

        /// <summary>
        /// Constructor for picture object (not SVG)
        /// </summary>
        /// <param name="rawData">
        /// Raw data stream
        /// </param>
        public ImageBmp(ImageId imageId, Stream rawData, TRotationBy90 orientation) : base(imageId, rawData, orientation)
        {
            // Rewinds because a validity check may already have read from the stream; GDI+ needs
            // the stream kept open while the image lives, and it is kept as RawData.
            rawData.Position = 0;
            Picture = Image.FromStream(rawData);
            Transparent = IsAlphaPicture();
        }

        public static bool IsValidImageStream(Stream stream)
        {
            try
            {
                using var image = Image.FromStream(stream);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override void Draw(Graphics g, int x, int y, int width, int height, out string errorMessage)
        {
            errorMessage = string.Empty;
            Rectangle rect = new(x, y, width, height);
            try
            {
                g.DrawImage(Picture, rect);
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
            }
        }

        /// <summary>
        /// Draws the whole source picture into (0, 0, width, height) through imageAttributes, which
        /// is how the color mode reaches the pixels.
        /// </summary>
        protected override void Draw(Graphics g, int width, int height, ImageAttributes imageAttributes, out string errorMessage)
        {
            errorMessage = string.Empty;
            Rectangle rect = new(0, 0, width, height);
            try
            {
                g.DrawImage(Picture, rect, 0, 0, Width, Height, GraphicsUnit.Pixel, imageAttributes);
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
            }
        }

        /// <summary>
        /// Scales the target box by the larger source-to-target ratio, so one side reaches the
        /// source's pixel size and the box keeps its own shape. For example, a 200x100 source into
        /// 50x50 gives scale max(4, 2) = 4 and a 200x200 bitmap.
        /// </summary>
        protected override void CalcMetafilePrintSize(ref int width, ref int height)
        {
            // Ratio of source
            double scale1 = (double)Width / width;
            double scale2 = (double)Height / height;
            double scale = Math.Max(scale1, scale2);
            width = (int)Math.Round(width * scale);
            height = (int)Math.Round(height * scale);
        }

        /// <summary>
        /// Re-encodes through a temporary stream and copies it to buffer from its start, so the
        /// output is freshly encoded data rather than RawData; nothing is written when Picture is
        /// null.
        /// </summary>
        public override void SaveToStream(Stream buffer)
        {
            if (Picture == null)
            {
                return;
            }
            using var output = new MemoryStream();
            Picture.Save(output, ImageFormatInternal[GraphicClass]);
            output.Position = 0;
            output.CopyTo(buffer);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Only the decoded picture is disposed here; RawData is not closed.
            Picture?.Dispose();
        }

        /// <summary>
        /// Works on a clone so this cached image stays unchanged. GDI+ turns clockwise, so Rot90 is
        /// applied as a 270-degree turn and Rot270 as a 90-degree one. The new orientation is
        /// Orientation rotated left by the request. Any failure returns ImageId.Empty with a
        /// message naming the format by MIME type, or by class name when there is no MIME type.
        /// </summary>
        protected override ImageId RotateInternal(TRotationBy90 rotation, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (!IsLoaded)
            {
                return ImageId.Empty;
            }

            using var picture = (Image)Picture.Clone();
            try
            {
                switch (rotation)
                {
                    case TRotationBy90.Rot90:
                        picture.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;

                    case TRotationBy90.Rot180:
                        // For a plain bitmap with 1 bit per pixel, 180 degrees is done as two
                        // 90-degree turns; the JPEG and GIF subclasses set IsBitmap to false and
                        // always take the single turn.
                        if (IsBitmap && picture.PixelFormat == PixelFormat.Format1bppIndexed)
                        {
                            picture.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            picture.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        }
                        else
                        {
                            picture.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        }
                        break;

                    case TRotationBy90.Rot270:
                        picture.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                }

                using var buffer = new MemoryStream();
                picture.Save(buffer, ImageFormatInternal[GraphicClass]);
                return ImageCache.ImageCache.Instance.GetImage(buffer, GraphicClass, Orientation.RotateLeft(rotation), out errorMessage).ImageId;
            }
            catch
            {
                errorMessage = $"Cannot rotate image with {ImageUtils.ImageFormatToMime(picture.RawFormat) ?? GraphicClass} format";
                return ImageId.Empty;
            }
        }

        /// <summary>
        /// Decides transparency in three steps, cheapest first. Without the HasAlpha flag the
        /// picture is opaque. An indexed picture whose palette holds only fully opaque entries is
        /// opaque. Otherwise every pixel's alpha is scanned, and any value below 255 makes it
        /// transparent.
        /// </summary>
        private bool IsAlphaPicture()
        {
            if ((Picture.Flags & (int)ImageFlags.HasAlpha) == 0) // Picture.IsAlphaPixelFormat(Picture.PixelFormat) doesn't work correctly
            {
                return false;
            }

            if ((Picture.PixelFormat & PixelFormat.Indexed) != 0)
            {
                var palette = Picture.Palette;
                bool alpha = false;
                foreach (var color in palette.Entries)
                {
                    if (color.A == 255)
                    {
                        continue;
                    }

                    alpha = true;
                    break;
                }

                if (!alpha)
                {
                    return false;
                }
            }

            // Copies into a 32bpp ARGB layout so alpha sits in every fourth byte starting at index
            // 3; 32-bit rows need no padding, so stepping by 4 across Height times Stride visits
            // each pixel.
            using var bitmap = new Bitmap(Picture);
            var data = bitmap.LockBits(new Rectangle(0, 0, Picture.Width, Picture.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int totalBytes = Picture.Height * data.Stride;
            var buffer = new byte[totalBytes];
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, buffer, 0, totalBytes);
            bitmap.UnlockBits(data);
            for (int i = 3; i < totalBytes; i += 4)
            {
                if (buffer[i] != 255)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
