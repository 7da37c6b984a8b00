/*
 * Maps a pen style onto the geometry maker's dash pattern. Unlike the line style mapping, it also
 * covers dash-dot-dot. Any style not listed falls back to solid instead of raising an error.
 */
using Melnotro.GeometryMaker;
using rt_basic;

namespace Melnotro.Sch.Painter.Extensions
{
    public static class TPenStyleHelper
    {
        public static DashStyleInfo ToDashStyle(this TPenStyle penStyle)
        {
            switch (penStyle)
            {
                case TPenStyle.psSolid:
                    return DashStyleInfo.Solid;
                case TPenStyle.psDash:
                    return DashStyleInfo.Dash;
                case TPenStyle.psDot:
                    return DashStyleInfo.Dot;
                case TPenStyle.psDashDot:
                    return DashStyleInfo.DashAndDot;
                case TPenStyle.psDashDotDot:
                    return DashStyleInfo.DashAndTwoDots;
                default:
                    return DashStyleInfo.Solid;
            }
        }
    }
}
