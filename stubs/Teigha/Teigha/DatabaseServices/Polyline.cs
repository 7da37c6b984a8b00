// Stand-in for the Teigha library's Teigha.DatabaseServices.Polyline: a light polyline of vertices with bulges and widths.
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbPolyline")]
    public class Polyline : Curve
    {
        /// <summary>
        /// Filled directly in this stub; Teigha's Polyline has no such list and takes vertices
        /// through AddVertexAt.
        /// </summary>
        public List<(Point2d Point, double Bulge, double StartWidth, double EndWidth)> Vertices { get; } = new List<(Point2d, double, double, double)>();
        public bool Closed { get; set; }
        public int NumberOfVertices => Vertices.Count;

        public Point2d GetPoint2dAt(int index) => Vertices[index].Point;
        public double GetBulgeAt(int index) => Vertices[index].Bulge;
        public double GetStartWidthAt(int index) => Vertices[index].StartWidth;
        public double GetEndWidthAt(int index) => Vertices[index].EndWidth;
    }
}
