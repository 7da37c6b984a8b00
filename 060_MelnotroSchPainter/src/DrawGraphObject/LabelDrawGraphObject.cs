/*
 * Paints a schematic label: its main text, an optional superscript in parentheses, and an optional
 * second text showing the raw text when it differs from the displayed text. The location helpers
 * choose a corner of the label's own bounding rectangle from its orientation and from whether
 * strings are shown rotated. HitTest adds in-place-editing behaviour on top of the hit tester's
 * result. DrawError draws a zig-zag beside the edge that matches the orientation. HasVariants
 * flags labels whose text begins with '=' during multi-variant export.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Rt_Schematic;
using rt_basic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
public class LabelDrawGraphObject : DrawGraphObjectBase {
    /// <summary>
    /// This is how far the error zig-zag is offset from the bounding rectangle's edge, in the units
    /// of that rectangle.
    /// </summary>
    private const int ErrorDisplacementUnit = 100000;

    /// <summary>
    /// Picks the text anchor from the bounding rectangle. With rotated display, 0 gives top-left,
    /// 90 top-right, 180 bottom-right and any other value bottom-left. With unrotated display, 0
    /// and 180 give top-left and 90 and 270 give top-right. An orientation outside these keeps the
    /// label's own location.
    /// </summary>
    protected Point GetJustifiedLocation(ISchPainterContext context, ILabel label) {
        var location = label.GetState_Location();
        Rectangle bounds = TCoordRectHelper.ToRectangle(label.GetState_OwnBoundingRectangle());
        TRotationBy90 orientation = label.GetState_Orientation();

        if (context.Preferences.Get_DisplayStringsAsRotated())
        {
            switch (orientation)
            {
                case TRotationBy90.eRotate0:
                    location.X = bounds.Left;
                    location.Y = bounds.Top;
                    break;
                case TRotationBy90.eRotate90:
                    location.X = bounds.Right;
                    location.Y = bounds.Top;
                    break;
                case TRotationBy90.eRotate180:
                    location.X = bounds.Right;
                    location.Y = bounds.Bottom;
                    break;
                default:
                    location.X = bounds.Left;
                    location.Y = bounds.Bottom;
                    break;
            }
        }
        else if (orientation is TRotationBy90.eRotate0 or TRotationBy90.eRotate180)
        {
            location.X = bounds.Left;
            location.Y = bounds.Top;
        }
        else if (orientation is TRotationBy90.eRotate90 or TRotationBy90.eRotate270)
        {
            location.X = bounds.Right;
            location.Y = bounds.Top;
        }

        return new Point(location.X, location.Y);
    }

    /// <summary>
    /// Finds the anchor for the raw-text string; without an owner document the label's location is
    /// returned unchanged. With rotated display, 0, 90, 180 and 270 use top-left, bottom-left,
    /// bottom-right and top-right. With unrotated display, 0 and 180 use top-left and 90 and 270
    /// use bottom-left.
    /// </summary>
    private Point CalculateDisplayNameSpecialStringLocation(ISchPainterContext context, ILabel label, FontInfo font) {
        TLocation location = label.GetState_Location();
        Point result = new(location.X, location.Y);
        if (context.DrawProperties.OwnerDocument == null) {
            return result;
        }

        Size size = MeasureString(context, (string)label.GetState_Text(), font);
        Basic.TCoordRect bounds = label.GetState_OwnBoundingRectangle();
        TRotationBy90 orientation = label.GetState_Orientation();

        if (context.DrawProperties.DisplayStringsAsRotated) {
            switch (orientation) {
                case TRotationBy90.eRotate0:
                    result.X = bounds.Left;
                    result.Y = bounds.Top;
                    break;
                case TRotationBy90.eRotate90:
                    result.X = bounds.Left;
                    result.Y = bounds.Bottom;
                    break;
                case TRotationBy90.eRotate180:
                    result.X = bounds.Right;
                    result.Y = bounds.Bottom;
                    break;
                case TRotationBy90.eRotate270:
                    result.X = bounds.Right;
                    result.Y = bounds.Top;
                    break;
            }
        } else if (orientation == TRotationBy90.eRotate0 || orientation == TRotationBy90.eRotate180) {
            result.X = bounds.Left;
            result.Y = bounds.Top;
        } else if (orientation == TRotationBy90.eRotate90 || orientation == TRotationBy90.eRotate270) {
            result.X = bounds.Left;
            result.Y = bounds.Bottom;
        }

        return result;
    }

    /// <summary>
    /// Places the superscript away from the bounding rectangle by the measured text size; without
    /// an owner document the label's location is returned. For example, rotation 0 with Right 1000,
    /// Top 500 and a 40 by 20 text gives (960, 480).
    /// </summary>
    private Point CalculateSuperScriptLocation(ISchPainterContext context, ILabel label, FontInfo font) {
        TLocation location = label.GetState_Location();
        Point result = new(location.X, location.Y);
        if (context.DrawProperties.OwnerDocument == null) {
            return result;
        }

        // The size is measured on the superscript string as stored, before DrawSuperscript wraps
        // it in parentheses.
        Size size = MeasureString(context, (string)label.GetState_SuperScriptDisplayString(), font);
        Size doubleSize = new Size(size.Width, size.Height);
        Basic.TCoordRect bounds = label.GetState_OwnBoundingRectangle();
        TRotationBy90 orientation = label.GetState_Orientation();

        // With rotated display, 0 and 270 move left from Right while 90 and 180 move right from
        // Left. Likewise, 0 and 90 sit above Top while 180 and 270 sit below Bottom.
        if (context.DrawProperties.DisplayStringsAsRotated) {
            switch (orientation) {
                case TRotationBy90.eRotate0:
                    result.X = bounds.Right - doubleSize.Width;
                    result.Y = bounds.Top - doubleSize.Height;
                    break;
                case TRotationBy90.eRotate90:
                    result.X = bounds.Left + doubleSize.Width;
                    result.Y = bounds.Top - doubleSize.Height;
                    break;
                case TRotationBy90.eRotate180:
                    result.X = bounds.Left + doubleSize.Width;
                    result.Y = bounds.Bottom + doubleSize.Height;
                    break;
                case TRotationBy90.eRotate270:
                    result.X = bounds.Right - doubleSize.Width;
                    result.Y = bounds.Bottom + doubleSize.Height;
                    break;
            }
        } else if (orientation == TRotationBy90.eRotate0 || orientation == TRotationBy90.eRotate180) {
            result.X = bounds.Right - doubleSize.Width;
            result.Y = bounds.Top - doubleSize.Height;
        } else if (orientation == TRotationBy90.eRotate90 || orientation == TRotationBy90.eRotate270) {
            result.X = bounds.Left + doubleSize.Width;
            result.Y = bounds.Top - doubleSize.Height;
        }

        return result;
    }

    /// <summary>
    /// Draws only if the label allows a superscript, the display string is non-empty and an owner
    /// document exists. The text "A" is drawn as "(A)", in the label colour passed through
    /// ModifyColor with 70 against the document area colour.
    /// </summary>
    protected void DrawSuperscript(ISchPainterContext context, ILabel label) {
        if (label.CanDisplaySuperScript()) {
            string text = label.GetState_SuperScriptDisplayString();
            if (!string.IsNullOrEmpty(text)) {
                if (context.DrawProperties.OwnerDocument != null) {
                    text = "(" + text + ")";
                    Color textColor = ColorManager.FromDelphiColor(label.GetState_Color());
                    textColor = ColorManager.ModifyColor(70, textColor, context.DrawProperties.DocumentAreaColor);

                    int fontId = label.GetState_SuperscriptFontId();
                    FontInfo f = GetFontInfo(context, fontId);
                    Point position = this.CalculateSuperScriptLocation(context, label, f);
                    DrawSingleLineText(context, position.X, position.Y, text, f, GetBrushInfo(context, textColor), TextAlignment.Bottom, label.GetState_DrawOrientation(), true);
                }
            }
        }
    }

    /// <summary>
    /// Draws the label's raw text using the superscript font id. Its colour is passed through
    /// ModifyColor with 65 against the document area colour. Empty text draws nothing, and with no
    /// owner document the position falls back to the label location.
    /// </summary>
    protected void DrawDisplayNameSpecialString(ISchPainterContext context, ILabel label) {
        string text = label.GetState_Text();
        if (string.IsNullOrEmpty(text)) {
            return;
        }

        Color textColor = ColorManager.FromDelphiColor(label.GetState_Color());
        textColor = ColorManager.ModifyColor(65, textColor, context.DrawProperties.DocumentAreaColor);

        int fontId = label.GetState_SuperscriptFontId();
        FontInfo f = GetFontInfo(context, fontId);
        Point position = this.CalculateDisplayNameSpecialStringLocation(context, label, f);
        DrawSingleLineText(context, position.X, position.Y, text, f, GetBrushInfo(context, textColor), TextAlignment.Bottom, label.GetState_DrawOrientation(), true);
    }

    public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not ILabel label) {
            return;
        }

        Point justifiedLocation = GetJustifiedLocation(context, label);
        // A null display string becomes empty, so the length check and the '=' test below still
        // work.
        string displayString = label.GetState_DisplayString() ?? string.Empty;

        Color drawColor = ColorManager.FromDelphiColor(label.GetState_Color());
        bool skipTextDraw = false;

        // A hovered label with a URL is lightened by 80. Otherwise, a display string starting with
        // '=' takes the empty-value text colour and is marked to be skipped.
        if (label.GetState_IsMouseOver() && !string.IsNullOrEmpty(label.GetState_Url())) {
            drawColor = ColorManager.ApplyLight(drawColor, 80);
        } else if (displayString.Length > 0 && displayString[0] == '=') {
            drawColor = ColorManager.FromDelphiColor(context.Preferences.Get_EmptyValueTextColor());
            skipTextDraw = true;
        }

        // The skip applies only to metafile output; on screen an '=' string is still drawn, in the
        // empty-value colour.
        if (!skipTextDraw || !context.Settings.IsMetaFile) {
            FontInfo font = GetFontInfo(context, label.GetState_FontId());
            DrawSingleLineText(context, justifiedLocation.X, justifiedLocation.Y, displayString, font, GetBrushInfo(context, drawColor), TextAlignment.Bottom, label.GetState_DrawOrientation(), true);
        }

        // DrawSuperscript is attempted only when a superscript string exists, and it then applies
        // its own checks.
        if (!string.IsNullOrEmpty(label.GetState_SuperscriptString())) {
            DrawSuperscript(context, label);
        }

        // The raw text is added only when the preference is on, it differs from the display
        // string, and output is not a metafile.
        if (context.Preferences.Get_DisplayNameSpecialString() && !string.Equals(displayString, label.GetState_Text()) && !context.Settings.IsMetaFile) {
            DrawDisplayNameSpecialString(context, label);
        }
    }

    public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y) {
        if (graphObject.DrawObj is not ILabel label) {
            return THitTestResult.Unused;
        }

        // The hit tester's result is the default answer.
        var hitResult = hitTester.GetState_HitTestResult(graphObject.DrawObj, x, y);
        // For a selected label under in-place editing, any hit becomes MovableOutsideSheet. If
        // shift-to-select is required and the label's object id is in the shift set, this happens
        // only while Shift is held; otherwise Shift does not matter.
        if (label.GetState_Selection() && context.Preferences.Get_RunInPlaceEditing() && hitResult != THitTestResult.Unused) {
            bool isEssentialConditionsMet = context.Preferences.Get_MustHoldShiftToSelect() && context.Preferences.Get_HoldShiftToSelectObjectSet().ContainsValue(label.GetState_ObjectId());
            if (!isEssentialConditionsMet || ShiftPressed()) {
                return THitTestResult.MovableOutsideSheet;
            }
        }

        return hitResult;
    }

    public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        Basic.TCoordRect r = graphicalObject.OwnBoundingRectangle;
        PenInfo pen = GetGuideLinePenInfo(context, graphicalObject);
        // The guide rectangle is the label's own bounding rectangle.
        DrawRectangle(context, pen, r.Left, r.Top, r.Right, r.Bottom);
    }

    public override void DrawError(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not ILabel label) {
            return;
        }

        Color errorColor = GetErrorColorForObject(graphicalObject, context);
        Basic.TCoordRect r = graphicalObject.OwnBoundingRectangle;
        // The zig-zag is offset by ErrorDisplacementUnit from one edge. For 0 it is Bottom minus
        // the unit, for 90 Right plus it, for 180 Top plus it, and for 270 Left minus it. For
        // example, Bottom 500000 with rotation 0 gives y 400000.
        switch (label.GetState_Orientation()) {
            case TRotationBy90.eRotate0:
                DrawZigZag(context, r.Left, r.Bottom - ErrorDisplacementUnit, r.Right, r.Bottom - ErrorDisplacementUnit, errorColor);
                break;
            case TRotationBy90.eRotate90:
                DrawZigZag(context, r.Right + ErrorDisplacementUnit, r.Bottom, r.Right + ErrorDisplacementUnit, r.Top, errorColor);
                break;
            case TRotationBy90.eRotate180:
                DrawZigZag(context, r.Left, r.Top + ErrorDisplacementUnit, r.Right, r.Top + ErrorDisplacementUnit, errorColor);
                break;
            case TRotationBy90.eRotate270:
                DrawZigZag(context, r.Left - ErrorDisplacementUnit, r.Bottom, r.Left - ErrorDisplacementUnit, r.Top, errorColor);
                break;
        }
    }

    /// <summary>
    /// Applies only during multi-variant export. "=Value" counts, but empty text, whitespace or
    /// text not starting with '=' does not.
    /// </summary>
    protected override bool HasVariants(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (!context.Settings.IsMultiVariantExport) {
            return false;
        }

        if (graphicalObject.DrawObj is not ILabel label) {
            return false;
        }

        string text = label.GetState_Text();
        return !string.IsNullOrWhiteSpace(text) && text.StartsWith("=");
    }
}
}
