/*
 * Draws schematic objects by looking up a drawer for each object id through GraphicsFactory and
 * calling its virtual members, such as Draw, DrawSelection, DrawGuideLines, HitTest and
 * DrawWorkSpace. Export_ToScreen_Show first writes blended colors and inherited thickening onto
 * the object and the shared settings, calls Draw, and restores both in finally blocks. Draw may
 * also apply override colors, then hands off to DrawGroup or DrawGroupForVariant. These open a
 * child draw group where InternalDraw draws the shape, hot spots, error marks and junctions in
 * that order. Protected helpers pass primitives to context.DrawGroup after adjusting colors for
 * metafile color modes, build dashed lines from solid segments for metafiles, and lay out tabbed,
 * wrapped and overlined text. Object colors go through a blend, mask and physical-view pipeline
 * against the document area color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Input;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using Rt_Schematic;
using Rt_Util;
using rt_basic;
using SCHInterfaces;
using SharpDX.Mathematics.Interop;
using Rect = System.Drawing.Rectangle;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// Default implementation of IDrawGraphObject. Several virtual members are empty or minimal so
    /// derived drawers can replace them, and the protected helpers pass pens, brushes, fonts and
    /// shapes on to context.DrawGroup.
    /// </summary>
    public class DrawGraphObjectBase : IDrawGraphObject
    {
        #region IDrawGraphObject Members

        /// <summary>
        /// Lets the drawer for the document's object id paint the workspace. A null document, or a
        /// null drawer from GraphicsFactory, paints nothing, and the base DrawWorkSpace is empty.
        /// </summary>
        public static void Export_ToScreen_Workspace(ISchPainterContext context, ISchDocument doc)
        {
            if (doc == null)
            {
                return;
            }

            IDrawGraphObject drawObject = GraphicsFactory.GetGraphicalObjectDrawing(doc.GetState_ObjectId());

            drawObject?.DrawWorkSpace(doc, context);
        }


        /// <summary>
        /// Walks up from the object through GetState_GraphicalContainer and stops at the first
        /// object that reports Thickened. An unthickened object inside a thickened container
        /// returns true on the second step. A null argument, or a chain that reaches null without a
        /// thickened member, returns false.
        /// </summary>
        private static bool IsObjectThickened(IGraphicalObject argGrafObject)
        {
            var found = false;

            var grafObject = argGrafObject;
            while (!found && grafObject != null)
            {
                found = grafObject.GetState_Thickened();

                grafObject = grafObject.GetState_GraphicalContainer();
            }

            return found;
        }


        /// <summary>
        /// Draws one object through its type's drawer, showing it in blended colors and with
        /// inherited thickening. Colors come from GetDrawingColorForObject and are written onto the
        /// object only when they differ from its stored ones. The finally block restores them
        /// together with context.Settings.Thickened, so the object and the shared settings are back
        /// to their old values even when Draw throws. ownerDocOverride replaces the context's owner
        /// document for the color decision only.
        /// </summary>
        public static void Export_ToScreen_Show(ISchPainterContext context, DrawObjectInfo graphObject, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw = false, bool backgroundOnly = false,
                                                ISchDocument ownerDocOverride = null)
        {
            if (graphObject == null)
            {
                return;
            }

            var objectId = graphObject.ObjectId;

            IDrawGraphObject drawObject = GraphicsFactory.GetGraphicalObjectDrawing(objectId);
            if (drawObject == null)
            {
                return;
            }

            // In background mode only the area around the sheet is painted and no colors or
            // settings are touched. A DrawObj that is not an ISchDocument reaches
            // DrawAreaAroundSheet as null.
            if (backgroundOnly)
            {
                //Need to ensure that the sheets background is redrawn for each doc that is in document rows view.
                drawObject.DrawAreaAroundSheet(graphObject.DrawObj as ISchDocument, context);
                return;
            }

            // Handles are withheld for a selected sheet or sheet-symbol object, and for any
            // selected object that is not editable in the current view. An unselected object keeps
            // the caller's allowHandles value.
            if (allowHandles && graphObject.Selected && (objectId == TObjectId.eSheetObject || objectId == TObjectId.eSheetSymbolObject || !graphObject.IsEditableInCurrentView(context)))
            {
                allowHandles = false;
            }

            // Captured before anything changes, because the finally block writes these values
            // back.
            uint origColor = graphObject.DrawObj.GetState_Color();
            uint origAreaColor = graphObject.DrawObj.GetState_AreaColor();

            bool isThickened = context.Settings.Thickened;

            // Each color goes from the stored Delphi uint to System.Drawing.Color, through the
            // blend pipeline, and back to uint. The comparisons below then show whether the
            // pipeline changed it, and writes are skipped when it did not.
            uint colorValue = ColorManager.ToDelphiColor(GetDrawingColorForObject(graphObject, context, ColorManager.FromDelphiColor(origColor), ownerDocOverride));
            uint areaColorValue = ColorManager.ToDelphiColor(GetDrawingColorForObject(graphObject, context, ColorManager.FromDelphiColor(origAreaColor), ownerDocOverride));

            try
            {
                // The OR keeps an already-thickened context thickened; otherwise thickening is
                // inherited from the object or any of its containers. isThickened keeps the
                // previous value for the restore.
                context.Settings.Thickened = context.Settings.Thickened || IsObjectThickened(graphObject.DrawObj);

                if (origColor != colorValue)
                {
                    graphObject.DrawObj.SetState_Color(colorValue);
                }
                if (origAreaColor != areaColorValue)
                {
                    graphObject.DrawObj.SetState_AreaColor(areaColorValue);
                }

                bool origEnable = graphObject.EnableDraw;
                // Drawing happens when the object is enabled or the caller asks to ignore
                // EnableDraw. Otherwise nothing is drawn, but the color and thickening restores
                // still run.
                if (origEnable || ignoreEnableDraw)
                {
                    // EnableDraw is forced on only for the length of the Draw call, so the drawer
                    // sees the object as enabled. The inner finally puts the original flag back.
                    if (ignoreEnableDraw == true && origEnable == false)
                    {
                        graphObject.EnableDraw = true;
                    }

                    try
                    {
                        drawObject.Draw(graphObject, context, allowHandles, allowGuideLines, ignoreEnableDraw);
                    }
                    finally
                    {
                        graphObject.EnableDraw = origEnable;
                    }
                }
            }
            finally
            {
                // The restores use the same comparisons as the writes, so a color that was never
                // changed is never written.
                if (origColor != colorValue)
                {
                    graphObject.DrawObj.SetState_Color(origColor);
                }
                if (origAreaColor != areaColorValue)
                {
                    graphObject.DrawObj.SetState_AreaColor(origAreaColor);
                }

                context.Settings.Thickened = isThickened;
            }
        }


        /// <summary>
        /// Draws the children of a container's virtual parameter, on screen only; metafile output
        /// skips it. Children are taken from the first level only, filtered to spatial objects, and
        /// drawn without handles or guide lines.
        /// </summary>
        protected static void DrawVirtualParameters(ISchVirtualParametersContainer virtualParametersContainer, ISchPainterContext context)
        {
            if (context.Settings.IsMetaFile)
            {
                //Not for print/export
                return;
            }

            var virtualParameter = virtualParametersContainer.GetVirtualParameter();
            // GetState_IsHidden is reached through ?., so the value is a nullable bool. Both null
            // (no parameter) and true (hidden) differ from false and return, so only a present,
            // visible parameter goes on.
            if (virtualParameter?.GetState_IsHidden() != false)
            {
                return;
            }

            // A parameter that is not an ISch_BasicContainer becomes null here, and
            // IterateContainer treats null as nothing to iterate.
            IterateContainer(virtualParameter as ISch_BasicContainer, x => Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, x as IGraphicalObject), false, false, false, false), SchematicConstants.SpatialObjectsSet, TIterationDepth.eIterateFirstLevel_OnlyChildren);
        }

        /// <summary>
        /// Returns 75 for a masked or disabled object, the dimming preference for a dimmed one, and
        /// -1 otherwise. The checks run in that order, so an object that is both disabled and
        /// dimmed gets 75.
        /// </summary>
        private static int GetSelectedOnlyBlendLevel(ISchPainterContext context, IGraphicalObject obj, bool isMasked)
        {
            if (isMasked || obj.GetState_Disabled())
            {
                return 75;
            }
            if (obj.GetState_Dimmed())
            {
                return context.Preferences.Get_AF_DimLevel();
            }
            return -1;
        }

        /// <summary>
        /// Per-child callback for Export_ToScreen_SelectedOnly. Children that are not graphical
        /// objects, or are not selected, are skipped; selected ones are drawn with handles and
        /// guide lines allowed.
        /// </summary>
        private static void DrawDocumentSelectedOnly(ISch_BasicContainer container, ISchPainterContext context)
        {
            IGraphicalObject graphObject = container as IGraphicalObject;
            if (graphObject == null)
            {
                return;
            }

            if (!graphObject.GetState_Selection())
            {
                return;
            }

            Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, graphObject), true, true, false, false);
        }

        /// <summary>
        /// True only when the comments service preferences exist and report that schematic comment
        /// threads are shown. A null preferences object gives null through ?., and the == true
        /// comparison turns that into false.
        /// </summary>
        protected static bool GetShowCommentThreads()
        {
            return DXP.Edms.GetCurrentCommentsServicePreferences()?.SchShowCommentThreads() == true;
        }


        /// <summary>
        /// Redraws only the selected top-level objects of a document. The filter starts from the
        /// spatial object ids plus sheet symbols, and adds template objects when the document shows
        /// template graphics. Sheet names are dropped for sheet documents. Iteration stays on the
        /// first level, and DrawDocumentSelectedOnly decides for each child.
        /// </summary>
        public static void Export_ToScreen_SelectedOnly(ISchPainterContext context, ISchDocument doc)
        {
            var container = doc as ISch_BasicContainer;
            if (container == null)
            {
                return;
            }

            var objectSet = new List<TObjectId>(SchematicConstants.SpatialObjects)
            {
                TObjectId.eSheetSymbol
            };
            // Comment and comment-thread objects are added only on screen and only when the
            // preference is on; metafile output never includes them.
            if (context.Settings.IsMetaFile == false && GetShowCommentThreads())
            {
                objectSet.Add(TObjectId.eCommentObject);
                objectSet.Add(TObjectId.eCommentThreadObject);
            }

            if (doc.GetState_ShowTemplateGraphics())
            {
                objectSet.Add(TObjectId.eTemplateObject);
            }

            if (doc.GetState_ObjectId() == TObjectId.eSheetObject)
            {
                // List.Remove returns false without throwing when the id is not in the list.
                objectSet.Remove(TObjectId.eSheetName);
            }

            IterateContainer(container, x => DrawDocumentSelectedOnly(x, context), new TObjectSet(objectSet.ToArray()), TIterationDepth.eIterateFirstLevel);
        }

        /// <summary>
        /// Draws the selection decorations (guide lines and handles) for one object through its
        /// drawer. A null object, or an object id for which the factory returns null, draws
        /// nothing.
        /// </summary>
        public static void Export_ToScreen_Selection(ISchPainterContext context, IGraphicalObject graphObject, bool allowHandles, bool allowGuideLines)
        {
            if (graphObject == null)
            {
                return;
            }

            var objInfo = DrawObjectInfo.GetObjectInfo(context, graphObject);

            GraphicsFactory.GetGraphicalObjectDrawing(objInfo.ObjectId)?.DrawSelection(objInfo, context, allowHandles, allowGuideLines);
        }

        /// <summary>
        /// Same lookup as Export_ToScreen_Selection, but for guide lines only. A null
        /// DrawObjectInfo, or a null drawer, does nothing.
        /// </summary>
        protected void Export_ToScreen_GuideLines(ISchPainterContext context, DrawObjectInfo graphObject)
        {
            if (graphObject == null)
            {
                return;
            }

            GraphicsFactory.GetGraphicalObjectDrawing(graphObject.ObjectId)?.DrawGuideLines(graphObject, context);
        }


        /// <summary>
        /// Hit-tests a point against an object through its drawer. It falls back to NoHit for a
        /// null object or when GetGraphicalObjectDrawing returns null; the base HitTest hands the
        /// test to the supplied hit tester.
        /// </summary>
        public static THitTestResult GetState_HitTestResult(ISchPainterContext context, IGraphicalObject graphObject, ISCHHitTester hitTester, int argX, int argY)
        {
            if (graphObject == null)
            {
                return THitTestResult.eHitTestResult_NoHit;
            }

            var objInfo = DrawObjectInfo.GetObjectInfo(context, graphObject);

            IDrawGraphObject graphicalObjectDrawing = GraphicsFactory.GetGraphicalObjectDrawing(objInfo.ObjectId);

            return graphicalObjectDrawing?.HitTest(context, objInfo, hitTester, argX, argY) ?? THitTestResult.eHitTestResult_NoHit;
        }
        #endregion

        /// <summary>
        /// Outlines the virtual parameter's own bounding rectangle with the dashed guideline pen,
        /// which has width 0 and the color from GetGuidlineColor.
        /// </summary>
        private void DrawVirtualParametersGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            var boundingRect = graphicalObject.OwnBoundingRectangle;
            PenInfo penInfo = GetGuideLinePenInfo(context, graphicalObject);
            DrawRectangle(context, penInfo, boundingRect.Left, boundingRect.Top, boundingRect.Right, boundingRect.Bottom);
        }


        /// <summary>
        /// Draws a temporary overlay for one segment from start to stop. It draws into a group
        /// named OverleyGroup, found or created with a null parent, through a cloned context, so
        /// the caller's DrawGroup is left alone. For a polyline the segment is redrawn with its own
        /// width and dash style; any other object keeps width 0 and MedGray. A dashed box, end
        /// markers, or both can then be added, all aligned with the segment.
        /// </summary>
        public void Export_ToScreen_InvertedCutoutSegment(ISchPainterContext context, IGraphicalObject graphObject, int segmentIndex, System.Drawing.Point start, System.Drawing.Point stop,
                                                          bool drawBox, bool drawMarkers)
        {
            var group = context.Graphics.CreateOrFindGroup(null, "OverleyGroup");
            var tempContext = context.CloneWithNewGroup(group);

            var segmentWidth = 0;
            var segmentColor = ColorManager.MedGray;

            if (graphObject is IBasicPolyline poly)
            {
                TObjectId objectId = poly.GetState_ObjectId();
                TSize lineWidth = poly.GetState_LineWidth();

                // Bus cutouts use the bus line widths.
                if (objectId == TObjectId.eBus || objectId == TObjectId.eArc3DObject)
                {
                    segmentWidth = SchematicConstants.BusLineWidth[lineWidth];
                }
                else
                {
                    segmentWidth = SchematicConstants.LineWidth[lineWidth];
                }

                // segmentColor keeps the polyline's own color, which the box and markers use; only
                // the redrawn segment is blended.
                segmentColor = ColorManager.FromDelphiColor(poly.GetState_Color());
                DashStyleInfo dashStyle = SchematicConstants.LineStyle[poly.GetState_LineStyle()];

                // With no owner document the redrawn segment stays MedGray. Otherwise it is
                // blended toward the document area color by FilteredObjectsBlend.
                var color = ColorManager.MedGray;
                if (context.DrawProperties.OwnerDocument != null)
                {
                    color = ColorManager.ModifyColor(tempContext.Settings.FilteredObjectsBlend, segmentColor, context.DrawProperties.DocumentAreaColor);
                }

                var pen = GetPenInfo(tempContext, color, segmentWidth, dashStyle);

                DrawLine(tempContext, pen, start.X, start.Y, stop.X, stop.Y);
            }

            // The segment's angle and length orient the box and markers, so they follow a segment
            // at any angle.
            var angle = start.GetAngleFromLocations(stop);
            var distance = start.GetDistanceBetweenLocations(stop);
            // overlayWidth is the segment width plus a fixed margin of 300000 in the same units. A
            // 100000-wide segment gives 400000, so the box reaches 200000 to each side of the
            // center line.
            var overlayWidth = segmentWidth + 300000;

            // point2 and point3 sit half the overlay width to either side of start, at right
            // angles to the segment. point4 and point5 are those points moved the full segment
            // length along it, so the four dashed lines form a rectangle around the segment.
            if (drawBox)
            {
                var point2 = start.GetLocationFromAngle(overlayWidth / 2, angle - 90f);
                var point3 = start.GetLocationFromAngle(overlayWidth / 2, angle + 90f);
                var point4 = point3.GetLocationFromAngle(distance, angle);
                var point5 = point2.GetLocationFromAngle(distance, angle);

                var pen = GetPenInfo(tempContext, segmentColor, 0, DashStyleInfo.Dash);

                DrawLine(tempContext, pen, point2.X, point2.Y, point3.X, point3.Y);
                DrawLine(tempContext, pen, point3.X, point3.Y, point4.X, point4.Y);
                DrawLine(tempContext, pen, point4.X, point4.Y, point5.X, point5.Y);
                DrawLine(tempContext, pen, point5.X, point5.Y, point2.X, point2.Y);
            }

            // The markers are offset by the full overlay width on each side. Only the two cross
            // lines at start and at stop are drawn, without the long sides.
            if (drawMarkers)
            {
                var point2 = start.GetLocationFromAngle(overlayWidth, angle - 90f);
                var point3 = start.GetLocationFromAngle(overlayWidth, angle + 90f);
                var point4 = point3.GetLocationFromAngle(distance, angle);
                var point5 = point2.GetLocationFromAngle(distance, angle);

                var pen = GetPenInfo(tempContext, segmentColor);

                DrawLine(tempContext, pen, point2.X, point2.Y, point3.X, point3.Y);
                DrawLine(tempContext, pen, point4.X, point4.Y, point5.X, point5.Y);
            }
        }

        /// <summary>
        /// Reads the live WPF keyboard state: true while either Shift key is held, whatever event
        /// is being handled.
        /// </summary>
        protected bool ShiftPressed()
        {
            return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        }

        /// <summary>
        /// By default the guideline color is the selection color from the draw properties; derived
        /// drawers may return a different color per object.
        /// </summary>
        protected virtual System.Drawing.Color GetGuidlineColor(ISchPainterContext context, DrawObjectInfo obj)
        {
            return context.DrawProperties.SelectionColor;
        }

        protected PenInfo GetGuideLinePenInfo(ISchPainterContext context, DrawObjectInfo obj)
        {
            return GetPenInfo(context, GetGuidlineColor(context, obj), 0, DashStyleInfo.Dash);
        }

        /// <summary>
        /// Builds a pen after adjusting its color for the output mode. For metafiles, alpha is
        /// forced to 255 with the RGB kept. Monochrome mode then maps the color to a gray level,
        /// black-and-white mode maps it to black, and true color keeps it. Emphasize is checked
        /// last and applies on screen too, so an emphasized pen is always red.
        /// </summary>
        protected PenInfo GetPenInfo(ISchPainterContext context, System.Drawing.Color color, int width = 0, DashStyleInfo style = DashStyleInfo.Solid, float minWidth = 1)
        {
            var resultColor = color;
            if (context.Settings.IsMetaFile)
            {
                if (color.A != 255)
                {
                    resultColor = System.Drawing.Color.FromArgb(255, resultColor);
                }

                switch (context.Settings.PaintColorMode)
                {
                    case TPaintColorMode.eMonochromeColor:
                        resultColor = ColorManager.GetStateGrayLevel(resultColor);
                        break;
                    case TPaintColorMode.eBlackAndWhite:
                        resultColor = System.Drawing.Color.Black;
                        break;
                }
            }

            if (context.Settings.Emphasize)
            {
                resultColor = System.Drawing.Color.Red;
            }

            return new PenInfo(resultColor, width, style, minWidth);
        }

        /// <summary>
        /// Delphi-color overload; minWidth takes its default of 1.
        /// </summary>
        protected PenInfo GetPenInfo(ISchPainterContext context, uint color, int width = 0, DashStyleInfo style = DashStyleInfo.Solid)
        {
            return GetPenInfo(context, color.FromDelphiColor(), width, style);
        }

        /// <summary>
        /// Resolves a font id to a cached FontInfo. Id 0 stands for the horizontal system font, and
        /// the cache is keyed by the resolved id, so 0 and that id share one entry. On a miss, the
        /// spec is read from the FontManager and the size is multiplied by 100000, so 12 becomes
        /// 1,200,000. Once an id is cached, this method returns the stored entry without asking the
        /// FontManager again.
        /// </summary>
        public static FontInfo GetFontInfo(ISchPainterContext context, int fontId)
        {
            var fontId1 = fontId == 0 ? context.Settings.HorizontalSysFontId : fontId;
            // If the schematic object does not already have the system font id in the cache...
            if (!context.DrawProperties.FontCache.ContainsKey(fontId1))
            {
                // Obtain font specifications from the Font Manager.
                var fSize = 0;
                var fRotation = 0;
                var fItalic = false;
                var fBold = false;
                var fUnderline = false;
                var fStrikeout = false;
                var fName = "Tahoma";

                context.FontManager.GetFontSpec(fontId1, ref fSize, ref fRotation, ref fItalic, ref fBold, ref fUnderline, ref fStrikeout, ref fName);

                // If font was not found, revert to the default size 10...
                if (fSize <= 0)
                {
                    // A size of zero or less from GetFontSpec is replaced by 10, which is stored
                    // as 1,000,000 after scaling.
                    fSize = 10;
                }

                // ...build the font, and add it to the font cache.
                context.DrawProperties.FontCache.Add(fontId1, new FontInfo(fSize * 100000, 0, fItalic, fBold, fUnderline, fStrikeout, fName));
            }

            // return the font (from the cache).
            return context.DrawProperties.FontCache[fontId1];
        }

        /// <summary>
        /// Builds a brush after mapping its color for metafiles; on screen the color passes through
        /// unchanged. In black-and-white mode fills become white unless useBlackForFillPrinting
        /// asks for black, which the text and junction callers here do. Unlike GetPenInfo, alpha is
        /// left as it is and Emphasize is not applied.
        /// </summary>
        public static BrushInfo GetBrushInfo(ISchPainterContext context, System.Drawing.Color color, bool useBlackForFillPrinting = false)
        {
            var resultColor = color;
            if (context.Settings.IsMetaFile)
            {
                switch (context.Settings.PaintColorMode)
                {
                    case TPaintColorMode.eTrueColor:
                        //Use the color;
                        break;
                    case TPaintColorMode.eMonochromeColor:
                        resultColor = ColorManager.GetStateGrayLevel(color);
                        break;
                    case TPaintColorMode.eBlackAndWhite:
                        if (useBlackForFillPrinting)
                        {
                            resultColor = System.Drawing.Color.Black;
                        }
                        else
                        {
                            resultColor = System.Drawing.Color.White;
                        }
                        break;
                }
            }

            return new BrushInfo(resultColor);
        }

        /// <summary>
        /// Delphi-color overload. Because it passes false, black-and-white metafile fills from it
        /// are always white.
        /// </summary>
        public static BrushInfo GetBrushInfo(ISchPainterContext context, uint color)
        {
            return GetBrushInfo(context, color.FromDelphiColor(), false);
        }


        /// <summary>
        /// Calls action on each child of the container that matches filter, in iterator order, and
        /// does nothing for a null container. The iterator's own depth is kept for
        /// eProcessAllLevels and set to iterationDepth otherwise. currentPartPrimitives adds the
        /// current-part filter. The iterator is destroyed in finally, so an exception thrown by
        /// action still reaches SchIterator_Destroy.
        /// </summary>
        public static void IterateContainer(ISch_BasicContainer container, Action<ISch_BasicContainer> action, TObjectSet filter, TIterationDepth iterationDepth = TIterationDepth.eProcessAllLevels, bool currentPartPrimitives = false)
        {
            if (container == null)
            {
                return;
            }

            ISch_Iterator iterator = container.SchIterator_Create();
            try
            {
                if (iterationDepth != TIterationDepth.eProcessAllLevels)
                {
                    iterator.SetState_IterationDepth(iterationDepth);
                }

                iterator.AddFilter_ObjectSet(ref filter);

                if (currentPartPrimitives)
                {
                    iterator.AddFilter_CurrentPartPrimitives();
                }

                // The loop ends when the iterator returns null.
                ISch_BasicContainer child = iterator.FirstSchObject();
                while (child != null)
                {
                    action(child);
                    child = iterator.NextSchObject();
                }
            }
            finally
            {
                container.SchIterator_Destroy(ref iterator);
            }
        }

        /// <summary>
        /// Builds a dashed line from solid segments for metafile output. One repeat is 5 pen
        /// widths, or 5 x 100000 for a pen of width 1 or less, and the line is cut into that many
        /// whole repeats. Each repeat starts with a dash 1/1.6 of the step long. Example: a
        /// hairline 1,000,000 long gives partsCount 2, step 500,000, and dashes 312,500 long at 0
        /// and at 500,000.
        /// </summary>
        private void DrawLineDash(ISchPainterContext context, PenInfo pen, double x1, double y1, double x2, double y2)
        {
            var distX = x2 - x1;
            var distY = y2 - y1;
            var lenght = Math.Sqrt(distX * distX + distY * distY);
            var size = pen.Width > 1.0 ? pen.Width : 100000d;
            var partsCount = (int)(lenght / size / 5);

            var stepX = distX / partsCount;
            var stepY = distY / partsCount;
            var dX1 = x1;
            var dY1 = y1;
            var dX2 = stepX / 1.6;
            var dY2 = stepY / 1.6;

            for (var k = 0; k < partsCount; k++)
            {
                context.DrawGroup.DrawLine(pen, dX1, dY1, dX1 + dX2, dY1 + dY2);
                dX1 += stepX;
                dY1 += stepY;
            }

            // The tail is drawn only when the cursor has not passed x2 and y2 on either axis,
            // measured along the direction the line runs.
            if ((x2 - dX1) * distX >= 0 && (y2 - dY1) * distY >= 0)
            {
                // Runs from where the last step ended to the exact end point. The steps already
                // cover partsCount whole steps, so this segment is at most the floating-point
                // rounding left over.
                context.DrawGroup.DrawLine(pen, dX1, dY1, x2, y2);
            }
        }

        /// <summary>
        /// Dash-dot version with a repeat of 7 pen widths. Each step holds a dash of half the step,
        /// a gap of a quarter step, then a dot 1/100 of the step long. Example: a step of 700,000
        /// gives a 350,000 dash, a 175,000 gap and a 7,000 dot, leaving 168,000 before the next
        /// dash.
        /// </summary>
        private void DrawLineDashDot(ISchPainterContext context, PenInfo pen, double x1, double y1, double x2, double y2)
        {
            var distX = x2 - x1;
            var distY = y2 - y1;
            var lenght = Math.Sqrt(distX * distX + distY * distY);
            var size = pen.Width > 1.0 ? pen.Width : 100000d;
            var partsCount = (int)(lenght / size / 7);

            var stepX = distX / partsCount;
            var stepY = distY / partsCount;
            var dX1 = x1;
            var dY1 = y1;

            var dX2 = stepX / 2;
            var dY2 = stepY / 2;
            var _dX = stepX / 100;
            var _dY = stepY / 100;
            var _stepX = stepX / 4;
            var _stepY = stepY / 4;

            for (var k = 0; k < partsCount; k++)
            {
                context.DrawGroup.DrawLine(pen, dX1, dY1, dX1 + dX2, dY1 + dY2);
                double x = dX1 + dX2 + _stepX;
                double y = dY1 + dY2 + _stepY;
                context.DrawGroup.DrawLine(pen, x, y, x + _dX, y + _dY);
                dX1 += stepX;
                dY1 += stepY;
            }

            if ((x2 - dX1) * distX >= 0 && (y2 - dY1) * distY >= 0)
            {
                context.DrawGroup.DrawLine(pen, dX1, dY1, x2, y2);
            }
        }

        /// <summary>
        /// Dash-dot-dot version with a repeat of 11 pen widths. Each step holds a dash of
        /// step/2.25, then two dots of step/11, each after a gap of step/8. Example: a step of
        /// 1,100,000 gives a dash of about 488,889, gaps of 137,500 and dots of 100,000.
        /// </summary>
        private void DrawLineDashDotDot(ISchPainterContext context, PenInfo pen, double x1, double y1, double x2, double y2)
        {
            var distX = x2 - x1;
            var distY = y2 - y1;
            var lenght = Math.Sqrt(distX * distX + distY * distY);
            var size = pen.Width > 1.0 ? pen.Width : 100000d;

            var partsCount = (int)(lenght / size / 11);
            var stepX = distX / partsCount;
            var stepY = distY / partsCount;
            var dX1 = x1;
            var dY1 = y1;
            var dX2 = stepX / 2.25;
            var dY2 = stepY / 2.25;

            var _dX = stepX / 11;
            var _dY = stepY / 11;
            var _stepX = stepX / 8;
            var _stepY = stepY / 8;

            for (var k = 0; k < partsCount; k++)
            {
                context.DrawGroup.DrawLine(pen, dX1, dY1, dX1 + dX2, dY1 + dY2);
                double x = dX1 + dX2 + _stepX;
                double y = dY1 + dY2 + _stepY;
                context.DrawGroup.DrawLine(pen, x, y, x + _dX, y + _dY);
                x = x + _dX + _stepX;
                y = y + _dY + _stepY;
                context.DrawGroup.DrawLine(pen, x, y, x + _dX, y + _dY);
                dX1 += stepX;
                dY1 += stepY;
            }
            if ((x2 - dX1) * distX >= 0 && (y2 - dY1) * distY >= 0)
            {
                context.DrawGroup.DrawLine(pen, dX1, dY1, x2, y2);
            }
        }

        /// <summary>
        /// Dot version with a repeat of 2 pen widths; each dot is a segment 1/100 of the step long
        /// at the start of its step. Unlike the other dash versions, no tail segment follows the
        /// loop.
        /// </summary>
        private void DrawLineDot(ISchPainterContext context, PenInfo pen, double x1, double y1, double x2, double y2)
        {
            var distX = x2 - x1;
            var distY = y2 - y1;
            var lenght = Math.Sqrt(distX * distX + distY * distY);
            var size = pen.Width > 1.0 ? pen.Width : 100000d;

            var partsCount = (int)(lenght / size / 2);

            var stepX = distX / partsCount;
            var stepY = distY / partsCount;
            var dX1 = x1;
            var dY1 = y1;
            var dX2 = stepX / 100;
            var dY2 = stepY / 100;

            for (var k = 0; k < partsCount; k++)
            {
                context.DrawGroup.DrawLine(pen, dX1, dY1, dX1 + dX2, dY1 + dY2);
                dX1 += stepX;
                dY1 += stepY;
            }
        }

        /// <summary>
        /// All straight lines from these helpers go through here. On screen, and for solid pens,
        /// the pen goes to DrawGroup unchanged. For metafile output a dashed pen is swapped for a
        /// solid copy, and the pattern is built from short segments by the helpers above. A dash
        /// style not listed here falls back to the original pen.
        /// </summary>
        protected void DrawLine(ISchPainterContext context, PenInfo pen, double x1, double y1, double x2, double y2)
        {
            if (context.Settings.IsMetaFile
                && pen.DashStyle != DashStyleInfo.Solid)
            {
                var tempPen = new PenInfo(pen.Color, pen.Width, DashStyleInfo.Solid, pen.MinWidth);

                switch (pen.DashStyle)
                {
                    case DashStyleInfo.Dash:
                        DrawLineDash(context, tempPen, x1, y1, x2, y2);
                        break;
                    case DashStyleInfo.DashDot:
                        DrawLineDashDot(context, tempPen, x1, y1, x2, y2);
                        break;
                    case DashStyleInfo.DashDotDot:
                        DrawLineDashDotDot(context, tempPen, x1, y1, x2, y2);
                        break;
                    case DashStyleInfo.Dot:
                        DrawLineDot(context, tempPen, x1, y1, x2, y2);
                        break;
                    default:
                        context.DrawGroup.DrawLine(pen, x1, y1, x2, y2);
                        break;
                }
            }
            else
            {
                context.DrawGroup.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        /// <summary>
        /// Converts the points to WPF points for DrawGroup.
        /// </summary>
        protected void DrawLines(ISchPainterContext context, PenInfo pen, Point[] points)
        {
            context.DrawGroup.DrawLines(pen, points.ToWindowsPoint());
        }

        /// <summary>
        /// Passes radius*2 as both width and height, the same sizing that FillCircle and
        /// DrawColoredCircle use.
        /// </summary>
        protected void DrawCircle(ISchPainterContext context, PenInfo pen, int x, int y, int radius)
        {
            context.DrawGroup.DrawEllipse(pen, x, y, radius * 2, radius * 2);
        }

        /// <summary>
        /// A width or height of zero or less draws nothing. Both are doubled before they reach
        /// DrawGroup, so, as in DrawCircle, they act as half-sizes.
        /// </summary>
        protected void DrawArc(ISchPainterContext context, PenInfo pen, int x, int y, int width, int height, float startAngle, float endAngle)
        {
            if (width <= 0 || height <= 0)
            {
                return;
            }

            context.DrawGroup.DrawArc(pen, x, y, width * 2, height * 2, startAngle, endAngle);
        }

        protected void FillCircle(ISchPainterContext context, BrushInfo brush, int x, int y, int radius)
        {
            context.DrawGroup.FillEllipse(brush, x, y, radius * 2, radius * 2);
        }

        /// <summary>
        /// In black-and-white mode text is forced to black on screen as well as in metafiles,
        /// whereas GetBrushInfo maps colors only for metafiles.
        /// </summary>
        protected void DrawString(ISchPainterContext context, string s, FontInfo font, BrushInfo brush, int x, int y)
        {
            if (context.Settings.PaintColorMode == TPaintColorMode.eBlackAndWhite)
            {
                brush = new BrushInfo(System.Drawing.Color.Black);
            }

            context.DrawGroup.DrawString(s, font, brush, x, y);
        }

        protected void FillRectangle(ISchPainterContext context, BrushInfo brush, int x1, int y1, int x2, int y2)
        {
            context.DrawGroup.FillRectangle(brush, x1, y1, x2, y2);
        }

        protected void FillFixedRectangle(ISchPainterContext context, BrushInfo brush, int xc, int yc, int width, int height)
        {
            context.DrawGroup.FillFixedRectangle(brush, xc, yc, width, height);
        }

        protected void DrawFixedRectangle(ISchPainterContext context, PenInfo pen, int xc, int yc, int width, int height)
        {
            context.DrawGroup.DrawFixedRectangle(pen, xc, yc, width, height);
        }

        /// <summary>
        /// The Rect overload passes the corner coordinates Left, Top, Right and Bottom, not a width
        /// and height.
        /// </summary>
        protected void FillRectangle(ISchPainterContext context, BrushInfo brush, Rect rect)
        {
            context.DrawGroup.FillRectangle(brush, rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        /// <summary>
        /// Fills the rectangle with a vertical linear gradient: start at the lower y, end at the
        /// higher y, both placed at x1. A rectangle with zero width or zero height returns before
        /// any brush is built.
        /// </summary>
        protected void GradientFill(ISchPainterContext context, int x1, int y1, int x2, int y2, System.Drawing.Color start, System.Drawing.Color end)
        {
            if ((x1 == x2) || (y1 == y2))
            {
                return;
            }

            // The gradient takes the current world transform into account so that
            // rotation and scaling apply to it as well.
            var point1 = new System.Windows.Point(x1, Math.Min(y1, y2));
            var point2 = new System.Windows.Point(x1, Math.Max(y1, y2));

            var infoBrush = new BrushInfo(start, end, point1, point2, context.DrawGroup.WorldTransform);

            FillRectangle(context, infoBrush, x1, y1, x2, y2);
        }

        protected void DrawPixel(ISchPainterContext context, BrushInfo brush, int x, int y)
        {
            context.DrawGroup.FillRectangle(brush, x, y, 1, 1);
        }

        protected void DrawRectangle(ISchPainterContext context, PenInfo pen, int x1, int y1, int x2, int y2)
        {
            context.DrawGroup.DrawRectangle(pen, x1, y1, x2, y2);
        }

        /// <summary>
        /// Passes the corner coordinates Left, Top, Right and Bottom, in the same order as the
        /// four-int overload.
        /// </summary>
        protected void DrawRectangle(ISchPainterContext context, PenInfo pen, Rect rect)
        {
            context.DrawGroup.DrawRectangle(pen, rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        protected void DrawPolygon(ISchPainterContext context, PenInfo pen, Point[] points)
        {
            context.DrawGroup.DrawPolygon(pen, points.ToWindowsPoint());
        }

        protected void FillPolygon(ISchPainterContext context, BrushInfo brush, Point[] points)
        {
            context.DrawGroup.FillPolygon(brush, points.ToWindowsPoint());
        }

        protected void DrawEllipse(ISchPainterContext context, PenInfo pen, int x, int y, int width, int height)
        {
            context.DrawGroup.DrawEllipse(pen, x, y, width, height);
        }

        protected void FillEllipse(ISchPainterContext context, BrushInfo brush, int x, int y, int width, int height)
        {
            context.DrawGroup.FillEllipse(brush, x, y, width, height);
        }

        protected void DrawRoundedRectangle(ISchPainterContext context, PenInfo pen, int x1, int y1, int x2, int y2, int cornerXRadius, int cornerYRadius)
        {
            context.DrawGroup.DrawRoundedRectangle(pen, x1, y1, x2, y2, cornerXRadius, cornerYRadius);
        }

        protected void FillRoundedRectangle(ISchPainterContext context, BrushInfo brush, int x1, int y1, int x2, int y2, int cornerXRadius, int cornerYRadius)
        {
            context.DrawGroup.FillRoundedRectangle(brush, x1, y1, x2, y2, cornerXRadius, cornerYRadius);
        }

        protected void DrawShadowAroundRectangle(ISchPainterContext context, int x1, int y1, int x2, int y2)
        {
        }

        /// <summary>
        /// Returns the clip scope from DrawGroup; callers dispose it, as DrawTextFrame does with
        /// using.
        /// </summary>
        protected IDisposable PushClip(ISchPainterContext context, int x1, int y1, int x2, int y2)
        {
            return context.DrawGroup.PushClip(x1, y1, x2, y2);
        }

        /// <summary>
        /// The int casts truncate the measured size to whole units; includeExtent and
        /// forPrecisionDraw are passed through to Graphics.MeasureString.
        /// </summary>
        protected Size MeasureString(ISchPainterContext context, string str, FontInfo font, bool includeExtent = false, bool forPrecisionDraw = false)
        {
            RawVector2 size = context.Graphics.MeasureString(str, font, includeExtent, forPrecisionDraw);
            return new Size((int)size.X, (int)size.Y);
        }

        /// <summary>
        /// Swaps the two values in place through ref.
        /// </summary>
        protected void CoordSwap(ref int x1, ref int x2)
        {
            var temp = x2;
            x2 = x1;
            x1 = temp;
        }

        /// <summary>
        /// Draws text in which a backslash marks an overlined character. DrawOverLine draws the
        /// overlines and returns, through ref, the string with every backslash removed; that text
        /// is then drawn with a brush that stays black in black-and-white printing. Empty text, or
        /// text made only of backslashes, draws nothing.
        /// </summary>
        protected void DrawTextWithOverline(ISchPainterContext context, int x, int y, string str, FontInfo font, System.Drawing.Color color, TextAlignment justifyFlag, TRotationBy90 orientation = TRotationBy90.eRotate0)
        {
            {
                var modifiedString = str;
                if (DrawOverLine(context, x, y, ref modifiedString, font, color, justifyFlag, orientation))
                {
                    DrawSingleLineText(context, x, y, modifiedString, font, GetBrushInfo(context, color, true), justifyFlag, orientation, true);
                }
            }
        }

        /// <summary>
        /// Draws an overline above each character that is followed by a backslash, and removes the
        /// backslashes from str. For "A\B" the backslash is found at index 1: the width of "A"
        /// gives the right end and the width of A itself gives the left end, so the line covers A
        /// and "AB" is left. A backslash at index 0 is removed without a line. Returns false for
        /// empty text or text made only of backslashes.
        /// </summary>
        protected bool DrawOverLine(ISchPainterContext context, int x, int y, ref string str, FontInfo font, System.Drawing.Color color, TextAlignment justifyFlag, TRotationBy90 orientation)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            if (str.IndexOf('\\') < 0)
            {
                return true;
            }

            var unslashedString = new System.Text.StringBuilder();

            foreach (var ch in str)
            {
                if (ch != '\\')
                {
                    unslashedString.Append(ch);
                }
            }

            if (unslashedString.Length == 0)
            {
                return false;
            }

            if (str[0] == '\\' && context.Preferences.Get_SingleSlashNegation())
            {
                // If the string begins with backslash and there is
                // 'Character Prefix for Single Slash Negation' option enabled,
                // we need to draw an extra overline above the first letter.
                // This is achieved by using the whole unslashed string with
                // escape prefix for each letter. E.g. "\H\H\e\l\l\o".

                var unslashedStringForBegin = new System.Text.StringBuilder();

                // Every character is followed by a backslash, so "\Hi" becomes "H\i\" and both
                // letters get an overline.
                foreach (var ch in unslashedString.ToString())
                {
                    unslashedStringForBegin.Append(ch);
                    unslashedStringForBegin.Append('\\');
                }

                str = unslashedStringForBegin.ToString();
            }


            var start = new System.Drawing.Point(x, y);
            var point = System.Drawing.Point.Empty;
            var point1 = System.Drawing.Point.Empty;

            // The height is measured on the string with its markers still in it. Overlines sit at
            // y, or are offset by one text height for bottom alignment.
            var textSize = MeasureString(context, str, font);

            point.Y = start.Y;
            if ((justifyFlag & TextAlignment.Bottom) == TextAlignment.Bottom)
            {
                point.Y += textSize.Height;
            }
            point1.Y = point.Y;

            // Center and right alignment move the start by the width of the text without markers,
            // so the overlines line up with the drawn characters.
            if ((justifyFlag & TextAlignment.Center) == TextAlignment.Center)
            {
                textSize = MeasureString(context, str.Replace("\\", ""), font);
                start.X -= textSize.Width / 2;
            }
            else if ((justifyFlag & TextAlignment.Right) == TextAlignment.Right)
            {
                textSize = MeasureString(context, str.Replace("\\", ""), font);
                start.X -= textSize.Width;
            }

            var pen = GetPenInfo(context, color, 100000,
                DashStyleInfo.Solid, 1);

            // Overline endpoints are rotated about the anchor (x, y) by the orientation angle, so
            // they follow rotated text.
            var rotationMatrix = new System.Drawing.Drawing2D.Matrix();
            rotationMatrix.RotateAt((float)SchematicConstants.RotateBy90Angle[orientation], new System.Drawing.PointF(x, y));

            int unslashPos;
            while ((unslashPos = str.IndexOf('\\')) >= 0)
            {
                var tempString = str.Substring(0, unslashPos);
                str = str.Remove(unslashPos, 1);

                if (unslashPos > 0)
                {
                    // includeExtent is asked for only while characters remain after the marker
                    // position.
                    textSize = MeasureString(context, tempString, font, (unslashPos < str.Length));

                    // point.X is the right edge of the text before the marker. The width of the
                    // character just before the marker gives point1.X, the left edge, so the line
                    // spans exactly that character.
                    point.X = start.X + textSize.Width;
                    textSize = MeasureString(context, str[unslashPos - 1].ToString(), font, (unslashPos < str.Length));

                    point1.X = point.X - textSize.Width;


                    var tempPoints = new[]
                                     {
                                         new System.Drawing.Point(point.X, point.Y),
                                         new System.Drawing.Point(point1.X, point1.Y)
                                     };

                    rotationMatrix.TransformPoints(tempPoints);

                    DrawLine(context, pen, tempPoints[0].X, tempPoints[0].Y, tempPoints[1].X, tempPoints[1].Y);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a new bitmap of the same size holding a grayscale copy of source, which the
        /// caller then owns. The color matrix sets R, G and B each to 0.3R + 0.59G + 0.11B, the
        /// common luminance weights, and keeps alpha. Pure red (255, 0, 0) becomes about 76 in
        /// every channel.
        /// </summary>
        protected Image GetGrayScale(Image source)
        {
            var result = new Bitmap(source.Width, source.Height);

            using (var graphics = Graphics.FromImage(result))
            {
                graphics.Clear(System.Drawing.Color.Transparent);

                var colorMatrix = new ColorMatrix(new[]
                                                  {
                                                      new float[] { 0.3f, 0.3f, 0.3f, 0, 0 },
                                                      new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
                                                      new float[] { 0.11f, 0.11f, 0.11f, 0, 0 },
                                                      new float[] { 0, 0, 0, 1, 0 },
                                                      new float[] { 0, 0, 0, 0, 1 }
                                                  });

                var imageAttribute = new ImageAttributes();
                imageAttribute.SetColorMatrix(colorMatrix);
                graphics.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, imageAttribute);
            }

            return result;
        }

        /// <summary>
        /// Splits off the first tab-separated word: "a\tb" returns "a" and leaves "b" in text. With
        /// no tab, the whole text is returned and text becomes empty; a trailing tab leaves an
        /// empty remainder.
        /// </summary>
        private string GetNextWord(ref string text)
        {
            var s = text;
            var index = text.IndexOf('\t');
            if (index < 0)
            {
                text = "";
            }
            else
            {
                s = s.Substring(0, index);
                text = text.Substring(index + 1);
            }

            return s;
        }

        /// <summary>
        /// Measures text the way DrawStringPart lays it out: word widths are summed, and each word
        /// followed by a tab moves the running width to the next tab stop, or by a whole tab when
        /// it is already on a stop. With a 400 tab, "ab\tc" where "ab" is 250 and "c" is 100 gives
        /// 400, then 500. A tab width of 0 is replaced by 4000000, so the modulo never divides by
        /// zero.
        /// </summary>
        private int GetTabbedStringWidth(ISchPainterContext context, string text, FontInfo font)
        {
            var result = 0;

            var tabWidth = GetTabWidth(context, font);

            if (tabWidth == 0)
            {
                tabWidth = 4000000;
            }

            while (text != "")
            {
                var followedByTab = text.IndexOf('\t') > -1;
                result += MeasureString(context, GetNextWord(ref text), font).Width;
                if (followedByTab)
                {
                    result = result % tabWidth == 0 ? result + tabWidth : (int)Math.Round(Math.Ceiling(1.0 * result / tabWidth) * tabWidth);
                }
            }

            return result;
        }

        /// <summary>
        /// The tab width is eight average letter widths: the width of the 52-letter alphabet times
        /// 8, divided by 52 in integer arithmetic. An alphabet 5,200,000 wide gives 800,000.
        /// </summary>
        private int GetTabWidth(ISchPainterContext context, FontInfo font)
        {
            return MeasureString(context, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz", font).Width * 8 / 52;
        }

        /// <summary>
        /// Returns the prefix of text that goes on one wrapped line. If the whole text fits, it is
        /// returned as is. Otherwise characters are added until the width reaches maxWidth, and the
        /// last one is dropped if it goes over. A space or tab right after the prefix is taken in,
        /// then the prefix is cut back to end after its last space or tab. Example: "hello world"
        /// with room for "hello wo" returns "hello ".
        /// </summary>
        private string GetSubstringByWidth(ISchPainterContext context, string text, FontInfo font, int maxWidth)
        {
            var result = "";

            if (text != "")
            {
                if (GetTabbedStringWidth(context, text, font) <= maxWidth)
                {
                    return text;
                }

                var index = 0;
                result = text[index].ToString();
                // If the first character alone already reaches maxWidth it is kept by itself, so a
                // very narrow frame still gets one character per line.
                var tabbedStringWidth = GetTabbedStringWidth(context, result, font);
                if (tabbedStringWidth < maxWidth)
                {
                    while (++index < text.Length)
                    {
                        result += text[index].ToString();
                        tabbedStringWidth = GetTabbedStringWidth(context, result, font);
                        if (tabbedStringWidth >= maxWidth)
                        {
                            break;
                        }
                    }

                    // If the loop ran off the end of text, the width measured is that of the whole
                    // text, which failed the first check, so the last character is dropped here as
                    // well.
                    if (tabbedStringWidth > maxWidth)
                    {
                        result = result.Substring(0, result.Length - 1);
                    }
                }
            }

            if (result.Length < text.Length && IsTabOrSpace(text[result.Length]))
            {
                result += text[result.Length].ToString();
            }

            if (result == "" || result == text || IsTabOrSpace(text[result.Length]))
            {
                return result;
            }

            var i = result.Length - 1;
            while (i >= 0 && !IsTabOrSpace(result[i]))
            {
                i--;
            }
            // With no earlier space or tab, or only one at index 0, the word is longer than the
            // line, so it is broken mid-word rather than returning an empty string.
            if (i <= 0)
            {
                return result;
            }

            return result.Substring(0, i + 1);
        }

        /// <summary>
        /// Draws tab-separated words left to right from x, moving by each word's width and then to
        /// the next tab stop measured from x. With x = 1000, a 400 tab and a 250-wide word, the
        /// next word starts at 1400. The move after the last word only changes wordX and draws
        /// nothing.
        /// </summary>
        private void DrawStringPart(ISchPainterContext context, string text, FontInfo font, BrushInfo brush, int x, int y)
        {
            var tabWidth = GetTabWidth(context, font);
            int wordX = x;
            while (text != "")
            {
                var nextWord = GetNextWord(ref text);
                DrawString(context, nextWord, font, brush, wordX, y);
                wordX += MeasureString(context, nextWord, font).Width;
                var lineOffset = wordX - x;
                // This is the same tab rule as GetTabbedStringWidth, measured from the line start
                // x. There is one difference: when tabWidth is 0, wordX is left unchanged instead of
                // dividing by zero. A tab width of 0 is not replaced here the way it is when
                // measuring.
                if (tabWidth == 0 || lineOffset % tabWidth == 0)
                {
                    wordX += tabWidth;
                }
                else
                {
                    wordX = x + (int)Math.Ceiling(1.0 * lineOffset / tabWidth) * tabWidth;
                }
            }
        }

        private bool IsTabOrSpace(char ch)
        {
            return ch == '\t' || ch == ' ';
        }

        /// <summary>
        /// Gives the left edge for a line of the given tabbed width inside rect. Center uses (2*X +
        /// Width - w)/2, so X=0, Width=1000 and w=400 give 300, and right alignment gives 600. Any
        /// other alignment gives X. Text wider than rect starts left of rect.X for center and right
        /// alignment.
        /// </summary>
        private int GetStartScreenX(ISchPainterContext context, string text, FontInfo font, THorizontalAlign align, Rectangle rect)
        {
            var tabbedStringWidth = GetTabbedStringWidth(context, text, font);
            switch (align)
            {
                case THorizontalAlign.eHAlign_Center:
                    return (rect.X * 2 + rect.Width - tabbedStringWidth) / 2;
                case THorizontalAlign.eHAlign_Right:
                    return rect.X + rect.Width - tabbedStringWidth;
                default:
                    return rect.X;
            }
        }

        /// <summary>
        /// Draws one line without newlines and returns how many visual lines it used; empty text
        /// returns 1, so blank lines still take a row. With wordWrap, each pass draws the prefix
        /// from GetSubstringByWidth at rect.Y and moves rect.Y down by font.Size. rect is a struct
        /// copy, so the caller moves its own rectangle by the returned count. Without wordWrap the
        /// whole line is drawn and may run past the rectangle.
        /// </summary>
        private int DrawSingleLineString(ISchPainterContext context, Rectangle rect, string text, FontInfo font, BrushInfo brush, THorizontalAlign align, bool wordWrap)
        {
            var width = rect.Width;
            if (string.IsNullOrEmpty(text))
            {
                return 1;
            }

            var result = 0;
            if (wordWrap)
            {
                do
                {
                    var substringByWidth = GetSubstringByWidth(context, text, font, width);
                    if (substringByWidth == "")
                    {
                        // If no prefix fits, one character is taken, plus a space or tab right
                        // after it, so text always gets shorter and the loop ends.
                        substringByWidth = text[0].ToString();

                        if (text.Length > 1 && IsTabOrSpace(text[1]))
                        {
                            substringByWidth += text[1];
                        }
                    }

                    var startScreenX = GetStartScreenX(context, substringByWidth, font, align, rect);
                    DrawStringPart(context, substringByWidth, font, brush, startScreenX, rect.Y);
                    rect.Y -= (int)font.Size;
                    rect.Height -= (int)font.Size;
                    text = text.Substring(substringByWidth.Length);
                    result++;
                }
                while (text != "");
            }
            else
            {
                var startScreenX = GetStartScreenX(context, text, font, align, rect);
                DrawStringPart(context, text, font, brush, startScreenX, rect.Y);
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Splits text on "\n" and draws each piece with DrawSingleLineString, moving the rectangle
        /// down by font.Size for each visual line used. "a\n\nb" uses three rows, with the empty
        /// middle piece still taking one. A trailing "\n" adds no extra row, because i then equals
        /// the length.
        /// </summary>
        private void DrawMultiLineString(ISchPainterContext context, FontInfo font, System.Drawing.Color textColor, string text, bool wordWrap, THorizontalAlign align, bool clipToRect, Rectangle rectangle)
        {
            var brush = GetBrushInfo(context, textColor, true);
            // frameTop is the top edge of the frame. rectangle.Y starts there and drops as lines are
            // drawn.
            var frameTop = rectangle.Y + rectangle.Height;
            var length = text.Length;
            var i = 0;

            while (i < length)
            {
                if (clipToRect && rectangle.Y >= frameTop)
                {
                    break;
                }

                var lineEnd = text.IndexOf("\n", i);
                if (lineEnd == -1)
                {
                    lineEnd = text.Length;
                }

                var substr = text.Substring(i, lineEnd - i);
                var value = DrawSingleLineString(context, rectangle, substr, font, brush, align, wordWrap);

                rectangle.Y -= (int)font.Size * value;
                rectangle.Height -= (int)font.Size * value;

                i = lineEnd + 1;
            }
        }

        /// <summary>
        /// Draws text that may span several lines, optionally wrapped, inside destRect. The text
        /// color becomes gray or black in monochrome or black-and-white mode whatever the output,
        /// and GetBrushInfo then applies its metafile mapping as well. destRect is normalized so Y
        /// is the larger of Top and Bottom and the size is positive. Example: Y=5000 with
        /// Height=-2000 has Bottom 3000, so lines start at 5000 in a frame 2000 high.
        /// </summary>
        protected void DrawTextFrame(ISchPainterContext context, string text, FontInfo font, Rect destRect, System.Drawing.Color color, System.Drawing.Color areaColor, THorizontalAlign align, bool wordWrap, bool clip)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var textColor = color;
            if (context.Settings.PaintColorMode == TPaintColorMode.eMonochromeColor)
            {
                textColor = ColorManager.GetStateGrayLevel(textColor);
            }
            else if (context.Settings.PaintColorMode == TPaintColorMode.eBlackAndWhite)
            {
                textColor = System.Drawing.Color.Black;
            }

            var left = Math.Min(destRect.Left, destRect.Right);
            var top = Math.Max(destRect.Top, destRect.Bottom);
            var width = destRect.Width.MathAbs();
            var height = destRect.Height.MathAbs();
            var rectangle = new Rectangle(left, top, width, height);

            if (clip)
            {
                // The clip runs from top down by height (to top - height), matching the
                // y-up convention.
                using (PushClip(context, left, top, left + width, top - height))
                {
                    DrawMultiLineString(context, font, textColor, text, wordWrap, align, clip, rectangle);
                }
            }
            else
            {
                DrawMultiLineString(context, font, textColor, text, wordWrap, align, clip, rectangle);
            }
        }

        /// <summary>
        /// Empty hook; a drawer overrides it to paint the document workspace for
        /// Export_ToScreen_Workspace.
        /// </summary>
        public virtual void DrawWorkSpace(ISchDocument doc, ISchPainterContext context)
        {

        }

        /// <summary>
        /// Empty hook, called by background-only passes of Export_ToScreen_Show.
        /// </summary>
        public virtual void DrawAreaAroundSheet(ISchDocument doc, ISchPainterContext context)
        {

        }

        /// <summary>
        /// Marks an error with a zigzag beside NonAccessibleChildrenBounds in the error color.
        /// Bounds of zero width get a horizontal zigzag 100000 below Bottom, stretched by 500000 on
        /// both sides. Otherwise the integer ratio of height to width decides: below 1 gives a
        /// horizontal zigzag 100000 below Bottom, anything else a vertical one 100000 inside Right,
        /// from Bottom to Top. Example: 2,000,000 wide and 500,000 high gives ratio 0, so
        /// horizontal; 1,000,000 wide and 1,500,000 high gives ratio 1, so vertical.
        /// </summary>
        public virtual void DrawError(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            var errorColor = GetErrorColorForObject(graphicalObject, context);
            Rectangle nonAccessibleChildrenBounds = graphicalObject.NonAccessibleChildrenBounds;

            if (nonAccessibleChildrenBounds.Right == nonAccessibleChildrenBounds.Left)
            {
                DrawZigZag(context, nonAccessibleChildrenBounds.Left - 500000, nonAccessibleChildrenBounds.Bottom - 100000, nonAccessibleChildrenBounds.Right + 500000,
                           nonAccessibleChildrenBounds.Bottom - 100000, errorColor);
                return;
            }

            if (nonAccessibleChildrenBounds.Top == nonAccessibleChildrenBounds.Bottom || nonAccessibleChildrenBounds.Right == nonAccessibleChildrenBounds.Left ||
                ((nonAccessibleChildrenBounds.Top - nonAccessibleChildrenBounds.Bottom) / (nonAccessibleChildrenBounds.Right - nonAccessibleChildrenBounds.Left)).MathAbs() < 1)
            {
                DrawZigZag(context, nonAccessibleChildrenBounds.Left, nonAccessibleChildrenBounds.Bottom - 100000, nonAccessibleChildrenBounds.Right, nonAccessibleChildrenBounds.Bottom - 100000, errorColor);
            }
            else
            {
                DrawZigZag(context, nonAccessibleChildrenBounds.Right - 100000, nonAccessibleChildrenBounds.Bottom, nonAccessibleChildrenBounds.Right - 100000, nonAccessibleChildrenBounds.Top, errorColor);
            }
        }

        /// <summary>
        /// The default hit test hands the underlying object and point to the supplied hit tester.
        /// </summary>
        public virtual THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y)
        {
            return hitTester.GetState_HitTestResult(graphObject.DrawObj, x, y);
        }

        /// <summary>
        /// Empty hook for drawing the object's own shape; InternalDraw calls it first, inside the
        /// object's draw group.
        /// </summary>
        public virtual void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
        }

        /// <summary>
        /// Draws an automatic junction where the connection at location joins at least three
        /// objects and is not a manual junction. The radius is the larger of radiusMin and the
        /// width-table entry for the connection's size, so thicker lines get larger dots.
        /// </summary>
        private void FindAndDrawConnection(ISchPainterContext context, IConnectionsArray connectionsArray, TLocation location, int radiusMin,
            Dictionary<TSize, int> widths, PenInfo pen, BrushInfo brush)
        {
            var p = connectionsArray.GetConnectionAt(location);
            if (p != null && !p.GetState_IsManualJunction() && p.GetState_ObjectsCount() >= 3)
            {
                int radius = Math.Max(radiusMin, widths[p.GetState_Size()]);
                DrawColoredCircle(context, location.X, location.Y, radius, pen, brush);
            }
        }

        /// <summary>
        /// Adds automatic junction dots at the object's hot spots. Nothing is drawn when either
        /// connection array is null, or when neither the displayed wires nor the displayed buses
        /// have any connections. Each hot spot is checked against wire connections when wires are
        /// shown and against bus connections when buses are shown, each with its own pen, fill
        /// brush and minimum radius.
        /// </summary>
        public void DrawJunctions(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            var wireConnections = context.DrawProperties.WireConnections;
            var busConnections = context.DrawProperties.BusConnections;

            if (wireConnections == null || busConnections == null)
            {
                return;
            }
            if ((!context.DrawProperties.WireDisplay || wireConnections.GetState_ConnectionsCount() == 0) &&
                (!context.DrawProperties.BusDisplay || busConnections.GetState_ConnectionsCount() == 0))
            {
                return;
            }

            var hotSpotArray = context.HotSpotArrayFactory.CreateHotSpotArray();
            hotSpotArray.AddObjectHotSpots(graphicalObject.DrawObj);
            var hotSpotCount = hotSpotArray.GetState_Count();

            if (hotSpotCount <= 0)
            {
                return;
            }

            var autoJunctionsColorWire = context.DrawProperties.WireAutoJunctionsColor;
            var autoJunctionsColorBus = context.DrawProperties.BusAutoJunctionsColor;

            var penInfoWire = GetPenInfo(context, autoJunctionsColorWire);
            var brushInfoWire = GetBrushInfo(context, autoJunctionsColorWire, true);
            var penInfoBus = GetPenInfo(context, autoJunctionsColorBus);
            var brushInfoBus = GetBrushInfo(context, autoJunctionsColorBus, true);
            // Hot spot indices run from 1 up to and including the count.
            for (var i = 1; i <= hotSpotCount; i++)
            {
                var location = hotSpotArray.GetState_HotSpot(i);
                if (context.DrawProperties.WireDisplay)
                {
                    FindAndDrawConnection(context, wireConnections, location, context.DrawProperties.RadiusJunctionWire, SchematicConstants.LineWidth, penInfoWire, brushInfoWire);
                }

                if (context.DrawProperties.BusDisplay)
                {
                    FindAndDrawConnection(context, busConnections, location, context.DrawProperties.RadiusJunctionBus, SchematicConstants.BusLineWidth, penInfoBus, brushInfoBus);
                }
            }
        }

        /// <summary>
        /// Called from Export_ToScreen_Show. When the object is not shown as selected and
        /// OverrideColors is set, its colors are replaced for the draw and restored in finally.
        /// Pins get the pin color, every other object the line color, and all get the override area
        /// color. Multi-variant export goes to DrawGroupForVariant, everything else to DrawGroup.
        /// </summary>
        public virtual void Draw(DrawObjectInfo grafObject, ISchPainterContext context, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw)
        {
            // Zero placeholders; they are written back only under the same override condition that
            // filled them.
            var savedColor = 0u;
            var savedAreaColor = 0u;

            if (!grafObject.Selected || !context.Settings.DisplaySelections)
            {
                if (context.Settings.OverrideColors)
                {
                    savedColor = grafObject.DrawObj.GetState_Color();
                    savedAreaColor = grafObject.DrawObj.GetState_AreaColor();
                    if (grafObject.ObjectId == TObjectId.ePin)
                    {
                        grafObject.DrawObj.SetState_Color(context.Settings.OveridePinColor.ToDelphiColor());
                    }
                    else
                    {
                        grafObject.DrawObj.SetState_Color(context.Settings.OverideLineColor.ToDelphiColor());
                    }

                    grafObject.DrawObj.SetState_AreaColor(context.Settings.OverideAreaColor.ToDelphiColor());
                }
            }

            try
            {
                if (context.Settings.IsMultiVariantExport == true)
                {
                    DrawGroupForVariant(grafObject, context);
                }
                else
                {
                    DrawGroup(grafObject, context);
                }
            }
            finally
            {
                if (!grafObject.Selected || !context.Settings.DisplaySelections)
                {
                    if (context.Settings.OverrideColors)
                    {
                        grafObject.DrawObj.SetState_Color(savedColor);
                        grafObject.DrawObj.SetState_AreaColor(savedAreaColor);
                    }
                }
            }
        }

        /// <summary>
        /// Draws into a child group of the current DrawGroup, keyed by the object's unique
        /// identifier, through a cloned context so the primitives land in that group. InternalDraw
        /// runs only when CreateOrFindEmptyGroup returns true.
        /// </summary>
        private void DrawGroup(DrawObjectInfo grafObject, ISchPainterContext context)
        {
            var uniqueId = grafObject.GetUniqueIdentifier(context);

            if (context.Graphics.CreateOrFindEmptyGroup(context.DrawGroup, uniqueId, out var group))
            {
                InternalDraw(grafObject, context.CloneWithNewGroup(group));
            }
        }

        /// <summary>
        /// Used for multi-variant export. An object without variants is drawn through DrawGroup
        /// only in a no-variant project or when the variant override is on, and is skipped
        /// otherwise. An object with variants gets a container group keyed by its unique identifier
        /// and, inside it, a group for the current variant, so each variant is drawn separately.
        /// The base HasVariants always returns false.
        /// </summary>
        private void DrawGroupForVariant(DrawObjectInfo grafObject, ISchPainterContext context)
        {
            if (!HasVariants(grafObject, context))
            {
                if (context.ProjectContext.IsNoVariant || context.Settings.OverideVariant)
                {
                    DrawGroup(grafObject, context);
                }
                return;
            }

            var uniqueId = grafObject.GetUniqueIdentifier(context);

            var containerGroup = context.Graphics.CreateOrFindGroup(context.DrawGroup, uniqueId);
            var group = context.Graphics.CreateOrFindGroup(containerGroup, GetCurrentVariantGroupId(context));
            InternalDraw(grafObject, context.CloneWithNewGroup(@group));
        }

        /// <summary>
        /// Fixed order within the group: the object's shape, its hot spots, then an error zigzag,
        /// then automatic junctions. The zigzag is drawn only when the object has an error to show
        /// and errors are displayed in a non-optimized pass. Later items are added to the group
        /// after earlier ones.
        /// </summary>
        private void InternalDraw(DrawObjectInfo grafObject, ISchPainterContext context)
        {
            DoDraw(grafObject, context);
            this.DrawHotSpots(grafObject.DrawObj, context);
            if (grafObject.DrawObj.GetState_ErrorKind() != RT_Workspace.TErrorKind.eErrorKind_None &&
                grafObject.DrawObj.GetState_DisplayError() &&
                context.Settings.Optimized == false &&
                context.Settings.DisplayErrors)
            {
                DrawError(grafObject, context);
            }
            this.DrawJunctions(grafObject, context);
        }

        /// <summary>
        /// By default only virtual parameters get guide lines: a dashed rectangle around their own
        /// bounds.
        /// </summary>
        public virtual void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            if (graphicalObject.DrawObj is ISchVirtualParameter)
            {
                DrawVirtualParametersGuideLines(graphicalObject, context);
            }
        }

        public virtual void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {

        }

        /// <summary>
        /// Adds a hot-spot geometry item at x, y that carries the current world transform.
        /// </summary>
        private void DrawHandleCross(ISchPainterContext context, int x, int y, BrushInfo brush)
        {
            HotSpotGeometryItem h = new HotSpotGeometryItem(brush, x, y, context.DrawGroup.WorldTransform);
            context.DrawGroup.DrawGeometryItem(h);
        }

        /// <summary>
        /// Marks every hot spot of the object with a handle cross on screen. Metafile output, a
        /// null object, or no owner document draws nothing. The fixed handle color is blended
        /// toward the document area color by FilteredObjectsBlend.
        /// </summary>
        public virtual void DrawHotSpots(IGraphicalObject graphicalObject, ISchPainterContext context)
        {
            if (context.Settings.IsMetaFile)
            {
                return;
            }
            if (graphicalObject == null)
            {
                return;
            }
            if (context.DrawProperties.OwnerDocument == null)
            {
                return;
            }

            IHotSpotArray hotSpotArray = context.HotSpotArrayFactory.CreateHotSpotArray();

            hotSpotArray.AddObjectHotSpots(graphicalObject);
            int hotSpotCount = hotSpotArray.GetState_Count();

            if (hotSpotCount > 0)
            {
                var documentAreaColor = context.DrawProperties.DocumentAreaColor;
                var color = ColorManager.FromDelphiColor(15780518U);
                var brush = GetBrushInfo(context, ColorManager.ModifyColor(context.Settings.FilteredObjectsBlend, color, documentAreaColor));

                for (int i = 1; i <= hotSpotCount; i++)
                {
                    TLocation state_HotSpot = hotSpotArray.GetState_HotSpot(i);
                    DrawHandleCross(context, state_HotSpot.X, state_HotSpot.Y, brush);
                }
            }
        }

        /// <summary>
        /// Draws guide lines and then handles for a selected, drawable object. A null object, an
        /// unselected one, or one with EnableDraw false draws nothing.
        /// </summary>
        public virtual void DrawSelection(DrawObjectInfo graphicalObject, ISchPainterContext context, bool allowHandles, bool allowGuideLines)
        {
            if (graphicalObject == null || !graphicalObject.Selected)
            {
                return;
            }
            if (!graphicalObject.EnableDraw)
            {
                return;
            }

            if (allowGuideLines)
            {
                DrawGuideLines(graphicalObject, context);
            }

            if (allowHandles)
            {
                DrawGraphicalHandles(graphicalObject, context);
            }
        }

        /// <summary>
        /// Maps an object's color for drawing. With no owner document, from the override or the
        /// context, the color is returned unchanged. A positive blend level blends it toward the
        /// document area color; otherwise a compilation-masked object gets the masked color made
        /// from the area color. Objects not editable in the current view, other than sheets and
        /// sheet symbols, then go through GetColorForPhysicalObject. Example: a disabled object is
        /// blended by FilteredObjectsBlend before any physical-view dimming.
        /// </summary>
        public static System.Drawing.Color GetDrawingColorForObject(DrawObjectInfo graphicalObject, ISchPainterContext context, System.Drawing.Color originalColor, ISchDocument ownerDocOverride = null)
        {
            var ownerDoc = (ownerDocOverride ?? context.DrawProperties.OwnerDocument);

            if (ownerDoc == null)
            {
                return originalColor;
            }
            int blendLevelForObject = GetBlendLevelForObject(graphicalObject, context);
            System.Drawing.Color documentAreaColor = context.DrawProperties.DocumentAreaColor;

            System.Drawing.Color result = originalColor;
            if (blendLevelForObject > 0)
            {
                result = ColorManager.ModifyColor(blendLevelForObject, originalColor, documentAreaColor);
            }
            else if (graphicalObject.CompilationMasked)
            {
                result = ColorManager.GetCompilationMaskedColor(documentAreaColor);
            }

            TObjectId objectId = graphicalObject.ObjectId;
            if (objectId != TObjectId.eSheetObject && objectId != TObjectId.eSheetSymbolObject && !graphicalObject.IsEditableInCurrentView(context, ownerDoc))
            {
                result = GetColorForPhysicalObject(graphicalObject, context, result, documentAreaColor);
            }

            return result;
        }

        /// <summary>
        /// Delphi-color overload; it blends against the given background rather than the document
        /// area color.
        /// </summary>
        protected System.Drawing.Color GetDrawingColorForObject(DrawObjectInfo graphicalObject, ISchPainterContext context, uint originalColor, uint backgroundColor)
        {
            return GetDrawingColorForObject(graphicalObject, context, ColorManager.FromDelphiColor(originalColor), ColorManager.FromDelphiColor(backgroundColor));
        }

        /// <summary>
        /// Same pipeline with an explicit background. It checks only the context's owner document,
        /// blends toward backgroundColor, and applies physical-view coloring to every non-editable
        /// object, sheets and sheet symbols included.
        /// </summary>
        public static System.Drawing.Color GetDrawingColorForObject(DrawObjectInfo graphicalObject, ISchPainterContext context, System.Drawing.Color originalColor, System.Drawing.Color backgroundColor)
        {
            if (context.DrawProperties.OwnerDocument == null)
            {
                return originalColor;
            }
            int blendLevelForObject = GetBlendLevelForObject(graphicalObject, context);

            System.Drawing.Color result = originalColor;

            if (blendLevelForObject > 0)
            {
                result = ColorManager.ModifyColor(blendLevelForObject, originalColor, backgroundColor);
            }
            else if (graphicalObject.CompilationMasked)
            {
                result = ColorManager.GetCompilationMaskedColor(backgroundColor);
            }

            if (!graphicalObject.IsEditableInCurrentView(context))
            {
                result = GetColorForPhysicalObject(graphicalObject, context, result, backgroundColor);
            }
            return result;
        }

        /// <summary>
        /// The object's error color, blended and dimmed like GetDrawingColorForObject but without
        /// the compilation-mask step. With no owner document it is returned unchanged.
        /// </summary>
        protected virtual System.Drawing.Color GetErrorColorForObject(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            var color = ColorManager.FromDelphiColor(graphicalObject.DrawObj.GetState_ErrorColor());
            if (context.DrawProperties.OwnerDocument != null)
            {
                int blendLevelForObject = GetBlendLevelForObject(graphicalObject, context);
                System.Drawing.Color documentAreaColor = context.DrawProperties.DocumentAreaColor;
                if (blendLevelForObject > 0)
                {
                    color = ColorManager.ModifyColor(blendLevelForObject, color, documentAreaColor);
                }
                if (!graphicalObject.IsEditableInCurrentView(context))
                {
                    color = GetColorForPhysicalObject(graphicalObject, context, color, documentAreaColor);
                }
            }
            return color;
        }

        /// <summary>
        /// Physical-view coloring runs only when the document itself is neither dimmed nor masked;
        /// in that case the color is blended toward the background by PhysicalViewDimLevel. A
        /// dimmed or masked document leaves the color as it is.
        /// </summary>
        protected static System.Drawing.Color GetColorForPhysicalObject(DrawObjectInfo graphicalObject, ISchPainterContext context, System.Drawing.Color originalColor, System.Drawing.Color backgroundColor)
        {
            System.Drawing.Color result = originalColor;
            if (!context.DrawProperties.DocumentIsDimmed && !context.DrawProperties.DocumentIsMasked)
            {
                var dimLevel = context.DrawProperties.PhysicalViewDimLevel;
                if (dimLevel > 0)
                {
                    // A grey level is applied only for a positive dim level. ModifyColor still
                    // receives dimLevel when dimLevel is zero or negative.
                    result = ColorManager.GetStateGrayLevel(result);
                }
                result = ColorManager.ModifyColor(dimLevel, result, backgroundColor);
            }
            return result;
        }

        /// <summary>
        /// Blend level for an object, checked in order. Disabled objects, and sheets or sheet
        /// symbols in a masked document, get FilteredObjectsBlend; dimmed objects get AFDimLevel;
        /// all others get -1. Callers here blend only for positive values, so -1 leaves the color
        /// unchanged. An object that is both disabled and dimmed gets FilteredObjectsBlend.
        /// </summary>
        protected static int GetBlendLevelForObject(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            if (graphicalObject.Disabled)
            {
                return context.Settings.FilteredObjectsBlend;
            }
            if ((graphicalObject.ObjectId == TObjectId.eSheetObject || graphicalObject.ObjectId == TObjectId.eSheetSymbolObject) && context.DrawProperties.DocumentIsMasked)
            {
                return context.Settings.FilteredObjectsBlend;
            }
            if (graphicalObject.Dimmed)
            {
                return context.DrawProperties.AFDimLevel;
            }
            return -1;
        }

        /// <summary>
        /// Moves x and y to where the aligned text starts and returns a rotation about the original
        /// anchor. Center subtracts half the measured width from x and right alignment the full
        /// width; bottom alignment adds the height to y. Example: centered text 2000 wide at
        /// x=10000 starts at 9000, while the pivot, x + dx, is back at 10000.
        /// </summary>
        private IDrawTransform ApplyTextAlignment(ISchPainterContext context, ref double x, ref double y, string str,
                FontInfo font, TextAlignment justifyFlag, TRotationBy90 orientation)
        {

            RawVector2 textSize = context.Graphics.MeasureString(str, font);

            float dx = 0;
            float dy = 0;
            if ((justifyFlag & TextAlignment.Center) == TextAlignment.Center)
            {
                dx = textSize.X / 2;
            }
            else if ((justifyFlag & TextAlignment.Right) == TextAlignment.Right)
            {
                dx = textSize.X;
            }
            if ((justifyFlag & TextAlignment.Bottom) == TextAlignment.Bottom)
            {
                dy = textSize.Y;
            }

            x = x - dx;
            y = y + dy;
            return new RotateBy90Transform(new System.Windows.Point(x + dx, y - dy), orientation);
        }

        /// <summary>
        /// Draws one line of text; black-and-white mode forces a black brush. With applyAlignment,
        /// the position is aligned and the rotation transform is pushed for the draw, then popped
        /// when the using scope ends. Without it, the text is drawn at x, y and orientation is not
        /// applied.
        /// </summary>
        protected virtual void DrawSingleLineText(ISchPainterContext context, int x, int y, string str, FontInfo font, BrushInfo brush,
            TextAlignment justifyFlag, TRotationBy90 orientation, bool applyAlignment = true)
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            BrushInfo brushToUse = brush;
            if (context.Settings.PaintColorMode == TPaintColorMode.eBlackAndWhite)
            {
                brushToUse = new BrushInfo(System.Drawing.Color.Black);
            }

            if (applyAlignment)
            {
                double dx = x;
                double dy = y;

                var alignTransform = this.ApplyTextAlignment(context,
                    ref dx, ref dy, str, font, justifyFlag, orientation);

                using (context.DrawGroup.PushTransform(alignTransform))
                {
                    context.DrawGroup.DrawString(str, font, brushToUse, dx, dy);
                }
            }
            else
            {
                context.DrawGroup.DrawString(str, font, brushToUse, x, y);
            }
        }

        /// <summary>
        /// Fills first and outlines second, so the outline is drawn after the fill.
        /// </summary>
        protected void DrawColoredCircle(ISchPainterContext context, int x, int y, int radius, PenInfo pen, BrushInfo brush)
        {
            context.DrawGroup.FillEllipse(brush, x, y, radius * 2, radius * 2);
            context.DrawGroup.DrawEllipse(pen, x, y, radius * 2, radius * 2);
        }

        /// <summary>
        /// Draws a zigzag with 100000-unit teeth along a horizontal or vertical segment, using a
        /// hairline pen in the given color. Only axis-aligned input draws anything: when both x and
        /// y differ, neither branch runs.
        /// </summary>
        protected void DrawZigZag(ISchPainterContext context, int x1, int y1, int x2, int y2, System.Drawing.Color color)
        {
            var step = 100000;
            var pen = GetPenInfo(context, color);

            int startX = x1;
            int startY = y1;
            int endX = x2;
            int endY = y2;
            bool isHorizontal = y1 == y2;
            if (isHorizontal)
            {
                int xDirection = (x1 < x2) ? 1 : -1;
                int ySign = 1;
                int pointX = startX - xDirection * step;
                int pointY = startY;
                // The point count is the horizontal span divided by the step, plus one step,
                // because pointX starts one step before x1. For example, x1=0 and x2=1,000,000 give
                // pointX=-100,000, so the array holds 11 points. The first point lands on x1 and
                // each point moves 100,000 along the line while alternating 100,000 up and back.
                // If x1 and x2 are closer than one step, the array is empty.
                var pollyline = new Point[((pointX - endX).MathAbs()) / step];
                for (int i = 0; i < pollyline.Length; i++)
                {
                    pointX += xDirection * step;
                    pointY += ySign * step;
                    pollyline[i] = new Point(pointX, pointY);
                    ySign = -ySign;
                }
                context.DrawGroup.DrawLines(pen, pollyline.ToWindowsPoint());
            }
            else
            {
                bool isVertical = x1 == x2;
                if (isVertical)
                {
                    int yDirection = (y1 < y2) ? 1 : -1;
                    int xSign = 1;
                    int pointX = startX;
                    int pointY = startY - yDirection * step;
                    // This is the vertical form of the zigzag. pointY starts one step before y1, so
                    // the count is |y2-y1|/step + 1. Each point alternates between x1+step and x1
                    // while moving one step along y.
                    var pollyline = new Point[((pointY - endY).MathAbs()) / step];
                    for (int j = 0; j < pollyline.Length; j++)
                    {
                        pointX += xSign * step;
                        pointY += yDirection * step;
                        pollyline[j] = new Point(pointX, pointY);
                        xSign = -xSign;
                    }
                    context.DrawGroup.DrawLines(pen, pollyline.ToWindowsPoint());
                }
            }
        }

        /// <summary>
        /// Picks the handle fill by selection state: the resize color for the first selected
        /// object, the multi-selection color for the others, the active-handle color when vertices
        /// are selected, and the document area color otherwise.
        /// </summary>
        protected BrushInfo GetGraphicalHandleBrush(ISchPainterContext context, DrawObjectInfo obj, SelectionState selectionState)
        {
            System.Drawing.Color documentAreaColor;
            switch (selectionState)
            {
                case SelectionState.FirstSelected:
                    return GetBrushInfo(context, ColorManager.FromDelphiColor(context.Preferences.Get_ResizeColor()));

                case SelectionState.MultiSelected:
                    return GetBrushInfo(context, ColorManager.FromDelphiColor(context.Preferences.Get_MultiSelectionColor()));

                case SelectionState.VerticesSelected:
                    return GetBrushInfo(context, ColorManager.ActiveSelectionHandle);

                default:
                    {
                        documentAreaColor = context.DrawProperties.DocumentAreaColor;
                        break;
                    }
            }
            return GetBrushInfo(context, documentAreaColor);
        }

        /// <summary>
        /// Works out the state with GetSelectionState, then picks the brush.
        /// </summary>
        protected BrushInfo GetGraphicalHandleBrush(ISchPainterContext context, DrawObjectInfo obj)
        {
            return GetGraphicalHandleBrush(context, obj, GetSelectionState(context, obj));
        }

        /// <summary>
        /// Hairline solid pen in the handle border color.
        /// </summary>
        protected PenInfo GetGraphicalHandlePen(ISchPainterContext context)
        {
            return GetPenInfo(context, ColorManager.HandleBorder, style: DashStyleInfo.Solid);
        }

        /// <summary>
        /// Returns None for an unselected object or when no first selected object is known,
        /// FirstSelected when the object is that object, and MultiSelected otherwise. The base
        /// method never returns VerticesSelected.
        /// </summary>
        protected virtual SelectionState GetSelectionState(ISchPainterContext context, DrawObjectInfo obj)
        {
            if ((!obj.Selected) || (context.DrawProperties.FirstSelectedObj == null))
                return SelectionState.None;

            if (obj.DrawObj == context.DrawProperties.FirstSelectedObj)
            {
                return SelectionState.FirstSelected;
            }

            return SelectionState.MultiSelected;
        }

        /// <summary>
        /// Draws an 8 x 8 handle at point, filled and then outlined, through the fixed-size
        /// rectangle calls.
        /// </summary>
        protected void DrawGraphicalHandle(ISchPainterContext context, Point point, BrushInfo brush, PenInfo pen)
        {
            var x = point.X;
            var y = point.Y;
            var handleSize = 8;


            FillFixedRectangle(context, brush, x, y, handleSize, handleSize);
            DrawFixedRectangle(context, pen, x, y, handleSize, handleSize);
        }

        /// <summary>
        /// Default is no variants, so DrawGroupForVariant takes its variant-less path unless a
        /// drawer overrides this.
        /// </summary>
        protected virtual bool HasVariants(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            return false;
        }

        /// <summary>
        /// Builds the group id for the current variant: "variant=true;id=" followed by the current
        /// variation id. Only when a uniqueId is given and the project has no variant does the id
        /// come from GetDefaultVariations for that uniqueId. DrawGroupForVariant passes no
        /// uniqueId, so it always gets the current id.
        /// </summary>
        protected string GetCurrentVariantGroupId(ISchPainterContext context, string uniqueId = null)
        {
            if (string.IsNullOrEmpty(uniqueId) || !context.ProjectContext.IsNoVariant)
            {
                return "variant=true;id=" + context.ProjectContext.CurrentVariationId;
            }
            return "variant=true;id=" + context.ProjectContext.GetDefaultVariations(uniqueId);
        }
    }
}
