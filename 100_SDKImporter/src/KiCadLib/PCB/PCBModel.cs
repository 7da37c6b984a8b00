using System.Collections.Generic;
using PCB;
using SDKImporter.Common;
using SDKImporter.Common.Geometry;

namespace KiCadLib.PCB
{
    /// <summary>
    /// A vertex of a line or outline, in millimetres, with the width drawn to it.
    /// </summary>
    class Pt
    {
        public Pt(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}, {1})", X, Y);
        }
    }

    enum ArcDirection { Plus, Minus }

    /// <summary>
    /// An arc vertex: from Begin to End around PhysicalCenter with radius R; Plus turns
    /// counter-clockwise.
    /// </summary>
    class Arc
    {
        public Pt Begin { get; set; }
        public Pt End { get; set; }
        public double R { get; set; }
        public ArcDirection Direction { get; set; }
        public CoordPoint PhysicalCenter { get; set; }
        public double Width { get; set; }
    }

    /// <summary>
    /// The vertices of a line: points and arcs in drawing order.
    /// </summary>
    class VertexList : List<object>
    {
        /// <summary>
        /// The point at index, an arc giving its end when walking back (step -1) and its begin when
        /// walking on; null outside the list.
        /// </summary>
        public Pt GetPoint(int index, int step)
        {
            if (index < 0 || index >= Count) return null;
            var arc = this[index] as Arc;
            if (arc != null) return step < 0 ? arc.End : arc.Begin;
            return this[index] as Pt;
        }
    }

    /// <summary>
    /// Anything of a board or footprint, on a KiCad layer such as "F.Cu".
    /// </summary>
    class PCBPrimitive
    {
        public string Layer { get; set; }

        public override string ToString()
        {
            return GetType().Name + " on " + Layer;
        }
    }

    class Line : PCBPrimitive
    {
        public VertexList Vertices { get; } = new VertexList();
        public double Width { get; set; }
    }

    /// <summary>
    /// An open line: a segment, track or arc.
    /// </summary>
    class PCBLine : Line
    {
    }

    /// <summary>
    /// A closed graphic outline.
    /// </summary>
    class PCBGrPolygone : Line
    {
        public bool Filled { get; set; }
    }

    class PCBRect : PCBPrimitive
    {
        public Pt Start { get; set; }
        public Pt End { get; set; }
        public double Width { get; set; }
        public bool Filled { get; set; }
    }

    class PCBCircle : PCBPrimitive
    {
        public Pt Center { get; set; }
        public double Radius { get; set; }
        public double Width { get; set; }
        public bool Filled { get; set; }
    }

    class PCBText : PCBPrimitive
    {
        public string Kind { get; set; }
        public string Text { get; set; }
        public Pt Position { get; set; }
        public double Rotation { get; set; }
        public double Height { get; set; }
        public double Thickness { get; set; }
        public bool Hidden { get; set; }
        public bool Mirrored { get; set; }

        public override string ToString()
        {
            return "Text '" + Text + "' on " + Layer;
        }
    }

    /// <summary>
    /// A footprint pad: its number, kind (smd, thru_hole, np_thru_hole, connect), shape, size,
    /// drill and the layers it is on.
    /// </summary>
    class PCBSymbolPad : PCBPrimitive
    {
        public string Number { get; set; }
        public string PadType { get; set; }
        public string Shape { get; set; }
        public Pt Position { get; set; }
        public double Rotation { get; set; }
        public double SizeX { get; set; }
        public double SizeY { get; set; }
        public double Drill { get; set; }
        public List<string> Layers { get; } = new List<string>();

        public override string ToString()
        {
            return "Pad " + Number;
        }
    }

    /// <summary>
    /// A footprint: its library name and the primitives it is drawn with, relative to Position.
    /// </summary>
    class PCBComponent : PCBPrimitive
    {
        public string Footprint { get; set; }
        public string Description { get; set; }
        public string Tags { get; set; }
        public Pt Position { get; set; }
        public double Rotation { get; set; }
        public List<PCBPrimitive> Primitives { get; } = new List<PCBPrimitive>();

        public override string ToString()
        {
            return "Footprint " + Footprint;
        }
    }

    class PCBContainer
    {
        public List<PCBPrimitive> Primitives { get; } = new List<PCBPrimitive>();
    }

    /// <summary>
    /// A board or footprint library read into primitives.
    /// </summary>
    abstract class PCBDocument : Document
    {
        protected PCBDocument(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }

        public PCBContainer Container { get; } = new PCBContainer();

        public string Version { get; set; }
    }

    class PCBBoard : PCBDocument
    {
        public PCBBoard(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }
    }

    /// <summary>
    /// A ".pretty" folder: the footprint files of it chosen for import, by footprint name.
    /// </summary>
    class PCBLibraryDocument : PCBDocument
    {
        public PCBLibraryDocument(SDKImporter.KiCad.Project project, string folder, ILogReportOption reportOptions)
            : base(project, folder, reportOptions)
        {
        }

        public Dictionary<string, string> ModuleList { get; } = new Dictionary<string, string>();
    }
}
