// Stand-in for the analyzer engine's PDNAnalyzer.Data.JsonResultChild: one copper shape of a net on a layer, as
// triangles (Patches, 1-based indexes into Vertices) with the current density and voltage at each vertex.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PDNA.DataModel;
using PDNAnalyzer.Data.Common;

namespace PDNAnalyzer.Data
{
    public class JsonResultChild
    {
        public string Net { get; set; }

        public LayerObject Layer { get; set; }

        public bool IsVia { get; set; }

        public List<double[]> Vertices { get; } = new List<double[]>();

        public List<int[]> Patches { get; } = new List<int[]>();

        public List<double> CurrentDensity { get; } = new List<double>();

        public List<double> Voltage { get; } = new List<double>();

        public Bounds CurrentDensityBounds => new Bounds(CurrentDensity.DefaultIfEmpty().Min(), CurrentDensity.DefaultIfEmpty().Max());

        /// <summary>A layer between the two outer copper layers of the simulator's stack.</summary>
        public bool IsInternalLayer(PDNAnalyzer.SimulatorManager simulator)
        {
            var copper = simulator.Layers.Where(x => !x.IsSynthetic).ToList();
            int index = copper.IndexOf(Layer);
            return index > 0 && index < copper.Count - 1;
        }

        /// <summary>Fills the triangles, scaled from the box's corner by the factor.</summary>
        public void DrawOnBitmap(Graphics graphics, Pen pen, Brush brush, BoundBox bounds, double scale)
        {
            foreach (int[] patch in Patches)
            {
                PointF[] points = patch.Select(i => new PointF((float)((Vertices[i - 1][0] - bounds.MinX) * scale),
                    (float)((bounds.MaxY - Vertices[i - 1][1]) * scale))).ToArray();
                graphics.FillPolygon(brush, points);
                graphics.DrawPolygon(pen, points);
            }
        }

        public struct Bounds
        {
            public Bounds(double min, double max)
            {
                Min = min;
                Max = max;
            }

            public double Min { get; }

            public double Max { get; }
        }
    }
}
