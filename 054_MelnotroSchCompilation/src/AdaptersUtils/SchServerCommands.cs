using System.Globalization;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>Runs the schematic server's processes that act on objects of a sheet through the host's process launcher.</summary>
    public static class SchServerCommands
    {
        /// <summary>
        /// Colours the net under the given point of the sheet, e.g. "NetColorIndex=3", with the
        /// hit point, the kind of the object hit and the sheet's path as the process parameters.
        /// </summary>
        public static void NetColors(string mainCommandParameter, Point hitLocation, TObjectId hitType, string documentPath)
        {
            var parameters = string.Join("|",
                mainCommandParameter,
                "Location.X=" + hitLocation.X.ToString(CultureInfo.InvariantCulture),
                "Location.Y=" + hitLocation.Y.ToString(CultureInfo.InvariantCulture),
                "ObjectKind=" + hitType,
                "Document=" + documentPath);
            DXP.Utils.RunCommand("SCH:NetColors", parameters);
        }
    }
}
