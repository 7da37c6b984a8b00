using System.IO;

namespace Melnotro.BOM.Common.UI.Properties
{
    /// <summary>
    /// The part's embedded resources: the cursors for placing a comment on a BOM row.
    /// </summary>
    public static class Resources
    {
        public static byte[] addCommentLowDpi => Read("addCommentLowDpi.cur");

        public static byte[] addCommentHighDpi => Read("addCommentHighDpi.cur");

        private static byte[] Read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Melnotro.BOM.Common.UI.Properties." + name))
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
