/*
 * Draws a schematic power port: a stem runs from the object's location in one of four 90-degree
 * directions, a style-specific symbol sits at or beyond the stem's end, and the net name is drawn
 * if enabled. DoDraw works out the stem length from the style and the stem end from the
 * orientation. It then draws the symbol, which for some styles pulls the stem end back so the stem
 * stops at the symbol's near edge. Next it calls DisplayName, and it draws the stem last.
 * DisplayName reuses the same length and style to push the label past the symbol. DrawGuideLines
 * adds a rectangle around the object's child bounds to the inherited guide lines.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    /// <summary>
    /// Label drawing helpers (font lookup, string measuring, overlined text) come from the base
    /// class. All distances below are in the same coordinate units as the object's location.
    /// </summary>
    public class PowerObjectDrawGraphObject : LabelDrawGraphObject
    {
        // # 0 - Circle style.
        // # 1 - Arrow 1 style.
        // # 2 - Bar style.
        // # 3 - Wave style.
        // # 4 - Power Ground Style.
        // # 5 - Signal Ground Style.
        // # 6 - Earth Style.
        // # 7 - Arrow2 style.
        // # 8 - Agnd style.
        // #9 - Digital gnd style
        // #10 - altgnd style

        private const int LINE = 300000;
        /// <summary>
        /// LINE_WIDE sizes and spaces the two arcs of the wave symbol and is how far that style
        /// pulls its stem back. LINE, just above, is the spacing between the four power-ground
        /// bars.
        /// </summary>
        private const int LINE_WIDE = 400000;
        /// <summary>
        /// LINE_POWER is the circle radius and the arrow half-width; arrow strokes reach back 2 *
        /// LINE_POWER from the stem end.
        /// </summary>
        private const int LINE_POWER = 300000;

        /// <summary>
        /// True for the styles whose label must clear a symbol drawn beyond the stem end. eAltGnd
        /// is not in this set, so DisplayName offsets its label by the stem length alone.
        /// </summary>
        private bool IsGroundTypeStyle( TPowerObjectStyle style )
        {
            return style == TPowerObjectStyle.ePowerGround
                || style == TPowerObjectStyle.eSignalGround
                || style == TPowerObjectStyle.eEarth
                || style == TPowerObjectStyle.ePowerGndAlt
                || style == TPowerObjectStyle.eDigitalGnd;
        }

        /// <summary>
        /// Places the display string past the symbol. powerLen is the stem length DoDraw computed,
        /// and the label's distance from the location grows with the depth of the ground symbol so
        /// the text does not overlap it.
        /// </summary>
        private void DisplayName( ISchPainterContext context, ISchPowerObject powerObj, int powerLen, TPowerObjectStyle style, TRotationBy90 orientation )
        {
            TLocation ploc = powerObj.GetState_Location();
            int x = ploc.X;
            int y = ploc.Y;
            TextAlignment alignment = TextAlignment.Bottom;

            int offset;
            if ( IsGroundTypeStyle( style ) )
            {
                // Worked values: eDigitalGnd with its 1600000 stem gives 2800000, clearing the
                // 1200000 circle around the stem end. ePowerGndAlt gives 2400000, which is its
                // last bar at len + 800000. The other ground styles use 2 * len, i.e. 2000000 for
                // the usual stem, which is where the signal-ground and earth symbols end.
                if ( style == TPowerObjectStyle.eDigitalGnd )
                {
                    offset = powerLen + 1200000;
                }
                else if ( style == TPowerObjectStyle.ePowerGndAlt )
                {
                    offset = powerLen + 800000;
                }
                else
                {
                    offset = 2 * powerLen;
                }
            }
            else
            {
                // Non-ground styles, eAltGnd included, put the label at the stem end itself.
                offset = powerLen;
            }

            string s = powerObj.GetState_DisplayString();

            int fId = powerObj.GetState_FontId();
            // Font id 0 means the object has no font of its own, so the horizontal system font
            // from the painter settings is used.
            if ( fId == 0 )
            {
                fId = context.Settings.HorizontalSysFontId;
            }
            FontInfo fInfo = GetFontInfo( context, fId );

            switch ( orientation )
            {
                // Horizontal orientations put the text 200000 beyond the offset and shift y by
                // half the measured text height, so the string is level with the stem. At 180 the
                // text is right-aligned, so it grows away from the symbol toward -x.
                case TRotationBy90.eRotate180:
                    alignment = TextAlignment.Right | TextAlignment.Bottom;
                    x -= offset + 200000;
                    y -= MeasureString( context, s, fInfo ).Height / 2;
                    break;
                // Vertical orientations center the text on the stem's axis and move only along y:
                // 90 toward +y, 270 toward -y.
                case TRotationBy90.eRotate90:
                    alignment = TextAlignment.Center | TextAlignment.Bottom;
                    y += offset;
                    break;
                case TRotationBy90.eRotate270:
                    alignment = TextAlignment.Center;
                    y -= offset;
                    break;
                case TRotationBy90.eRotate0:
                    alignment = TextAlignment.Bottom;
                    x += offset + 200000;
                    y -= MeasureString( context, s, fInfo ).Height / 2;
                    break;
            }

            // The stored color is in Delphi color format and is converted before drawing.
            Color color = ColorManager.FromDelphiColor( powerObj.GetState_Color() );

            DrawTextWithOverline( context, x, y, s, fInfo, color, alignment );
        }


        /// <summary>
        /// Order matters here: symbol first, then label, then the stem last, because several symbol
        /// branches move x2/y2 to shorten the stem. Objects that are not power objects are ignored.
        /// </summary>
        public override void DoDraw( DrawObjectInfo graphicalObject, ISchPainterContext context )
        {
            if ( !(graphicalObject.DrawObj is ISchPowerObject powerObj) )
            {
                return;
            }

            bool isBusObject = powerObj.IsBusObject();
            TPowerObjectStyle style = powerObj.GetState_Style();

            int len;
            // The alt and digital ground styles get a longer stem of 1600000, and eAltGnd gets a
            // further 400000 (2000000 in total); every other style uses 1000000.
            if ( style == TPowerObjectStyle.ePowerGndAlt ||
                 style == TPowerObjectStyle.eDigitalGnd ||
                 style == TPowerObjectStyle.eAltGnd )
            {
                len = 1600000;
            }
            else
            {
                len = 1000000;
            }

            if ( style == TPowerObjectStyle.eAltGnd )
            {
                len += 400000;
            }

            // (x1, y1) is the stem start and (x2, y2) the stem end, len away in the rotation
            // direction. Any orientation other than 180, 90 or 270 falls to the +x case.
            TLocation ploc = powerObj.GetState_Location();
            int x1 = ploc.X;
            int y1 = ploc.Y;

            int x2, y2;
            TRotationBy90 orientation = powerObj.GetState_Orientation();
            switch ( orientation )
            {
                case TRotationBy90.eRotate180:
                    x2 = x1 - len;
                    y2 = y1;
                    break;
                case TRotationBy90.eRotate90:
                    x2 = x1;
                    y2 = y1 + len;
                    break;
                case TRotationBy90.eRotate270:
                    x2 = x1;
                    y2 = y1 - len;
                    break;
                default:
                    x2 = x1 + len;
                    y2 = y1;
                    break;
            }

            // There are three pens. A width-0 pen draws circles and arcs, and a 100000-wide pen
            // draws symbol lines. The stem pen uses the small bus line width for bus objects and
            // is the symbol pen otherwise.
            PenInfo pInfoLine = GetPenInfo( context, powerObj.GetState_Color(), 0 );
            PenInfo pLine = GetPenInfo( context, powerObj.GetState_Color(), 100000 );
            PenInfo pen;
            if ( isBusObject )
            {
                pen = GetPenInfo( context, powerObj.GetState_Color(), SchematicConstants.BusLineWidth[TSize.eSmall] );
            }
            else
            {
                pen = pLine;
            }


            switch ( style )
            {
                // The circle is centered LINE_POWER back from the stem end with radius LINE_POWER,
                // so its far edge touches the stem end; the stem is then pulled back by the full
                // diameter. Example at rotation 0 from x = 0: the stem end is at 1000000, the
                // circle spans 400000 to 1000000, and the stem ends at 400000.
                case TPowerObjectStyle.eCircle:
                    switch ( orientation )
                    {
                        case TRotationBy90.eRotate180:
                            DrawCircle( context, pInfoLine, x2 + LINE_POWER, y2, LINE_POWER );
                            x2 += 600000;
                            break;
                        case TRotationBy90.eRotate90:
                            DrawCircle( context, pInfoLine, x2, y2 - LINE_POWER, LINE_POWER );
                            y2 -= 600000;
                            break;
                        case TRotationBy90.eRotate270:
                            DrawCircle( context, pInfoLine, x2, y2 + LINE_POWER, LINE_POWER );
                            y2 += 600000;
                            break;
                        default:
                            DrawCircle( context, pInfoLine, x2 - LINE_POWER, y2, LINE_POWER );
                            x2 -= 600000;
                            break;
                    }

                    break;

                // Two strokes from the stem end reach 2 * LINE_POWER back and LINE_POWER to each
                // side, forming a V whose point is the stem end. eArrow1 closes the V with a bar
                // across its open side and pulls the stem back to that bar. eArrow2 leaves the
                // stem running to the point.
                case TPowerObjectStyle.eArrow1:
                case TPowerObjectStyle.eArrow2:

                    switch ( orientation )
                    {
                        case TRotationBy90.eRotate180:
                            DrawLine( context, pLine, x2, y2, x2 + 2 * LINE_POWER, y2 + LINE_POWER );
                            DrawLine( context, pLine, x2, y2, x2 + 2 * LINE_POWER, y2 - LINE_POWER );
                            if ( style == TPowerObjectStyle.eArrow1 )
                            {
                                DrawLine( context, pLine, x2 + 2 * LINE_POWER, y2 + LINE_POWER, x2 + 2 * LINE_POWER, y2 - LINE_POWER );
                                x2 += 2 * LINE_POWER;
                            }

                            break;
                        case TRotationBy90.eRotate90:
                            DrawLine( context, pLine, x2, y2, x2 - LINE_POWER, y2 - 2 * LINE_POWER );
                            DrawLine( context, pLine, x2, y2, x2 + LINE_POWER, y2 - 2 * LINE_POWER );
                            if ( style == TPowerObjectStyle.eArrow1 )
                            {
                                DrawLine( context, pLine, x2 - LINE_POWER, y2 - 2 * LINE_POWER, x2 + LINE_POWER, y2 - 2 * LINE_POWER );
                                y2 -= 2 * LINE_POWER;
                            }

                            break;
                        case TRotationBy90.eRotate270:
                            DrawLine( context, pLine, x2, y2, x2 - LINE_POWER, y2 + 2 * LINE_POWER );
                            DrawLine( context, pLine, x2, y2, x2 + LINE_POWER, y2 + 2 * LINE_POWER );
                            if ( style == TPowerObjectStyle.eArrow1 )
                            {
                                DrawLine( context, pLine, x2 - LINE_POWER, y2 + 2 * LINE_POWER, x2 + LINE_POWER, y2 + 2 * LINE_POWER );
                                y2 += 2 * LINE_POWER;
                            }

                            break;
                        default:
                            DrawLine( context, pLine, x2, y2, x2 - 2 * LINE_POWER, y2 + LINE_POWER );
                            DrawLine( context, pLine, x2, y2, x2 - 2 * LINE_POWER, y2 - LINE_POWER );
                            if ( style == TPowerObjectStyle.eArrow1 )
                            {
                                DrawLine( context, pLine, x2 - 2 * LINE_POWER, y2 + LINE_POWER, x2 - 2 * LINE_POWER, y2 - LINE_POWER );
                                x2 -= 2 * LINE_POWER;
                            }

                            break;
                    }

                    break;

                // Two arcs, each spanning 90 degrees, are drawn: one at the stem end and one 2 *
                // LINE_WIDE further back, with angle ranges 180 degrees apart. The stem is then
                // pulled back by LINE_WIDE.
                case TPowerObjectStyle.eWave:
                    switch ( orientation )
                    {
                        case TRotationBy90.eRotate180:
                            DrawArc( context, pInfoLine, x2, y2, LINE_WIDE, LINE_WIDE, 0, 90 );
                            DrawArc( context, pInfoLine, x2 + 2 * LINE_WIDE, y2, LINE_WIDE, LINE_WIDE, 180, 270 );
                            x2 += LINE_WIDE;
                            break;
                        case TRotationBy90.eRotate90:
                            DrawArc( context, pInfoLine, x2, y2, LINE_WIDE, LINE_WIDE, 270, 360 );
                            DrawArc( context, pInfoLine, x2, y2 - 2 * LINE_WIDE, LINE_WIDE, LINE_WIDE, 90, 180 );
                            y2 -= LINE_WIDE;
                            break;
                        case TRotationBy90.eRotate270:
                            DrawArc( context, pInfoLine, x2, y2, LINE_WIDE, LINE_WIDE, 90, 180 );
                            DrawArc( context, pInfoLine, x2, y2 + 2 * LINE_WIDE, LINE_WIDE, LINE_WIDE, 270, 360 );
                            y2 += LINE_WIDE;
                            break;
                        default:
                            DrawArc( context, pInfoLine, x2, y2, LINE_WIDE, LINE_WIDE, 180, 270 );
                            DrawArc( context, pInfoLine, x2 - 2 * LINE_WIDE, y2, LINE_WIDE, LINE_WIDE, 0, 90 );
                            x2 -= LINE_WIDE;
                            break;
                    }

                    break;

                // Draws four bars across the stem: the first at the stem end, each next one LINE
                // further out, with half-lengths 1000000, 700000, 400000 and 100000. Coordinates
                // are built from x1/y1 plus len, which equals the stem end because this style does
                // not move it.
                case TPowerObjectStyle.ePowerGround:

                    switch ( orientation )
                    {
                        case TRotationBy90.eRotate180:
                            DrawLine( context, pLine, x1 - len, y1 + 1000000, x1 - len, y1 - 1000000 );
                            DrawLine( context, pLine, x1 - len - LINE, y1 + 700000, x1 - len - LINE, y1 - 700000 );
                            DrawLine( context, pLine, x1 - len - 2 * LINE, y1 + 400000, x1 - len - 2 * LINE, y1 - 400000 );
                            DrawLine( context, pLine, x1 - len - 3 * LINE, y1 + 100000, x1 - len - 3 * LINE, y1 - 100000 );
                            break;
                        case TRotationBy90.eRotate270:
                            DrawLine( context, pLine, x1 - 1000000, y1 - len, x1 + 1000000, y1 - len );
                            DrawLine( context, pLine, x1 - 700000, y1 - len - LINE, x1 + 700000, y1 - len - LINE );
                            DrawLine( context, pLine, x1 - 400000, y1 - len - 2 * LINE, x1 + 400000, y1 - len - 2 * LINE );
                            DrawLine( context, pLine, x1 - 100000, y1 - len - 3 * LINE, x1 + 100000, y1 - len - 3 * LINE );
                            break;
                        case TRotationBy90.eRotate90:
                            DrawLine( context, pLine, x1 - 1000000, y1 + len, x1 + 1000000, y1 + len );
                            DrawLine( context, pLine, x1 - 700000, y1 + len + LINE, x1 + 700000, y1 + len + LINE );
                            DrawLine( context, pLine, x1 - 400000, y1 + len + 2 * LINE, x1 + 400000, y1 + len + 2 * LINE );
                            DrawLine( context, pLine, x1 - 100000, y1 + len + 3 * LINE, x1 + 100000, y1 + len + 3 * LINE );
                            break;
                        default:
                            DrawLine( context, pLine, x1 + len, y1 + 1000000, x1 + len, y1 - 1000000 );
                            DrawLine( context, pLine, x1 + len + LINE, y1 + 700000, x1 + len + LINE, y1 - 700000 );
                            DrawLine( context, pLine, x1 + len + 2 * LINE, y1 + 400000, x1 + len + 2 * LINE, y1 - 400000 );
                            DrawLine( context, pLine, x1 + len + 3 * LINE, y1 + 100000, x1 + len + 3 * LINE, y1 - 100000 );
                            break;
                    }

                    break;

                // Draws three bars at 0, 400000 and 800000 beyond the stem end, with half-lengths
                // 1000000, 600000 and 200000. eDigitalGnd also draws a 1200000 circle centered on
                // the stem end, which DisplayName's offset accounts for.
                case TPowerObjectStyle.ePowerGndAlt:
                case TPowerObjectStyle.eDigitalGnd:
                    switch ( orientation )
                    {
                        case TRotationBy90.eRotate180:
                            DrawLine( context, pLine, x1 - len, y1 + 1000000, x1 - len, y1 - 1000000 );
                            DrawLine( context, pLine, x1 - len - 400000, y1 + 600000, x1 - len - 400000, y1 - 600000 );
                            DrawLine( context, pLine, x1 - len - 800000, y1 + 200000, x1 - len - 800000, y1 - 200000 );
                            if ( style == TPowerObjectStyle.eDigitalGnd )
                            {
                                DrawCircle( context, pLine, x1 - len, y1, 1200000 );
                            }
                            break;
                        case TRotationBy90.eRotate270:
                            DrawLine( context, pLine, x1 - 1000000, y1 - len, x1 + 1000000, y1 - len );
                            DrawLine( context, pLine, x1 - 600000, y1 - len - 400000, x1 + 600000, y1 - len - 400000 );
                            DrawLine( context, pLine, x1 - 200000, y1 - len - 800000, x1 + 200000, y1 - len - 800000 );
                            if ( style == TPowerObjectStyle.eDigitalGnd )
                            {
                                DrawCircle( context, pLine, x1, y1 - len, 1200000 );
                            }
                            break;
                        case TRotationBy90.eRotate90:
                            DrawLine( context, pLine, x1 - 1000000, y1 + len, x1 + 1000000, y1 + len );
                            DrawLine( context, pLine, x1 - 600000, y1 + len + 400000, x1 + 600000, y1 + len + 400000 );
                            DrawLine( context, pLine, x1 - 200000, y1 + len + 800000, x1 + 200000, y1 + len + 800000 );
                            if ( style == TPowerObjectStyle.eDigitalGnd )
                            {
                                DrawCircle( context, pLine, x1, y1 + len, 1200000 );
                            }
                            break;
                        default:
                            DrawLine( context, pLine, x1 + len, y1 + 1000000, x1 + len, y1 - 1000000 );
                            DrawLine( context, pLine, x1 + len + 400000, y1 + 600000, x1 + len + 400000, y1 - 600000 );
                            DrawLine( context, pLine, x1 + len + 800000, y1 + 200000, x1 + len + 800000, y1 - 200000 );
                            if ( style == TPowerObjectStyle.eDigitalGnd )
                            {
                                DrawCircle( context, pLine, x1 + len, y1, 1200000 );
                            }

                            break;
                    }
                    break;
                // Draws a triangle: a base of half-length len across the stem end and two sides
                // meeting at the point 2 * len from the location. With len 1000000 at rotation 0,
                // the base lies at x1 + 1000000 from y1 - 1000000 to y1 + 1000000, and the tip is
                // at x1 + 2000000.
                case TPowerObjectStyle.eSignalGround:

                    switch ( orientation )
                    {
                        case TRotationBy90.eRotate180:
                            DrawLine( context, pLine, x1 - len, y1 + len, x1 - len, y1 - len );
                            DrawLine( context, pLine, x1 - len, y1 + len, x1 - 2 * len, y1 );
                            DrawLine( context, pLine, x1 - len, y1 - len, x1 - 2 * len, y1 );
                            break;
                        case TRotationBy90.eRotate270:
                            DrawLine( context, pLine, x1 - len, y1 - len, x1 + len, y1 - len );
                            DrawLine( context, pLine, x1 - len, y1 - len, x1, y1 - 2 * len );
                            DrawLine( context, pLine, x1 + len, y1 - len, x1, y1 - 2 * len );
                            break;
                        case TRotationBy90.eRotate90:
                            DrawLine( context, pLine, x1 - len, y1 + len, x1 + len, y1 + len );
                            DrawLine( context, pLine, x1 - len, y1 + len, x1, y1 + 2 * len );
                            DrawLine( context, pLine, x1 + len, y1 + len, x1, y1 + 2 * len );
                            break;
                        default:
                            DrawLine( context, pLine, x1 + len, y1 + len, x1 + len, y1 - len );
                            DrawLine( context, pLine, x1 + len, y1 + len, x1 + 2 * len, y1 );
                            DrawLine( context, pLine, x1 + len, y1 - len, x1 + 2 * len, y1 );
                            break;
                    }

                    break;

                // Draws a bar of half-length len across the stem end, plus three slanted strokes
                // that run another len outward from the bar, each shifted 500000 sideways at its
                // outer end.
                case TPowerObjectStyle.eEarth:

                    switch ( orientation )
                    {
                        case TRotationBy90.eRotate180:
                            DrawLine( context, pLine, x1 - len, y1 + len, x1 - len, y1 - len );
                            DrawLine( context, pLine, x1 - len, y1 - len, x1 - 2 * len, y1 - 500000 );
                            DrawLine( context, pLine, x1 - len, y1 + 0, x1 - 2 * len, y1 + 500000 );
                            DrawLine( context, pLine, x1 - len, y1 + len, x1 - 2 * len, y1 + len + 500000 );
                            break;
                        case TRotationBy90.eRotate270:
                            DrawLine( context, pLine, x1 - len, y1 - len, x1 + len, y1 - len );
                            DrawLine( context, pLine, x1 - len, y1 - len, x1 - len - 500000, y1 - 2 * len );
                            DrawLine( context, pLine, x1, y1 - len, x1 - 500000, y1 - 2 * len );
                            DrawLine( context, pLine, x1 + len, y1 - len, x1 + 500000, y1 - 2 * len );
                            break;
                        case TRotationBy90.eRotate90:
                            DrawLine( context, pLine, x1 - len, y1 + len, x1 + len, y1 + len );
                            DrawLine( context, pLine, x1 - len, y1 + len, x1 - 500000, y1 + 2 * len );
                            DrawLine( context, pLine, x1, y1 + len, x1 + 500000, y1 + 2 * len );
                            DrawLine( context, pLine, x1 + len, y1 + len, x1 + len + 500000, y1 + 2 * len );
                            break;
                        default:
                            DrawLine( context, pLine, x1 + len, y1 + len, x1 + len, y1 - len );
                            DrawLine( context, pLine, x1 + len, y1 - len, x1 + 2 * len, y1 - len - 500000 );
                            DrawLine( context, pLine, x1 + len, y1 + 0, x1 + 2 * len, y1 - 500000 );
                            DrawLine( context, pLine, x1 + len, y1 + len, x1 + 2 * len, y1 + 500000 );
                            break;
                    }
                    break;
                // Every remaining style gets a single bar across the stem end, drawn with the stem
                // pen so it matches bus width: half-length 800000 for eAltGnd, 500000 otherwise.
                default:
                    if ( style == TPowerObjectStyle.eAltGnd )
                    {
                        switch ( orientation )
                        {
                            case TRotationBy90.eRotate180:
                                DrawLine( context, pen, x1 - len, y1 + 800000, x1 - len, y1 - 800000 );
                                break;
                            case TRotationBy90.eRotate270:
                                DrawLine( context, pen, x1 - 800000, y1 - len, x1 + 800000, y1 - len );

                                break;
                            case TRotationBy90.eRotate90:
                                DrawLine( context, pen, x1 - 800000, y1 + len, x1 + 800000, y1 + len );
                                break;
                            default:
                                DrawLine( context, pen, x1 + len, y1 + 800000, x1 + len, y1 - 800000 );

                                break;
                        }
                    }
                    else
                    {
                        switch ( orientation )
                        {
                            case TRotationBy90.eRotate180:
                                DrawLine( context, pen, x1 - len, y1 + 500000, x1 - len, y1 - 500000 );
                                break;
                            case TRotationBy90.eRotate270:
                                DrawLine( context, pen, x1 - 500000, y1 - len, x1 + 500000, y1 - len );

                                break;
                            case TRotationBy90.eRotate90:
                                DrawLine( context, pen, x1 - 500000, y1 + len, x1 + 500000, y1 + len );
                                break;
                            default:
                                DrawLine( context, pen, x1 + len, y1 + 500000, x1 + len, y1 - 500000 );

                                break;
                        }
                    }

                    break;
            }

            // The label is given len, so the style-dependent stem length carries into its offset.
            if ( powerObj.GetState_ShowNetName() )
            {
                DisplayName( context, powerObj, len, style, orientation );
            }

            // Drawn after the symbol so it uses the possibly shortened end; ploc is the same point
            // as (x1, y1).
            DrawLine( context, pen, ploc.X, ploc.Y, x2, y2 );
        }

        /// <summary>
        /// Draws a rectangle around the object's child bounds, using the guide-line pen chosen for
        /// this object, on top of the inherited guide lines.
        /// </summary>
        public override void DrawGuideLines( DrawObjectInfo graphicalObject, ISchPainterContext context )
        {
            base.DrawGuideLines( graphicalObject, context );

            var bounds = graphicalObject.NonAccessibleChildrenBounds;

            PenInfo penInfo = GetGuideLinePenInfo( context, graphicalObject );

            DrawRectangle( context, penInfo, bounds );
        }
    }
}
