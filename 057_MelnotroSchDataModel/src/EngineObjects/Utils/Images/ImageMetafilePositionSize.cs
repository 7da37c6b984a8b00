using System.Collections.Generic;
using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    /// <summary>
    /// Where each picture went on a metafile and at what bitmap size, so a PDF can place the
    /// picture itself instead of the blurred metafile copy.
    /// </summary>
    public class ImageMetafilePositionSize
    {
        public static ImageMetafilePositionSize Instance { get; } = new ImageMetafilePositionSize();

        private readonly List<(SchDataImage image, int bitmapWidth, int bitmapHeight, int x, int y, int width, int height)> images = new();

        public void AddImage(SchDataImage image, int bitmapWidth, int bitmapHeight, int x, int y, int width, int height)
        {
            lock (images)
            {
                images.Add((image, bitmapWidth, bitmapHeight, x, y, width, height));
            }
        }
    }
}
