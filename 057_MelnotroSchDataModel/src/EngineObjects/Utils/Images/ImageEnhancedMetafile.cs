/*
 * Vector image decoded by GDI+ as a Metafile, whose raw stream carries one extra trailing byte
 * that holds the orientation. Rotation never touches the picture: it rewrites that byte and
 * registers the bytes with the image cache as a new image. The orientation is applied at draw time
 * by PrepareToDraw through a rotate-and-translate transform, with Width and Height swapped for
 * quarter turns. Color modes are applied by drawing into a temporary bitmap first, and
 * SaveToStream strips the orientation byte so the exported bytes are the plain metafile.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.ImageCache;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    public class ImageEnhancedMetafile : ImageBase
    {
        /// <summary>
        /// A stream shorter than this is rejected outright; otherwise the marker is compared at
        /// EmfMarkerPosition.
        /// </summary>
        private const int EmfHeaderSize = 84;
        private const int EmfMarkerPosition = 40;
        private static readonly byte[] EmfMarker =
        {
            0x20, 0x45, 0x4D, 0x46
        };

        private readonly Metafile metafile;
        /// <summary>
        /// Fixed at construction to the orientation passed in; rotating yields a new object rather
        /// than changing this one.
        /// </summary>
        private readonly TRotationBy90 internalRotation;

        public override string GraphicClass => "TMetafile";

        public override int Width
        {
            get
            {
                // For Rot90 and Rot270 the reported sides are swapped, e.g. an unrotated 200x100
                // metafile reports 100x200.
                if (Orientation != TRotationBy90.Rot0 && Orientation != TRotationBy90.Rot180)
                {
                    return GetHeight();
                }

                return GetWidth();
            }
        }

        public override int Height
        {
            get
            {
                if (Orientation != TRotationBy90.Rot0 && Orientation != TRotationBy90.Rot180)
                {
                    return GetWidth();
                }

                return GetHeight();
            }
        }

        public override bool IsLoaded => metafile != null;

        public ImageEnhancedMetafile(ImageId imageId, Stream rawData, TRotationBy90 orientation) : base(imageId, rawData, orientation)
        {
            internalRotation = orientation;
            // Always true, so DrawToMetafile always takes the mask path for metafiles.
            Transparent = true;

            // in Windows 7 picture has a 24 bpp format, so anti-aliasing (smoothing) does not work.
            // in Windows 10 picture has 32 bpp
            rawData.Position = 0;
            metafile = new Metafile(rawData);
        }

        /// <summary>
        /// Checks the length, then reads the four bytes at offset 40 and compares them with
        /// EmfMarker; the stream position is left just after those bytes.
        /// </summary>
        public static bool IsValidImageStream(Stream stream)
        {
            if (stream.Length < EmfHeaderSize)
            {
                return false;
            }

            stream.Position = EmfMarkerPosition;
            byte[] actualMarker = new byte[EmfMarker.Length];
            if (stream.Read(actualMarker, 0, EmfMarker.Length) != EmfMarker.Length)
            {
                return false;
            }

            return EmfMarker.SequenceEqual(actualMarker);
        }

        public override void Draw(Graphics g, int x, int y, int width, int height, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // Width and height come back swapped for quarter turns, so the rectangle below
                // lies in the rotated frame.
                GraphicsState gs = PrepareToDraw(g, x, y, ref width, ref height);
                
                // Windows (unlike MacOs) does not bound the image!
                // it work's through GDI+ so we should bound the draw manually
                Rectangle rect = new(0, 0, width, height);

                g.DrawImage(metafile, rect);
                g.Restore(gs);
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
            }
        }

        private int GetWidth()
        {
            if (!IsLoaded)
            {
                return 0;
            }
            // The width divided by the horizontal resolution, times 72: 600 at 96 dpi gives 600 /
            // 96 * 72 = 450.
            return (int)(metafile.Width / metafile.HorizontalResolution * 72);
        }

        private int GetHeight()
        {
            if (!IsLoaded)
            {
                return 0;
            }
            return (int)(metafile.Height / metafile.VerticalResolution * 72);
        }

        protected override void Draw(Graphics g, int width, int height, ImageAttributes imageAttributes, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // HACK: Brightness/Contrast/Color mode not work for Metafiles => we draw them to temp buffer and use brightness/... on it
                using var buffer = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                using var bg = Graphics.FromImage(buffer);
                bg.Clear(Color.Transparent);
                Draw(bg, 0, 0, width, height, out errorMessage);
                Rectangle rect = new(0, 0, width, height);
                g.DrawImage(buffer, rect, 0, 0, width, height, GraphicsUnit.Pixel, imageAttributes);
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
            }
        }

        /// <summary>
        /// Moves the origin to the corner the rotated image starts from and rotates about it. For
        /// x=10, y=20, 100x50 and Rot90, the origin becomes (10, 70), the frame turns 270 degrees,
        /// and the 50x100 rectangle drawn there covers (10, 20) to (110, 70). ResetTransform drops
        /// any transform already on g, so x and y are taken in its untransformed coordinates; the
        /// returned state lets Draw restore it.
        /// </summary>
        private GraphicsState PrepareToDraw(Graphics g, int x, int y, ref int width, ref int height)
        {
            float angle = 0;
            switch (internalRotation)
            {
                case TRotationBy90.Rot90:
                    angle = 270;
                    y += height;
                    GeometryUtils.CoordSwap(ref width, ref height);
                    break;

                case TRotationBy90.Rot180:
                    angle = 180;
                    x += width;
                    y += height;
                    break;

                case TRotationBy90.Rot270:
                    angle = 90;
                    x += width;
                    GeometryUtils.CoordSwap(ref width, ref height);
                    break;
            }
            GraphicsState gs = g.Save();

            g.ResetTransform();
            g.RotateTransform(angle);
            // Append applies the translation after the rotation, so points are rotated about the
            // local origin first and then moved to (x, y).
            g.TranslateTransform(x, y, MatrixOrder.Append);

            return gs;
        }

        /// <summary>
        /// The orientation is cumulative: the current one rotated left by the request. The copy's
        /// last byte, the orientation byte, is overwritten with the new value, so each orientation
        /// gives different bytes.
        /// </summary>
        protected override ImageId RotateInternal(TRotationBy90 rotation, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (!IsLoaded)
            {
                return ImageId.Empty;
            }

            TRotationBy90 newOrientation = internalRotation.RotateLeft(rotation);            
            using var buffer = new MemoryStream();
            RawData.Position = 0;
            // Original image should be cloned (!!!)
            RawData.CopyTo(buffer); // https://www.bing.com/search?form=ANNTH1&q=msdn+metafile+clone            
            buffer.Position = buffer.Length - 1;
            buffer.WriteByte((byte)newOrientation); // hack
            buffer.Position = 0;
            return ImageCache.ImageCache.Instance.GetImage(buffer, GraphicClass, newOrientation, out errorMessage).ImageId;
        }

        /// <summary>
        /// Fits the source's shape inside the target box: 400x200 into 100x100 gives scale max(4,
        /// 2) = 4 and a 100x50 bitmap.
        /// </summary>
        protected override void CalcMetafilePrintSize(ref int width, ref int height)
        {
            // Ratio of source
            double scale1 = (double)Width / width;
            double scale2 = (double)Height / height;
            double scale = Math.Max(scale1, scale2);
            width = (int)Math.Round(Width / scale);
            height = (int)Math.Round(Height / scale);
        }

        /// <summary>
        /// RawData must be seekable and writable. The orientation byte is read and cut off, the
        /// rest is copied to buffer, and the byte is appended again, leaving RawData as it was with
        /// its position at the end.
        /// </summary>
        public override void SaveToStream(Stream buffer)
        {
            RawData.Position = RawData.Length - 1;
            byte rotation = (byte)RawData.ReadByte(); // rip hack
            RawData.SetLength(RawData.Length - 1);
            RawData.Position = 0;
            RawData.CopyTo(buffer);
            RawData.WriteByte(rotation); // put hack back
        }
    }
}
