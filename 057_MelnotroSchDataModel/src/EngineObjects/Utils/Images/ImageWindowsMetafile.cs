using System.IO;
using Melnotro.Sch.DataModel.ImageCache;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    /// <summary>
    /// A Windows metafile (WMF) without the EMF header; GDI+ reads and draws it like an enhanced
    /// metafile.
    /// </summary>
    public class ImageWindowsMetafile : ImageEnhancedMetafile
    {
        public ImageWindowsMetafile(ImageId imageId, Stream rawData, TRotationBy90 orientation) : base(imageId, rawData, orientation)
        {
        }
    }
}
