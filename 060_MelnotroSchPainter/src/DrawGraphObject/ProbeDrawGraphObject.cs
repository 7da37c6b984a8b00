/*
 * Draws a probe marker as a short diagonal pointer from the probe's location: a thin stem and a
 * thicker head, with a shadow copy offset behind them. The rotation picks which diagonal quadrant
 * the pointer goes into. The color depends on whether it is a simulation probe and, if not,
 * whether its value text is empty.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    internal class ProbeDrawGraphObject : ParameterSetDrawGraphObject
    {
        /// <summary>
        /// Unit step of the pointer: its lengths are multiples of this, and it also sets how far
        /// the shadow is shifted.
        /// </summary>
        private const int Mark = 100000;

        public override void DoDraw( DrawObjectInfo graphicalObject, ISchPainterContext context )
        {
            if ( !(graphicalObject.DrawObj is IProbe probe) )
            {
                return;
            }

            // Nothing is drawn when rendering to a metafile with probes turned off in preferences,
            // or when there is no owner document.
            if ( context.Settings.IsMetaFile &&
                 !context.Preferences.Get_Metafile_Probes() )
            {
                return;
            }

            if ( context.DrawProperties.OwnerDocument == null )
            {
                return;
            }

            TRotationBy90 rotation = probe.GetState_Orientation();

            // Signs by rotation: 0 gives (+, +), 90 gives (-, +), 180 gives (-, -) and 270 gives
            // (+, -).
            int xSign;
            if ( rotation == TRotationBy90.eRotate0 || rotation == TRotationBy90.eRotate270 )
            {
                xSign = Mark;
            }
            else
            {
                xSign = -Mark;
            }

            int ySign;
            if ( rotation == TRotationBy90.eRotate0 || rotation == TRotationBy90.eRotate90 )
            {
                ySign = Mark;
            }
            else
            {
                ySign = -Mark;
            }

            Color pColor;
            if ( probe.IsSimulationProbe() )
            {
                pColor = ColorManager.FromDelphiColor( probe.GetState_Color() );
            }
            else if ( string.IsNullOrEmpty( probe.GetState_ValueDisplay().GetState_Text() ) )
            {
                pColor = ColorManager.Probe;
            }
            else
            {
                pColor = ColorManager.Directive;
            }

            Color backColor = context.DrawProperties.DocumentAreaColor;
            // The shadow is built from the probe color and the document background before both
            // colors go through GetDrawingColorForObject, so it derives from the unadjusted probe
            // color.
            Color shadow = ColorManager.ModifyColor( 75, ColorManager.ColorSplit( pColor, ColorManager.ShadowBase, 0.2 ), backColor );

            pColor = GetDrawingColorForObject( graphicalObject, context, pColor );
            shadow = GetDrawingColorForObject( graphicalObject, context, shadow );

            Point pt = probe.GetState_Location().ToPoint();

            // The shadow is drawn first so the colored pointer covers it. It is shifted +Mark in x
            // and -Mark in y, and the head's far end is shifted twice that.
            PenInfo pen1 = GetPenInfo( context, shadow, 0 );
            PenInfo pen2 = GetPenInfo( context, shadow, 200000 );
            int offset = Mark;
            DrawLine( context, pen1, pt.X, pt.Y, pt.X + xSign * 6 + offset, pt.Y + ySign * 6 - offset );
            DrawLine( context, pen2, pt.X + (xSign * 5) + offset, pt.Y + (ySign * 5) - offset, pt.X + xSign * 10 + offset * 2, pt.Y + ySign * 10 - offset * 2 );

            PenInfo pen1Color = GetPenInfo( context, pColor, 0 );
            PenInfo pen2Color = GetPenInfo( context, pColor, 200000 );

            // The thin segment runs to 6 steps and the 200000-wide segment from 5 to 10 steps, so
            // they overlap by one step. Rotation 0 at (0, 0): thin to (600000, 600000), thick from
            // (500000, 500000) to (1000000, 1000000).
            DrawLine( context, pen1Color, pt.X, pt.Y, pt.X + xSign * 6      , pt.Y + ySign * 6 );
            DrawLine( context, pen2Color, pt.X + xSign * 5, pt.Y + ySign * 5, pt.X + xSign * 10     , pt.Y + ySign * 10 );
        }
    }
}
