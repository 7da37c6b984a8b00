/*
 * Paints a schematic library document: the workspace background, grid and border, then its
 * objects. DrawAllObjects decides which object kinds to collect (the spatial kinds, parameter
 * sets, optionally comment parameters and the sheet template). It gathers matching objects from
 * the container into a list, sorts it, and passes each entry to Export_ToScreen_Show in sorted
 * order. DrawWorkSpace fills the library's bounding area, overlays a fine and a coarse grid unless
 * it is rendering a metafile, and draws the axes and the world outline.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Melnotro.Dxp.Classes;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class SchLibDrawGraphObject : DocumentDrawGraphObject
    {
        #region DrawAllObjectsForSchLib
        /// <summary>
        /// Items that are not IGraphicalObject arrive as null from the cast in the callback and are
        /// skipped.
        /// </summary>
        private void BuildDrawList(
            ISchPainterContext context,
            List<DrawObjectInfo> objects,
            IGraphicalObject obj)
        {
            if (obj == null)
                return;

            objects.Add(DrawObjectInfo.GetObjectInfo(context, obj));
        }

        protected override void DrawAllObjects(ISch_BasicContainer doc, ISchPainterContext context, bool allowHandles, bool allowGuideLines, bool showTemplate)
        {
            // Copied into a new list so the additions below do not touch the shared constant set.
            var requiredObjects = SchematicConstants.SpatialObjects.ToList();
            requiredObjects.Add(TObjectId.eSchParameterSet);
            // Comment-thread parameters are collected only for on-screen drawing, never when
            // producing a metafile.
            if (!context.Settings.IsMetaFile && DrawGraphObjectBase.GetShowCommentThreads())
            {
                requiredObjects.Add(TObjectId.eCommentRequestParameter);
                requiredObjects.Add(TObjectId.eCommentSessionParameter); // Only Internal
            }
            if (showTemplate)
                requiredObjects.Add(TObjectId.eSch_Sheet);
            List<DrawObjectInfo> objects = new List<DrawObjectInfo>();
            IterateContainer(
                doc,
                x => BuildDrawList(context, objects, x as IGraphicalObject),
                new TObjectSet(requiredObjects.ToArray()));
            // Sorting fixes the paint order; entries drawn later appear on top of earlier ones.
            SortDrawList(objects);
            DrawGraphics(context, objects, allowHandles, allowGuideLines);
        }

        private void DrawGraphics(ISchPainterContext context, List<DrawObjectInfo> objects, bool allowHandles, bool allowGuideLines)
        {
            for (int j = 0; j < objects.Count; j++)
            {
                Export_ToScreen_Show(
                    context,
                    objects[j],
                    allowHandles,
                    allowGuideLines, false, false, null);
            }
        }

        public override void DrawWorkSpace(ISchDocument doc, ISchPainterContext context)
        {
            if (!(doc is ISchLib schlib))
                return;

            // Writes the surface color into the shared settings, so drawing that runs afterwards
            // sees the library's area color.
            context.Settings.SurfaceColor = ColorManager.FromDelphiColor(schlib.GetState_AreaColor());
            Color areaColor = context.Settings.SurfaceColor;
            Rectangle bounds = schlib.GetState_OwnBoundingRectangle().ToRectangle();

            FillRectangle(context, GetBrushInfo(context, context.Settings.SurfaceColor, false), bounds);
            int step = 0;
            // The coarse step is ten times the visible grid size and the fine step equals the grid
            // size: a grid size of 100 gives fine lines every 100 and coarse lines every 1000.
            if (schlib.GetState_VisibleGridOn())
                step = schlib.GetState_VisibleGridSize() * 10;
            // Start cell drawing
            if (step > 0 && !context.Settings.IsMetaFile)
            {
                // Snaps the origin to a multiple of the coarse step so the grid lines fall on
                // round coordinates; X = 1500 with step 1000 becomes 1000.
                bounds.X = (bounds.X/step)*step;
                bounds.Y = (bounds.Y/step)*step;
                var rect = bounds.ToWindowsRect();
				Color color = ColorManager.FromDelphiColor(context.Preferences.SmartVisibleGridColor(ColorManager.ToDelphiColor(areaColor)));
                
                // The line style draws fine lines in the grid color and coarse solid lines
                // darkened by 20; the dot style uses small dots darkened by 40 and large dots
                // darkened by 50.
                if (context.Preferences.Get_VisibleGridStyle() == TVisibleGrid.eLineGrid)
                {
                    DrawLineGrid(context, rect, rect, step / 10, color, areaColor);
                    DrawLineGrid(context, rect, rect, step, ColorManager.ApplyDark(color, 20), areaColor, DashStyleInfo.Solid);
                }
                else
                {
                    DrawDotGrid(context, rect, rect, step/10, ColorManager.ApplyDark(color, 40), areaColor,
                        GridDotSize.GridDotSmallNoneOnAxes);
                    DrawDotGrid(context, rect, rect, step, ColorManager.ApplyDark(color, 50), areaColor,
                        GridDotSize.GridDotLargeNoneOnAxes);
                }
            }
            // Draw the border.
            PenInfo outlinePen = GetPenInfo(context, ColorManager.FromDelphiColor(schlib.GetState_Color()));

            // When the border is on, the two axes are drawn through the origin across the full
            // virtual world; the outline rectangle below is drawn in every case.
            if (schlib.GetState_BorderOn())
            {
                DrawLine(context, outlinePen, context.Settings.VirtualWorld.Left, 0, context.Settings.VirtualWorld.Right, 0);
                DrawLine(context, outlinePen, 0, context.Settings.VirtualWorld.Top, 0, context.Settings.VirtualWorld.Bottom);
            }
            DrawRectangle(context, outlinePen, context.Settings.VirtualWorld.Left, context.Settings.VirtualWorld.Top, context.Settings.VirtualWorld.Right, context.Settings.VirtualWorld.Bottom);
        }
        #endregion DrawAllObjectsForSchLib
    }
}
