/*
 * Maps numeric file-type codes to a DWG version and a save format, integer colors to Teigha
 * colors, and MText attachment points to numeric codes.
 */
using System;
using Teigha.Colors;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.Tools
{
    public class ConstToEnumConverter
    {
        /// <summary>
        /// Codes are handled in pairs that share a version, plus 16777213 on its own. Any unlisted
        /// code, such as 61, falls back to AC1027.
        /// </summary>
        public static DwgVersion ToDwgVersion(long fileType)
        {
            switch (fileType)
            {
                case 1:
                case 16777213:
                    return DwgVersion.AC1009;
                case 4:
                case 5:
                    return DwgVersion.AC1012;
                case 8:
                case 9:
                    return DwgVersion.AC1014;
                case 12:
                case 13:
                    return DwgVersion.AC1015;
                case 24:
                case 25:
                    return DwgVersion.AC1800;
                case 36:
                case 37:
                    return DwgVersion.AC1021;
                case 48:
                case 49:
                    return DwgVersion.AC1024;
                case 316:
                case 317:
                    return DwgVersion.AC1032;
                default:
                    return DwgVersion.AC1027;
            }
        }

        /// <summary>
        /// Only the listed codes give Dxf; all others, including 16777213 and 316, give Dwg. A code
        /// goes through both methods separately, so 61 yields AC1027 with Dxf, and 16777213 yields
        /// AC1009 with Dwg.
        /// </summary>
        public static SaveFormat ToSaveFormat(long fileType)
        {
            switch (fileType)
            {
                case 1:
                case 5:
                case 9:
                case 13:
                case 25:
                case 37:
                case 49:
                case 61:
                case 317:
                    return SaveFormat.Dxf;
                default:
                    return SaveFormat.Dwg;
            }
        }

        /// <summary>
        /// Values 1 through 32766 become a ByColor index and fit in a short; 0, and anything from
        /// 32767 up, become ByBlock with index 0.
        /// </summary>
        public static Color ToEntityColor(UInt32 color)
        {
            if (color > 0 && color < 32767)
                return Color.FromColorIndex(ColorMethod.ByColor, (short)color);


            return Color.FromColorIndex(ColorMethod.ByBlock, 0);
        }

        /// <summary>
        /// The value is cast to short and used with the ByLayer method; for 5 this gives ByLayer
        /// index 5.
        /// </summary>
        public static Color ToLayerColor(UInt32 color)
        {
            return Color.FromColorIndex(ColorMethod.ByLayer, (short)color);
        }

        /// <summary>
        /// Numbers the nine positions row by row, from 1 at top left to 9 at bottom right; for
        /// example, MiddleCenter gives 5. Any other value gives 1.
        /// </summary>
        public static uint AttachmentPointToTeigha(AttachmentPoint point)
        {
            switch (point)
            {
                case AttachmentPoint.BottomCenter:
                    return 8;
                case AttachmentPoint.BottomLeft:
                    return 7;
                case AttachmentPoint.BottomRight:
                    return 9;
                case AttachmentPoint.MiddleCenter:
                    return 5;
                case AttachmentPoint.MiddleLeft:
                    return 4;
                case AttachmentPoint.MiddleRight:
                    return 6;
                case AttachmentPoint.TopCenter:
                    return 2;
                case AttachmentPoint.TopLeft:
                    return 1;
                case AttachmentPoint.TopRight:
                    return 3;
                default:
                    return 1;
            }
        }
    }
}
