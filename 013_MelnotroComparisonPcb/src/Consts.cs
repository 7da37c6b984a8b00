/*
 * Holds shared read-only colors and text suffixes for a board comparison, with one color for each
 * kind of change plus one for the board shape.
 */
using System.Drawing;


namespace Melnotro.Comparison.Pcb
{
    internal static class Consts
    {
        /// <summary>
        /// FromArgb keeps the named color's RGB and replaces only its alpha. An alpha of 50 out of
        /// 255 makes the base about 20% opaque, while the other colors use 200, about 78%.
        /// </summary>
        public static readonly Color BaseColor = System.Drawing.Color.FromArgb(50, Color.LightGray);
        public static readonly Color AddedColor = System.Drawing.Color.FromArgb(200, Color.LightGreen);
        public static readonly Color RemovedColor = System.Drawing.Color.FromArgb(200, Color.LightSalmon);
        public static readonly Color UpdatedBaseColor = System.Drawing.Color.FromArgb(200, Color.Khaki);
        public static readonly Color UpdatedTargetColor = System.Drawing.Color.FromArgb(200, Color.DarkOrange);
        public static readonly Color BoardShapeColor = System.Drawing.Color.FromArgb(200, Color.Brown);

        public static readonly string AddedSuffix = "Added";
        public static readonly string RemovedSuffix = "Removed";
        public static readonly string UpdatedBaseSuffix = "ModifiedBase";
        public static readonly string UpdatedTargetSuffix = "ModifiedTarget";
    }
}
