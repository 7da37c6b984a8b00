/*
 * Draws parameter text and supplies layout and variant hints for parameters. DoDraw skips hidden
 * parameters and the "<no parameter>" placeholder, picks a color (lightened for a hovered link, or
 * the empty-value preference color for text starting with '='), draws the text, then any
 * superscript and the optional display-name string. GetClosestCorners anchors a parameter owned by
 * a wire to the middle of the wire's longest segment. HasVariants reports '='-prefixed raw text
 * only during multi-variant export.
 */
using System;
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.DrawGraphObject.Primitives;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class SchParameterDrawGraphObject : ComplexTextDrawGraphObject
    {
        /// <summary>
        /// Drawing of parameter.
        /// </summary>
        /// <param name="graphicalObject">Object with information about drawing object.</param>
        /// <param name="context">Painter object.</param>
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            ISchParameter param = graphicalObject.DrawObj as ISchParameter;
            if (param == null)
                return;
            if (param.GetState_IsHidden())
                return;
            // A null display string becomes empty so the comparisons and the first-character check
            // below cannot fail.
            string text = param.GetState_DisplayString() ?? string.Empty;
            if (string.CompareOrdinal(text, "<no parameter>") == 0)
                return;

            Color color = GetDrawingColorForObject(graphicalObject, context, ColorManager.FromDelphiColor(param.GetState_DisplayColor()));
            var location = GetJustifiedLocation(context, param);
            var isWarning = false;
            // The hover check comes first: a hovered parameter with a URL gets the lightened color
            // and is not flagged as a warning, even when its text starts with '='.
            if (param.GetState_IsMouseOver() && !string.IsNullOrEmpty(param.GetState_Url()))
                color = ColorManager.ApplyLight(color, 80);
            else if (text.Length > 0 && text[0] == '=')
            {
                color = ColorManager.FromDelphiColor(context.Preferences.Get_EmptyValueTextColor());
                isWarning = true;
            }
                
            if (!isWarning 
                || !context.Settings.IsMetaFile) // skip drawing the unresolved parameter when creating a metafile
            {
                FontInfo font = GetFontInfo(context, param.GetState_DisplayFontId());
                DrawSingleLineText(context, location.X, location.Y, text, font, GetBrushInfo(context, color, true), TextAlignment.Bottom, param.GetState_DrawOrientation());
            }

            // The superscript is drawn even when the warning text itself was skipped for a
            // metafile.
            if (!string.IsNullOrEmpty(param.GetState_SuperscriptString()))
                DrawSuperscript(context, param);

            // Draw Parameter Name for special ParameterType (if enabled)
            if (context.Preferences.Get_DisplayNameSpecialString()
                && !string.Equals(text, param.GetState_Text()) 
                && !context.Settings.IsMetaFile)
                DrawDisplayNameSpecialString(context, param);
        }

        /// <summary>
        /// Finds the longest wire segment, keeping the first one on ties, and anchors to its
        /// midpoint. For vertices (0,0), (100,0) and (100,300), segment 2 is longest (300), so the
        /// center is (100,150). A parameter whose container is not a wire uses the base placement.
        /// </summary>
        protected override bool GetClosestCorners(DrawObjectInfo graphicalObject, ISchPainterContext context, out Point location1, out Point location2)
        {
            if (graphicalObject.DrawObj.GetState_Container() is IWire wire)
            {
                int verticesCount = wire.GetState_VerticesCount();
                double longestLength = 0;
                int startIndex = 0;
                for (int i = 1; i < verticesCount; i++)
                {
                    double length = GeometryUtils.CalculateDistance(wire.GetState_Vertex(i).ToPoint(), wire.GetState_Vertex(i + 1).ToPoint());
                    if (length > longestLength)
                    {
                        longestLength = length;
                        startIndex = i;
                    }
                }

                Point center = GeometryUtils.CalculateCenter(wire.GetState_Vertex(startIndex).ToPoint(), wire.GetState_Vertex(startIndex + 1).ToPoint());
                // A 1x1 rectangle stands in for the anchor point, so the closest-corner helper can
                // compare two rectangles.
                Utils.GetClosestCorners(graphicalObject.NonAccessibleChildrenBounds, new Rectangle(center.X, center.Y, 1, 1), out location1, out location2);
                return true;
            }
            return base.GetClosestCorners(graphicalObject, context, out location1, out location2);
        }

        /// <summary>
        /// Checks the raw GetState_Text rather than the display string, and returns false outside
        /// multi-variant export.
        /// </summary>
        protected override bool HasVariants(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            if (!context.Settings.IsMultiVariantExport
                || !(graphicalObject.DrawObj is ISchParameter param))
            {
                return false;
            }

            var text = param.GetState_Text();
            // Null or blank text returns false; otherwise only a leading '=' counts.
            return !string.IsNullOrWhiteSpace(text) && text.StartsWith("=");
        }
    }
}
