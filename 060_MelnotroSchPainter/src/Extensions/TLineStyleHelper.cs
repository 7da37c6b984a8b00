/*
 * Maps a schematic line style onto the geometry maker's dash pattern. Solid, dash, dot and
 * dash-dot map one to one, and any other value falls back to a solid line rather than failing.
 */
using Melnotro.GeometryMaker;
using Rt_Schematic;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class TLineStyleHelper
    {
        public static DashStyleInfo ToDashStyle(this TLineStyle style)
        {
            switch (style)
            {
                case TLineStyle.tlsSolid:
                    return DashStyleInfo.Solid;
                case TLineStyle.tlsDash:
                    return DashStyleInfo.Dash;
                case TLineStyle.tlsDot:
                    return DashStyleInfo.Dot;
                case TLineStyle.tlsDashDot:
                    return DashStyleInfo.DashAndDot;
                default:
                    return DashStyleInfo.Solid;
            }
        }
    }
}
