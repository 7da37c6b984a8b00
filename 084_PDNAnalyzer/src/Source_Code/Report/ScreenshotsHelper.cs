/*
 * Captures board images for the report in two ways. One redraws a layer's simulation result
 * geometry onto an offscreen bitmap up to 4096 pixels wide. The other hides every other physical
 * layer, zooms the PCB editor view onto the board outline and renders that view into a bitmap. The
 * editor capture changes displayed layers, zoom, highlighting and meshes, so callers bracket a
 * series of captures with SaveVisualState and RestoreVisualState. The two stored fields carry
 * state between that pair.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;


using PDNAnalyzer.Data;
using PDNAnalyzer.Data.Common;

using PDNA.DataModel;
using PDNA.Services;

using PDNAnalyzer.Source_Code.Report.Utils;
using static PDNAnalyzer.Source_Code.WorstCasesHighlighting.Helper;
using PDNAnalyzer.SimulationEngine;
using DXP;
using RT_ClientServerInterface;

namespace PDNAnalyzer.Source_Code.Report
{
    /** This class helps make screenshots of the board view. It also stores and restores the visual state
     * (view rectangle and worst cases highlighting) around making screenshots **/    
    public class ScreenshotsHelper
    {
        /// <summary>
        /// Written by SaveVisualState and read by RestoreVisualState; before the first save they
        /// hold default values.
        /// </summary>
        private PCB.CoordRect storedDisplayRect;
        private bool storedNeedDrawWorstCases;

        private SimulatorManager simulator;

        public ScreenshotsHelper(SimulatorManager simulator)
        {
            this.simulator = simulator;
        }

        public void SaveVisualState()
        {
	        storedNeedDrawWorstCases = simulator.WorstCasesHighlightingHelper.HighlightingSettings.NeedHighlight;
	        storedDisplayRect = PCB.IPCB_BoardHelper.GraphicalView_ViewportRect(simulator.Board);
        }

        public void RestoreVisualState()
        {
	        // restore visual state
	        simulator.Board.GraphicalView_ZoomOnRect(storedDisplayRect.X1, storedDisplayRect.Y1, storedDisplayRect.X2, storedDisplayRect.Y2);
	        simulator.WorstCasesHighlightingHelper.HighlightingSettings.NeedHighlight = storedNeedDrawWorstCases;

	        // restore meshes
	        simulator.Settings.Visualisation.ResetView();
	        // From here the mesh pipeline runs prepare, clear, redraw, refresh of the worst-case
	        // highlighting and finalise, in that order; MakeLayerArtworkScreenshot uses the same
	        // prepare/finalise pairing.
	        simulator.PrepareToUpdateMeshes();
	        simulator.ClearMeshDisplay();
	        simulator.RedrawMesh();
	        simulator.WorstCasesHighlightingHelper.Refresh(PDNAnalyzer.Source_Code.WorstCasesHighlighting.Helper.ResetMode.Reset, false);
	        simulator.FinalisateAfterMeshesUpdating();
        }
        
        public Bitmap RenderLayerArtworkScreenshot(LayerObject layer)
        {
            List<JsonResultChild> childObjects = simulator.SimulateResult.JsonResult.GetAllChildrenByLayerObject(layer);
            // Returns null when the result holds no geometry for this layer, so callers must allow
            // for a missing image.
            if (childObjects.Count == 0)
            {
                return null;
            }

            BoundBox curBounds = simulator.SimulateResult.JsonResult.GetChildrenBounds(null);
            // The bounds come from GetChildrenBounds(null) rather than from this layer's children.
            // The factor fits them to 4096 pixels on the longer side: bounds of 200 x 100 give
            // min(20.48, 40.96) = 20.48 and a 4096 x 2048 bitmap.
            double delim = System.Math.Min(4096.0/curBounds.Width, 4096.0/curBounds.Height);
            int w = (int)System.Math.Round(curBounds.Width * delim);
            int h = (int)System.Math.Round(curBounds.Height * delim);
            Bitmap screenshot = new Bitmap(w, h);

            // A layer object with no native layer is drawn in the multi-layer colour.
            TV6_Layer layerV6 = layer.LayerObj == null ? TV6_Layer.eMultiLayer : PCB.IPCB_LayerObjectHelper.V6_LayerID(layer.LayerObj);

            Graphics graphicsFromBitmap = Graphics.FromImage(screenshot);
            // Black background; the rectangle starts at -1 and runs one pixel past each edge, so
            // no border is left unfilled.
            graphicsFromBitmap.FillRectangle(Brushes.Black, -1, -1, screenshot.Width + 1, screenshot.Height + 1);
            
            Color layerColor = GetLayerColor(layerV6);
            Pen pen = new Pen(layerColor);
            SolidBrush brush = new SolidBrush(layerColor);
            foreach (JsonResultChild jsonResultChild in childObjects)
            {
	            jsonResultChild.DrawOnBitmap(graphicsFromBitmap, pen, brush, curBounds, delim);
            }

            return screenshot;
        }

        private Color GetLayerColor(TV6_Layer layerV6)
        {
            // The value packs red in the low byte, green in the next byte and blue in the third;
            // alpha is taken from White, which gives an opaque colour.
            uint colorRGB = PCB.IPCB_BoardHelper.GetState_LayerColor(simulator.Board, layerV6);
            byte R = (byte)(colorRGB & 0xFF);
            byte G = (byte)((colorRGB >> 8) & 0xFF);
            byte B = (byte)((colorRGB >> 16) & 0xFF);
            return Color.FromArgb(Color.White.A, R, G, B);
        }

        public Bitmap MakeLayerArtworkScreenshot(LayerObject layer)
        {
            // Returns null for a layer with no board layer object, since there is nothing to
            // isolate in the editor view.
            if (layer.LayerObj == null)
            {
                return null;
            }

	        // clear Highlighting
	        simulator.PrepareToUpdateMeshes();
	        simulator.ClearMeshDisplay();

            simulator.Settings.Visualisation.SetDefault2DViewConfig();
            
            // move camera to display only <layer>
            ShowOneLayer(simulator.Board, PCB.IPCB_LayerObjectHelper.V6_LayerID(layer.LayerObj));
	        PCB.CoordRect boardOutlineBoundingRectangle = PCB.IPCB_PrimitiveHelper.BoundingRectangle(PCB.IPCB_BoardHelper.GetState_BoardOutline(simulator.Board));
            // Min and max put the outline corners in order however the rectangle stores them, so
            // the zoom gets the smaller coordinates first and the larger ones second.
            simulator.Board.GraphicalView_ZoomOnRect(System.Math.Min(boardOutlineBoundingRectangle.Left, boardOutlineBoundingRectangle.Right), 
                System.Math.Min(boardOutlineBoundingRectangle.Top, boardOutlineBoundingRectangle.Bottom),
                System.Math.Max(boardOutlineBoundingRectangle.Left, boardOutlineBoundingRectangle.Right), 
                System.Math.Max(boardOutlineBoundingRectangle.Top, boardOutlineBoundingRectangle.Bottom));
            simulator.Board.GraphicalView_ZoomRedraw();
			simulator.FinalisateAfterMeshesUpdating();

            // make screenshot
            Bitmap screenshot = MakeScreenshot(simulator.Board);
            // The capture has the proportions of the view window, so it is cropped to the
            // outline's width/height ratio; a zero-height outline skips the crop and avoids
            // dividing by zero.
            double boundsHeight = System.Math.Abs(boardOutlineBoundingRectangle.Top - boardOutlineBoundingRectangle.Bottom);
            double requestedProportion = System.Math.Abs(boardOutlineBoundingRectangle.Left - boardOutlineBoundingRectangle.Right) / boundsHeight;

            return (boundsHeight > double.Epsilon) ? screenshot.CropCentralRectInProportion(requestedProportion) : screenshot;
        }

        private void ShowOneLayer(IPCB_Board board, TV6_Layer iv6)
        {
            IPCB_LayerStack layerStack = PCB.IPCB_BoardHelper.GetState_LayerStack(board);
            // Walks every physical layer, displays only the one whose V6 id matches and makes it
            // the current layer; all other layers are hidden.
            IPCB_LayerObject layerObj = layerStack.First(TLayerClassID.eLayerClass_Physical);
            while (layerObj != null)
            {
                bool displayedFlag = PCB.IPCB_LayerObjectHelper.V6_LayerID(layerObj) == iv6;
                board.SetState_LayerIsDisplayed(layerObj.Internal_V7_LayerID(), displayedFlag);
                if (displayedFlag)
                {
                    board.SetState_CurrentLayerV7(layerObj.Internal_V7_LayerID());
                }

                layerObj = layerStack.Next(TLayerClassID.eLayerClass_Physical, layerObj);
            }
        }

        public Bitmap MakeScreenshot(IPCB_Board board)
        {
            string boardFilePath = simulator.Board.GetState_FileName();
            IServerDocumentView serverDocView = PDNAServiceProvider.ADService.GetDocumentByPath(boardFilePath).GetSnippetView();

            Bitmap screenshot = null;
            // Only a PCB document view is rendered; for any other document the method returns
            // null.
            if (serverDocView.GetOwnerDocument() != null && serverDocView.GetOwnerDocument().GetKind() == "PCB")
            {
                int x = 0;
                int y = 0;
                int width = 0;
                int height = 0;
                ((IExternalForm)serverDocView).GetBounds(ref x, ref y, ref width, ref height);

                // The bitmap takes the view window's size from GetBounds, and the same full-size
                // rectangle is passed to RenderToDC as both source and destination.
                screenshot = new Bitmap(width, height);
                Rect screenshotRect = new Rect();
                screenshotRect.Bottom = height;
                screenshotRect.Right = width;

                Graphics graphicsFromBitmap = Graphics.FromImage(screenshot);
                global::System.IntPtr hdc = graphicsFromBitmap.GetHdc();
                // Reinterprets the bits of the device-context handle as an unsigned 64-bit value
                // through its bytes, which keeps the bit pattern of any handle value.
                System.UIntPtr ptr = new System.UIntPtr((ulong)global::System.BitConverter.ToUInt64(global::System.BitConverter.GetBytes(hdc.ToInt64()), 0));
                board = PCB.IPCB_ServerInterfaceHelper.GetPCBBoardByPath(DXP.GlobalVars.PCBServer, serverDocView.GetOwnerDocument().GetFileName());
                PCB.IPCB_BoardHelper.GetState_MainGraphicalView(board).RenderToDC((object)(UIntPtrHelper.ToObject(ptr)), width, height, screenshotRect, screenshotRect);
                // Drawing done through the handle lands in the bitmap once the handle is released;
                // the Graphics object cannot be used in between.
                graphicsFromBitmap.ReleaseHdc(hdc);
            }

            return screenshot;
        }
    }
}
