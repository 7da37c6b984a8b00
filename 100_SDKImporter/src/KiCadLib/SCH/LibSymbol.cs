/*
 * Models a library symbol as the reader builds it. The symbol holds flags with defaults, named
 * fields, a footprints list and a flat list of drawing items; each item records the unit and
 * alternate it belongs to, plus its stroke and fill. SymPin adds the pin data and maps V6 tokens
 * and angles onto its enums.
 */
using System.Collections.Generic;

namespace KiCadLib.SCH
{
    /// <summary>
    /// A library symbol: its fields, flags and drawing items by unit and body style.
    /// </summary>
    class LibSymbol
    {
        public LibSymbol(int tag)
        {
            // A new symbol counts as one unit with one alternate, shows pin names and numbers, and
            // is included in BOM and on board. Its lists start empty so callers can add to them at
            // once.
            Tag = tag;
            UnitCount = 1;
            NumAlternates = 1;
            ShowPinName = true;
            ShowPinNumber = true;
            IncludeInBom = true;
            IncludeOnBoard = true;
            Footprints = new List<string>();
            UserFields = new List<SymField>();
            Drawings = new List<SymDrawingBase>();
        }

        public int Tag { get; }
        public string Name { get; set; }
        public string SymName { get; set; }
        public int UnitCount { get; set; }
        public int NumAlternates { get; set; }
        public bool ShowPinName { get; set; }
        public bool ShowPinNumber { get; set; }
        public int Offset { get; set; }
        public bool PowerSymbol { get; set; }
        public bool IncludeInBom { get; set; }
        public bool IncludeOnBoard { get; set; }
        public bool Locked { get; set; }
        public string Keywords { get; set; }
        public string Description { get; set; }
        public List<string> Footprints { get; set; }
        public SymField RefDes { get; set; }
        public SymField Value { get; set; }
        public SymField PcbFootprint { get; set; }
        public SymField UserDocLink { get; set; }
        /// <summary>
        /// UserFields and Drawings have no setter, so each symbol keeps the same lists for its
        /// whole life and they are filled in place.
        /// </summary>
        public List<SymField> UserFields { get; }
        public List<SymDrawingBase> Drawings { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    class SchSymbolList : List<LibSymbol>
    {
    }

    class SymDrawingBase
    {
        /// <summary>
        /// Say which unit and alternate of the owning symbol the item belongs to, numbered against
        /// its UnitCount and NumAlternates.
        /// </summary>
        public int UnitNumber { get; set; }
        public int AlternateNumber { get; set; }
        public StrokeBase Stroke { get; set; }
        public int PenSize { get; set; }
        public LineType LineType { get; set; }
        public FillType Fill { get; set; }
    }

    class SymRectangle : SymDrawingBase
    {
        public Pt P1 { get; set; }
        public Pt P2 { get; set; }
    }

    class SymCircle : SymDrawingBase
    {
        public Pt Position { get; set; }
        public int Radius { get; set; }
    }

    class SymArc : SymDrawingBase
    {
        public Pt Start { get; set; }
        public Pt End { get; set; }
        public Pt Position { get; set; }
        public int Radius { get; set; }
        public double ArcStart { get; set; }
        public double ArcEnd { get; set; }
    }

    class SymPolygon : SymDrawingBase
    {
        /// <summary>
        /// NumVertex is a separate count; this class does not keep it in step with the list.
        /// </summary>
        public PtList Vertex { get; set; }
        public int NumVertex { get; set; }
    }

    class SymBezier : SymDrawingBase
    {
        public PtList Vertex { get; set; }
        public int NumVertex { get; set; }
    }

    class SymText : SymDrawingBase
    {
        /// <summary>
        /// Each text item owns its own SchTextBase, created together with the item.
        /// </summary>
        public SchTextBase Text { get; } = new SchTextBase();
    }

    /// <summary>
    /// A symbol pin: electrical type, graphic shape, place, length, name and number.
    /// </summary>
    class SymPin : SymDrawingBase
    {
        public enum PinType { Input, Output, Bidirectional, TriState, Passive, Free, Unspecified, PowerIn, PowerOut, OpenCollector, OpenEmitter, NoConnect }
        public enum PinGraphicShape { Line, Inverted, Clock, InvertedClock, InputLow, ClockLow, OutputLow, EdgeClockHigh, NonLogic }

        public SymPin(LibSymbol owner)
        {
            Owner = owner;
            // Pins start visible; Owner links back to the symbol that holds the pin.
            Visible = true;
        }

        public LibSymbol Owner { get; set; }
        public PinType Type { get; set; }
        public PinGraphicShape Shape { get; set; }
        public Pt Pos { get; set; }
        public SchTextBase.Orientation Orientation { get; set; }
        public int Length { get; set; }
        public string Name { get; set; }
        public string PinNumber { get; set; }
        public int SizeName { get; set; }
        public int SizeNum { get; set; }
        public bool Visible { get; set; }

        public static PinType PinTypeFromV6Token(string token)
        {
            // Tokens are matched exactly and case-sensitively. Any token not listed, including
            // unspecified or a null token, gives Unspecified.
            switch (token)
            {
                case "input": return PinType.Input;
                case "output": return PinType.Output;
                case "bidirectional": return PinType.Bidirectional;
                case "tri_state": return PinType.TriState;
                case "passive": return PinType.Passive;
                case "free": return PinType.Free;
                case "power_in": return PinType.PowerIn;
                case "power_out": return PinType.PowerOut;
                case "open_collector": return PinType.OpenCollector;
                case "open_emitter": return PinType.OpenEmitter;
                case "no_connect": return PinType.NoConnect;
                default: return PinType.Unspecified;
            }
        }

        public static PinGraphicShape PinShapeFromV6Token(string token)
        {
            // Plain line has no case of its own: it and any unknown token fall to the default Line
            // shape.
            switch (token)
            {
                case "inverted": return PinGraphicShape.Inverted;
                case "clock": return PinGraphicShape.Clock;
                case "inverted_clock": return PinGraphicShape.InvertedClock;
                case "input_low": return PinGraphicShape.InputLow;
                case "clock_low": return PinGraphicShape.ClockLow;
                case "output_low": return PinGraphicShape.OutputLow;
                case "edge_clock_high": return PinGraphicShape.EdgeClockHigh;
                case "non_logic": return PinGraphicShape.NonLogic;
                default: return PinGraphicShape.Line;
            }
        }

        // Pin angle: 0 points right, 90 up, 180 left, 270 down.
        public static SchTextBase.Orientation PinOrientFromV6IntToken(int angle)
        {
            // The angle is first brought into 0 to 359, so -90 becomes 270 (Down) and 450 becomes
            // 90 (Up). Any angle other than 90, 180 or 270, such as 45, comes out Right.
            switch (((angle % 360) + 360) % 360)
            {
                case 90: return SchTextBase.Orientation.Up;
                case 180: return SchTextBase.Orientation.Left;
                case 270: return SchTextBase.Orientation.Down;
                default: return SchTextBase.Orientation.Right;
            }
        }
    }
}
