using System.Collections.Generic;

namespace KiCadLib.SCH
{
    /// <summary>
    /// Anything placed on a sheet.
    /// </summary>
    class SchItemBase
    {
        public string Uuid { get; set; }
    }

    enum PinShape { Unspecified, Input, Output, Bidirectional, TriState, Passive }

    /// <summary>
    /// A text, label, field or port: its string, place and style.
    /// </summary>
    class SchTextBase : SchItemBase
    {
        public enum Orientation { Right, Up, Left, Down }
        public enum HorizontalAlign { Left, Center, Right }
        public enum VerticalAlign { Top, Center, Bottom }

        public SchTextBase()
        {
            Value = string.Empty;
            Pos = new Pt(0, 0);
            HorizAlign = HorizontalAlign.Center;
            VertAlign = VerticalAlign.Center;
            Properties = new List<SymField>();
        }

        public string Value { get; set; }
        public Pt Pos { get; set; }
        public Orientation Orient { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public int Thickness { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Hide { get; set; }
        public bool Mirrored { get; set; }
        public HorizontalAlign HorizAlign { get; set; }
        public VerticalAlign VertAlign { get; set; }
        public PinShape Shape { get; set; }
        public bool IsV6 { get; set; }
        public bool FieldsAutoplaced { get; set; }
        public List<SymField> Properties { get; set; }

        // from V5 field: L, C or R
        public static HorizontalAlign HorizontalAlignFromV5Token(string token)
        {
            switch (token)
            {
                case "L": return HorizontalAlign.Left;
                case "R": return HorizontalAlign.Right;
                default: return HorizontalAlign.Center;
            }
        }

        // from V5 field style: first char T, C or B
        public static VerticalAlign VerticalAlignFromV5Token(string token)
        {
            switch (string.IsNullOrEmpty(token) ? ' ' : token[0])
            {
                case 'T': return VerticalAlign.Top;
                case 'B': return VerticalAlign.Bottom;
                default: return VerticalAlign.Center;
            }
        }

        // from V5 sheet port side: R, T, L or B
        public static Orientation PinOrienFromV5StringToken(string token)
        {
            switch (token)
            {
                case "T": return Orientation.Up;
                case "L": return Orientation.Left;
                case "B": return Orientation.Down;
                default: return Orientation.Right;
            }
        }

        // from V6 angle in degrees
        public void SetOrientFromV6Token(int angle)
        {
            switch (((angle % 360) + 360) % 360)
            {
                case 90: Orient = Orientation.Up; break;
                case 180: Orient = Orientation.Left; break;
                case 270: Orient = Orientation.Down; break;
                default: Orient = Orientation.Right; break;
            }
        }

        public void SetShapeFromV6Token(string token)
        {
            switch (token)
            {
                case "input": Shape = PinShape.Input; break;
                case "output": Shape = PinShape.Output; break;
                case "bidirectional": Shape = PinShape.Bidirectional; break;
                case "tri_state": Shape = PinShape.TriState; break;
                case "passive": Shape = PinShape.Passive; break;
                default: Shape = PinShape.Unspecified; break;
            }
        }
    }

    /// <summary>
    /// A numbered field of a symbol or sheet: 0 reference, 1 value, 2 footprint, 3 document link, then
    /// user fields.
    /// </summary>
    class SymField : SchTextBase
    {
        public SymField()
        {
        }

        public SymField(string value, int size)
        {
            Value = value;
            Height = size;
            Width = size;
        }

        public int? Number { get; set; }
        public string UserName { get; set; }
    }

    class SchJunction : SchItemBase
    {
        public string Name { get; set; }
        public string Dummy { get; set; }
        public Pt Pos { get; set; }
    }

    class SchNoConnect : SchItemBase
    {
        public string Name { get; set; }
        public string Dummy { get; set; }
        public Pt Pos { get; set; }
    }

    /// <summary>
    /// A V5 wire, bus or entry: keyword, two type words and its two ends.
    /// </summary>
    class SchWire : SchItemBase
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Type2 { get; set; }
        public Pt Start { get; set; }
        public Pt End { get; set; }
    }

    /// <summary>
    /// A V6 wire, bus or graphic polyline.
    /// </summary>
    class SchLine : SchItemBase
    {
        public enum WireType { WIRE, BUS, NOTES }

        public WireType Type { get; set; }
        public PtList Points { get; set; }
        public StrokeBase Stroke { get; set; }
    }

    class SchBitmap : SchItemBase
    {
        public SchBitmap()
        {
            Scale = 1.0;
            Data = new List<byte>();
        }

        public Pt Position { get; set; }
        public double Scale { get; set; }
        public List<byte> Data { get; }
    }

    /// <summary>
    /// Reference, unit, value and footprint of a symbol on one path of the hierarchy.
    /// </summary>
    class SchInstance
    {
        public string Path { get; set; }
        public string Reference { get; set; }
        public int? Unit { get; set; }
        public string Value { get; set; }
        public string Footprint { get; set; }
    }

    /// <summary>
    /// "Library:Symbol" naming a library symbol.
    /// </summary>
    class SchPartSpecifier
    {
        public SchPartSpecifier(string fullName)
        {
            FullName = fullName ?? string.Empty;
            string library, name;
            KiCadStringUtil.StringUtils.SplitComponentName(FullName, out library, out name);
            Library = library;
            Name = name;
        }

        public string FullName { get; }
        public string Library { get; }
        public string Name { get; }

        public override string ToString()
        {
            return FullName;
        }
    }

    class SchAlternateRef
    {
        public string Path { get; set; }
        public string Ref { get; set; }
        public string Part { get; set; }
    }

    class SchCmpBase : SchItemBase
    {
        public SchPartSpecifier Symbol { get; set; }
        public string Reference { get; set; }
        public string Value { get; set; }
        public string Footprint { get; set; }
        public Pt Position { get; set; }
        public int UnitNumber { get; set; }
        public int AlternateNumber { get; set; }
    }

    class SchCmpInstancePin
    {
        public SchCmpInstancePin(string number)
        {
            Number = number;
        }

        public string Number { get; }
        public string Uuid { get; set; }
    }

    /// <summary>
    /// A placed symbol with its fields, unit, placement and pins.
    /// </summary>
    class SchCmpInstance : SchCmpBase
    {
        public SchCmpInstance()
        {
            UserFields = new List<SymField>();
            Pins = new List<SchCmpInstancePin>();
            IncludeInBom = true;
            IncludeOnBoard = true;
        }

        public SymField ReferenceField { get; set; }
        public SymField ValueField { get; set; }
        public SymField PcbFootprintField { get; set; }
        public SymField UserDocLinkField { get; set; }
        public List<SymField> UserFields { get; set; }
        public List<SchAlternateRef> AltRefs { get; set; }
        public List<SchCmpInstancePin> Pins { get; }
        public int Rotation { get; set; }
        public bool Mirror { get; set; }
        public bool IncludeInBom { get; set; }
        public bool IncludeOnBoard { get; set; }
        public bool FieldsAutoplaced { get; set; }

        /// <summary>
        /// Reads the V5 orientation matrix. Unmirrored matrices are 1 0 0 -1 (0), 0 -1 -1 0 (90),
        /// -1 0 0 1 (180) and 0 1 1 0 (270); a matrix with its second row negated is the same turn
        /// mirrored about x.
        /// </summary>
        public void SetOrientation(int x1, int y1, int x2, int y2)
        {
            Mirror = x1 * y2 - y1 * x2 > 0;
            if (Mirror)
            {
                x2 = -x2;
                y2 = -y2;
            }
            if (x1 == 0 && y1 == -1 && x2 == -1 && y2 == 0) Rotation = 90;
            else if (x1 == -1 && y1 == 0 && x2 == 0 && y2 == 1) Rotation = 180;
            else if (x1 == 0 && y1 == 1 && x2 == 1 && y2 == 0) Rotation = 270;
            else Rotation = 0;
        }
    }

    /// <summary>
    /// All sheets of one schematic, the root first, and every component on them.
    /// </summary>
    class KiCadSchematic
    {
        public KiCadSchematic()
        {
            Sheets = new List<SchSheet>();
            AllComponents = new List<SchCmpBase>();
        }

        public SchSheet MainSheet { get; set; }
        public List<SchSheet> Sheets { get; }
        public List<SchCmpBase> AllComponents { get; }
    }
}
