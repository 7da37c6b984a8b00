/*
 * Draws splice markers in one of two styles. The circle style is a filled dot at the splice
 * location. The inline style is two parallel bars on one side of the location, joined back to it
 * by a short stub. The orientation picks which side the bars are on.
 */
using SCHInterfaces;
using Rt_Schematic;
using rt_basic;
using Rt_Util;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class SpliceObjectDrawGraphObject : LabelDrawGraphObject
    {
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            var splice = graphicalObject.DrawObj as ISchSplice;
            if (splice == null)
                return;

            var style = splice.GetState_Style();
            var location = splice.GetState_Location();
            var locX = location.X;
            var locY = location.Y;

            // Styles other than circle and inline draw nothing.
            switch (style)
            {
                case TSpliceObjectStyle.ECircle:
                    DrawCircleSplice(context, splice, locX, locY);
                    break;
                case TSpliceObjectStyle.EInLine:
                    DrawInlineSplice(context, splice, splice.GetState_Orientation(), locX, locY);
                    break;
            }
        }


        /// <summary>
        /// A filled dot of size 300000 at the location, in the splice's colour.
        /// </summary>
        private void DrawCircleSplice(ISchPainterContext context, ISchSplice spliceObj, int x, int y)
        {
            var brush = GetBrushInfo(context, spliceObj.GetState_Color());
            FillCircle(context, brush, x, y, 300000);
        }

        /// <summary>
        /// The bars are 2000000 long, at 500000 and 1500000 from the location, at right angles to
        /// the stub.
        /// </summary>
        private void DrawInlineSplice(ISchPainterContext context, ISchSplice spliceObj, TRotationBy90 orientation, int x, int y)
        {
            var pen = GetPenInfo(context, spliceObj.GetState_Color(), 100000);
            const int len1 = 1000000;
            const int len2 = len1 / 2;
            const double len3 = (double)(len1) * 1.5;

            // Default (no rotation, or any other value) puts the bars to the right; e180 puts them
            // left, e90 above (+Y) and e270 below.
            switch (orientation)
            {
                case TRotationBy90.e180:
                    DrawLine(context, pen, x - len2, y + len1, x - len2, y - len1);
                    DrawLine(context, pen, x - len3, y + len1, x - len3, y - len1);
                    break;

                case TRotationBy90.e270:
                    DrawLine(context, pen, x - len1, y - len2, x + len1, y - len2);
                    DrawLine(context, pen, x - len1, y - len3, x + len1, y - len3);
                    break;

                case TRotationBy90.e90:
                    DrawLine(context, pen, x - len1, y + len2, x + len1, y + len2);
                    DrawLine(context, pen, x - len1, y + len3, x + len1, y + len3);
                    break;

                default:
                    DrawLine(context, pen, x + len2, y + len1, x + len2, y - len1);
                    DrawLine(context, pen, x + len3, y + len1, x + len3, y - len1);
                    break;
            }

            // Stub end point: the middle of the nearer bar, 500000 from the location on the same
            // side as the bars.
            int px, py;
            switch (orientation)
            {
                case TRotationBy90.e180:
                    px = x - len2;
                    py = y;
                    break;

                case TRotationBy90.e90:
                    px = x;
                    py = y + len2;
                    break;

                case TRotationBy90.e270:
                    px = x;
                    py = y - len2;
                    break;

                default:
                    px = x + len2;
                    py = y;
                    break;
            }

            // The stub joins the location to the first bar; the second bar stands free beyond it.
            DrawLine(context, pen, x, y, px, py);
        }

    }
}
