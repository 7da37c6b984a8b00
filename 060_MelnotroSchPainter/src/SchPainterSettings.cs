/*
 * Holds the view and paint options for one schematic drawing and keeps a world-to-screen transform
 * in step with them. Assigning ZoomFactor or VirtualRect rebuilds DrawTransform as a Y-inverting
 * transform anchored at the virtual rectangle's left-top corner and scaled by the zoom. Until one
 * of them is assigned, DrawTransform is null. The coordinate helpers and the handle hit test all
 * read that transform.
 */
using System.Drawing;
using System.Windows;

using Melnotro.GeometryMaker;
using Basic;
using Rt_Schematic;

namespace Melnotro.Sch.Painter
{
    public class SchPainterSettings
    {
        /// <summary>
        /// This starts at the largest zoom the setter allows. It is a double but initialised from a
        /// float literal, as are the clamp bounds, so the stored value and the bounds widen the
        /// same way.
        /// </summary>
        private double zoomFactor = 0.00064f;
        private TMyRect virtualRect;

        public IDrawTransform DrawTransform { get; private set; }

        public Color SurfaceColor { get; set; } = ColorManager.SheetArea;

        public TMyRect VirtualRect
        {
            get { return virtualRect; }
            set 
            {
                virtualRect = value;
                // The transform depends on the rectangle's left-top corner, so it is rebuilt on
                // every assignment.
                UpdateDrawTransform(); 
            }
        }

        public TMyRect VirtualWorld { get; set; }

        public IDrawTransform DefaultDrawTransform { get; } = new InvertYTransform(new System.Windows.Point(0, 100000000), 0.00064f);

        public int HorizontalSysFontId { get; set; }
        public int VerticalSysFontId { get; set; }
        
        public double ZoomFactor
        {
            get { return zoomFactor; }
            set
            {
                // Metafile output takes any zoom unclamped. Otherwise the value is held between
                // 1.2e-6 and 0.00064, so 0.001 is stored as 0.00064.
                if (IsMetaFile)
                {
                    zoomFactor = value;
                }
                else
                {
                    if (value < 1.2e-6f)
                    {
                        zoomFactor = 1.2e-6f;
                    }
                    else if (value > 0.00064f)
                    {
                        zoomFactor = 0.00064f;
                    }
                    else
                    {
                        zoomFactor = value;
                    }
                }

                UpdateDrawTransform();
            }
        }

        public double MaxZoomFactor { get; set; } = 0.00064f;
        public double MinZoomFactor { get; set; } = 1.2e-6f;

        public TCoordRect ClipRectangle { get; set; }
        public bool Optimized { get; set; }
        public bool DrawComments { get; set; }
        public bool DrawFullDetail { get; set; }
        public bool DisplaySelections { get; set; } = true;
        public bool PaintWaterMark { get; set; } = true;
        public bool DisplayErrors { get; set; } = true;

        public Rt_Util.TPaintColorMode PaintColorMode { get; set; }

        public bool DrawWorkspace { get; set; } = true;

        public bool IsMetaFile { get; set; }
        public bool IsExport { get; set; }
        public bool IsMultiVariantExport { get; set; }
        public bool Inverted { get; set; }
        public bool Thickened { get; set; }

        public bool OverrideColors { get; set; }
        public Color OveridePinColor { get; set; }
        public Color OverideLineColor { get; set; }
        public Color OverideAreaColor { get; set; }

        public int FilteredObjectsBlend { get; set; } = 75;

        public bool Emphasize { get; set; }

        public string VariantId { get; set; }
        public bool OverideVariant { get; set; }

        public double ApplyCoordX(double value)
        {
            var valueX = value;
            var valueY = 0d;
            // Transforms the pair (value, 0) and keeps only X; while DrawTransform is still null,
            // the value comes back unchanged.
            DrawTransform?.ApplyCoordXY(ref valueX, ref valueY);
            return valueX;
        }

        public double ApplyCoordY(double value)
        {
            var valueX = 0d;
            var valueY = value;
            // Transforms the pair (0, value) and keeps only Y, with the same null fallback.
            DrawTransform?.ApplyCoordXY(ref valueX, ref valueY);
            return valueY;
        }

        private const int HANDLE_HALF_SIZE = 4;


        public bool IsPointOnHandle(int handleX, int handleY, int pointX, int pointY)
        {
            var pointXTo = ApplyCoordX(pointX);
            var pointYTo = ApplyCoordY(pointY);

            var handleXTo = ApplyCoordX(handleX);
            var handleYTo = ApplyCoordY(handleY);

            // Both points are compared in transformed units. The box reaches HANDLE_HALF_SIZE - 1
            // = 3 units each side, inclusive, so a handle at 100 accepts 97 to 103.
            if (pointXTo >= handleXTo - HANDLE_HALF_SIZE + 1 && pointXTo <= handleXTo + HANDLE_HALF_SIZE - 1 &&
                pointYTo >= handleYTo - HANDLE_HALF_SIZE + 1 && pointYTo <= handleYTo + HANDLE_HALF_SIZE - 1)
            {
                return true;
            }

            return false;
        }

        public bool IsPointOnHandle(System.Drawing.Point handle, int pointX, int pointY)
        {
            return IsPointOnHandle(handle.X, handle.Y, pointX, pointY);
        }

        private void UpdateDrawTransform()
        {
            // A new transform object replaces the old one each time, so anyone still holding the
            // previous DrawTransform keeps the old mapping.
            DrawTransform = 
                new InvertYTransform(new System.Windows.Point(VirtualRect.Left, VirtualRect.Top), ZoomFactor);
        }
    }
}
