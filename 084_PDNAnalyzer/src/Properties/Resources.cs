/*
 * Supplies the analyzer's view images and its report template archive. Every image property draws
 * a new solid-colour bitmap of the listed pixel size on each read, so each caller gets its own
 * Bitmap. HtmlReport likewise builds a fresh zip in memory on every read, copying the template
 * from the assembly's embedded resources.
 */
using System.Drawing;
using System.IO;
using System.IO.Compression;

namespace PDNAnalyzer.Properties
{
    /// <summary>
    /// The images of the analyzer's tiles and buttons. Their artwork is not in the tree, so each is a
    /// plain tile of the size the views lay out. The HTML report's template archive holds the template shipped
    /// with the analyzer (HtmlReport/report.html).
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Start_Simulation => Tile(160, 45, Color.SeaGreen);
        internal static Bitmap Start_Simulation_grey => Tile(160, 45, Color.Gray);
        internal static Bitmap Simulation_Cancel => Tile(160, 45, Color.IndianRed);
        internal static Bitmap busy => Tile(32, 32, Color.SteelBlue);
        internal static Bitmap delete_grey => Tile(16, 16, Color.Gray);
        internal static Bitmap Loads_Power_Net_setup => Tile(120, 40, Color.LightSteelBlue);
        internal static Bitmap Loads_Power_Net_setup1 => Tile(120, 40, Color.LightGray);
        internal static Bitmap battery_enabled => Tile(100, 100, Color.LightGreen);
        internal static Bitmap battery_disabled => Tile(100, 100, Color.LightGray);
        internal static Bitmap Rez_enabled => Tile(100, 100, Color.Khaki);
        internal static Bitmap Current_enabled => Tile(100, 100, Color.Khaki);
        internal static Bitmap Current_Rez_enabled => Tile(100, 100, Color.Khaki);
        internal static Bitmap Current_Rez_disabled => Tile(100, 100, Color.LightGray);
        internal static Bitmap Buttery_Success_with_results => Tile(100, 100, Color.LightGreen);
        internal static Bitmap Error_simulation_with_description_opt1 => Tile(100, 100, Color.Orange);

        internal static byte[] HtmlReport
        {
            get
            {
                using (var stream = new MemoryStream())
                {
                    // The archive is disposed before ToArray because a ZipArchive writes its
                    // central directory only on disposal; reading the bytes earlier would give an
                    // incomplete zip. ToArray still works on the MemoryStream after the archive
                    // has closed it.
                    using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                    using (Stream template = typeof(Resources).Assembly.GetManifestResourceStream("PDNAnalyzer.Properties.HtmlReport.report.html"))
                    using (Stream entry = archive.CreateEntry("HtmlReport/report.html").Open())
                    {
                        template.CopyTo(entry);
                    }
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// The Graphics object is disposed here, but the bitmap is not, since it is returned and
        /// the caller owns it.
        /// </summary>
        private static Bitmap Tile(int width, int height, Color color)
        {
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }
            return bitmap;
        }
    }
}
