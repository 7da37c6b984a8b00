using System.Collections.Generic;
using System.Drawing;
using Melnotro.GeometryMaker;
using SCHInterfaces;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// What one paint of a document shares between its objects: the owner document and its colours,
    /// the connection arrays for junctions, the dim levels and the fonts already made.
    /// </summary>
    public class SchDrawProperties
    {
        public ISchDocument OwnerDocument { get; set; }
        public Color DocumentAreaColor { get; set; } = ColorManager.SheetArea;
        public Color SelectionColor { get; set; } = ColorManager.HandleBorder;
        public Dictionary<int, FontInfo> FontCache { get; } = new Dictionary<int, FontInfo>();
        public IGraphicalObject FirstSelectedObj { get; set; }
        public IConnectionsArray WireConnections { get; set; }
        public IConnectionsArray BusConnections { get; set; }
        public bool WireDisplay { get; set; }
        public bool BusDisplay { get; set; }
        public Color WireAutoJunctionsColor { get; set; }
        public Color BusAutoJunctionsColor { get; set; }
        public int RadiusJunctionWire { get; set; }
        public int RadiusJunctionBus { get; set; }
        public bool DocumentIsDimmed { get; set; }
        public bool DocumentIsMasked { get; set; }
        public int PhysicalViewDimLevel { get; set; }
        public int AFDimLevel { get; set; }
        public bool DisplayStringsAsRotated { get; set; }
        public bool ShowPinDesignator { get; set; }
    }
}
