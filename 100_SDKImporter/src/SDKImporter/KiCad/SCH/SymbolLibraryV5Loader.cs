/*
 * Parses a version 5 symbol library text file line by line into LibSymbol objects and adds them to
 * the document's symbol list. A DEF line opens the current symbol and ENDDEF stores it. Lines in
 * between are fields, footprint filters or, between DRAW and ENDDRAW, draw items, and the first
 * token of each line picks its handler. Every token is read by its fixed position in the line, and
 * progress counts lines.
 */
using System.Collections.Generic;
using System.IO;
using KiCadLib.SCH;
using KiCadStringUtil;
using SDKImporter.Common;
using SDKImporter.Common.Tokenize;

namespace SDKImporter.KiCad.SCH
{
    /// <summary>
    /// Loads a KiCad version 5 symbol library ("EESchema-LIBRARY"): each DEF ... ENDDEF block is a
    /// symbol with its fields and DRAW items, in mils.
    /// </summary>
    internal class SymbolLibraryV5Loader : DocumentLoader
    {
        public SymbolLibraryV5Loader(SchLibDocument document) : base(document)
        {
        }

        private new SchLibDocument Document => (SchLibDocument)base.Document;

        public override bool LoadFromFile()
        {
            if (!File.Exists(Document.SrcFileName))
            {
                LogError("Document " + Document.SrcFileName + " doesn't exists");
                return false;
            }
            string[] lines = File.ReadAllLines(Document.SrcFileName);
            // The first line must start with the header; otherwise nothing is read and loading
            // fails.
            if (!lines.SecureGetAt(0).StartsWith("EESchema-LIBRARY"))
            {
                LogError("'EESchema-LIBRARY' header not found in document: " + Document.SrcFileName);
                return false;
            }
            // The version is the text after "Version " on the header line.
            Document.Version = StringUtils.After(lines[0], "Version ");
            MaxTag = lines.Length;

            LibSymbol symbol = null;
            bool inDraw = false;
            // Reading starts after the header. symbol is the open DEF block and is null between
            // blocks.
            for (int i = 1; i < lines.Length; i++)
            {
                List<Token> tokens = TokenizeUtils.Tokenise(lines[i]);
                string key = tokens.SecureGetAt(0).Value;
                // Blank and "#" lines are skipped before progress is reported, so they do not
                // advance it.
                if (key.Length == 0 || key.StartsWith("#"))
                {
                    continue;
                }
                if (key == "DEF")
                {
                    symbol = new LibSymbol(i);
                    // DEF tokens are name, reference, unused, text offset, pin-number flag,
                    // pin-name flag, unit count, locked and option. A leading "~" is dropped from
                    // the name, so "~GND" gives "GND".
                    symbol.Name = tokens.SecureGetAt(1).Value.TrimStart('~');
                    symbol.SymName = symbol.Name;
                    symbol.Offset = tokens.SecureGetAt(4).IntValue;
                    symbol.ShowPinNumber = tokens.SecureGetAt(5).Value == "Y";
                    symbol.ShowPinName = tokens.SecureGetAt(6).Value == "Y";
                    // A unit count below 1 becomes 1.
                    symbol.UnitCount = System.Math.Max(1, tokens.SecureGetAt(7).IntValue);
                    // The option flag "P" marks a power symbol, which the schematic importer can
                    // place as a power port.
                    symbol.PowerSymbol = tokens.SecureGetAt(9).Value == "P";
                }
                else if (symbol == null)
                {
                    // Lines outside a DEF block are only warned about.
                    LogWarning("Line outside of a symbol: " + lines[i]);
                }
                else if (key == "ENDDEF")
                {
                    // Only ENDDEF adds the open symbol to the list.
                    Document.Symbols.Add(symbol);
                    symbol = null;
                }
                else if (key == "DRAW")
                {
                    inDraw = true;
                }
                else if (key == "ENDDRAW")
                {
                    inDraw = false;
                }
                else if (key == "$FPLIST")
                {
                    // Consumes the filter lines up to $ENDFPLIST and leaves i on that line, which
                    // the for loop then steps past.
                    while (++i < lines.Length && !lines[i].StartsWith("$ENDFPLIST"))
                    {
                        symbol.Footprints.Add(lines[i].Trim());
                    }
                }
                else if (key.Length > 1 && key[0] == 'F' && char.IsDigit(key[1]))
                {
                    // Keys such as F0 or F12 are fields; the digit test keeps other keys that
                    // begin with F out.
                    LoadField(symbol, tokens);
                }
                else if (key == "ALIAS")
                {
                }
                else if (inDraw)
                {
                    SymDrawingBase draw = LoadDrawItem(key, tokens);
                    if (draw == null)
                    {
                        LogWarning("Unknown draw item: " + lines[i]);
                    }
                    else
                    {
                        // A pin gets its owning symbol here, because LoadDrawItem creates it
                        // without one.
                        if (draw is SymPin pin) pin.Owner = symbol;
                        // NumAlternates ends as the highest body style number found among the
                        // drawings.
                        if (draw.AlternateNumber > symbol.NumAlternates) symbol.NumAlternates = draw.AlternateNumber;
                        symbol.Drawings.Add(draw);
                    }
                }
                LastProcessedTag = i;
                DoProgress();
            }
            return true;
        }

        // Fn "text" x y size H|V V|I hjust vjust+style ["name"]
        private static void LoadField(LibSymbol symbol, List<Token> tokens)
        {
            // The constructor gets the quoted text and the size token.
            var field = new SymField(tokens.SecureGetAt(1).Value, tokens.SecureGetAt(4).IntValue);
            // The number is the text after the F, so "F12" gives 12.
            field.Number = int.Parse(tokens.SecureGetAt(0).Value.Substring(1));
            field.Pos = new Pt(tokens.SecureGetAt(2).IntValue, tokens.SecureGetAt(3).IntValue);
            // "V" makes the field vertical; any other value leaves it horizontal.
            field.Orient = tokens.SecureGetAt(5).Value == "V" ? SchTextBase.Orientation.Up : SchTextBase.Orientation.Right;
            // "I" marks an invisible field.
            field.Hide = tokens.SecureGetAt(6).Value == "I";
            field.HorizAlign = SchTextBase.HorizontalAlignFromV5Token(tokens.SecureGetAt(7).Value);
            string style = tokens.SecureGetAt(8).Value;
            field.VertAlign = SchTextBase.VerticalAlignFromV5Token(style);
            // The style token holds the vertical alignment, then an italic letter, then a bold
            // letter: "CNN" is neither italic nor bold, and "CIB" is both.
            field.Italic = style.Length > 1 && style[1] == 'I';
            field.Bold = style.Length > 2 && style[2] == 'B';
            field.UserName = tokens.SecureGetAt(9).Value;
            // Fields 0 to 3 fill the reference, value, footprint and documentation slots; higher
            // numbers are kept as user fields.
            switch (field.Number)
            {
                case 0: symbol.RefDes = field; break;
                case 1: symbol.Value = field; break;
                case 2: symbol.PcbFootprint = field; break;
                case 3: symbol.UserDocLink = field; break;
                default: symbol.UserFields.Add(field); break;
            }
        }

        private static SymDrawingBase LoadDrawItem(string key, List<Token> t)
        {
            switch (key)
            {
                case "S":   // S x1 y1 x2 y2 unit convert thickness fill
                    // The rectangle corners are tokens 1 to 4, and unit, convert, thickness and
                    // fill start at token 5.
                    return Common(new SymRectangle { P1 = new Pt(t.SecureGetAt(1).IntValue, t.SecureGetAt(2).IntValue), P2 = new Pt(t.SecureGetAt(3).IntValue, t.SecureGetAt(4).IntValue) }, t, 5);
                case "C":   // C x y r unit convert thickness fill
                    return Common(new SymCircle { Position = new Pt(t.SecureGetAt(1).IntValue, t.SecureGetAt(2).IntValue), Radius = t.SecureGetAt(3).IntValue }, t, 4);
                case "A":   // A x y r start end unit convert thickness fill sx sy ex ey, angles in tenths of a degree
                    // The angles are divided by 10, so 1800 becomes 180.0; the end points are
                    // tokens 10 to 13.
                    return Common(new SymArc
                    {
                        Position = new Pt(t.SecureGetAt(1).IntValue, t.SecureGetAt(2).IntValue),
                        Radius = t.SecureGetAt(3).IntValue,
                        ArcStart = t.SecureGetAt(4).IntValue / 10.0,
                        ArcEnd = t.SecureGetAt(5).IntValue / 10.0,
                        Start = new Pt(t.SecureGetAt(10).IntValue, t.SecureGetAt(11).IntValue),
                        End = new Pt(t.SecureGetAt(12).IntValue, t.SecureGetAt(13).IntValue)
                    }, t, 6);
                case "P":   // P n unit convert thickness x1 y1 ... fill
                case "B":
                    // The n points follow the four header tokens, two tokens per point from token
                    // 5, and the fill comes after them. A 3-point line has its points at tokens 5
                    // to 10 and its fill at token 11.
                    int count = t.SecureGetAt(1).IntValue;
                    var points = new PtList();
                    for (int i = 0; i < count; i++)
                    {
                        points.Add(new Pt(t.SecureGetAt(5 + 2 * i).IntValue, t.SecureGetAt(6 + 2 * i).IntValue));
                    }
                    SymDrawingBase poly = key == "P" ? (SymDrawingBase)new SymPolygon { Vertex = points, NumVertex = count } : new SymBezier { Vertex = points, NumVertex = count };
                    // Common reads unit and convert from tokens 2 and 3 and thickness from 4. The
                    // token it reads as fill (5) is a coordinate, so the fill is read again after
                    // the points.
                    Common(poly, t, 2);
                    poly.Fill = FillFromToken(t.SecureGetAt(5 + 2 * count).Value);
                    return poly;
                case "T":   // T angle x y size hidden unit convert text [italic bold hjust vjust]
                    // Text keeps its unit and convert at tokens 6 and 7, so Common's layout is not
                    // used here.
                    var text = new SymText { UnitNumber = t.SecureGetAt(6).IntValue, AlternateNumber = t.SecureGetAt(7).IntValue };
                    // A "~" in the text is turned into a space.
                    text.Text.Value = t.SecureGetAt(8).Value.Replace('~', ' ');
                    text.Text.Pos = new Pt(t.SecureGetAt(2).IntValue, t.SecureGetAt(3).IntValue);
                    // The angle is in tenths of a degree; dividing by 10 gives degrees, so 900
                    // gives 90.
                    text.Text.SetOrientFromV6Token(t.SecureGetAt(1).IntValue / 10);
                    text.Text.Height = t.SecureGetAt(4).IntValue;
                    // Any non-zero hidden flag hides the text.
                    text.Text.Hide = t.SecureGetAt(5).IntValue != 0;
                    text.Text.Italic = t.SecureGetAt(9).Value == "Italic";
                    text.Text.Bold = t.SecureGetAt(10).IntValue != 0;
                    return text;
                case "X":   // X name number x y length U|D|L|R sizenum sizename unit convert etype [shape]
                    var pin = new SymPin(null)
                    {
                        Name = t.SecureGetAt(1).Value,
                        PinNumber = t.SecureGetAt(2).Value,
                        Pos = new Pt(t.SecureGetAt(3).IntValue, t.SecureGetAt(4).IntValue),
                        Length = t.SecureGetAt(5).IntValue,
                        SizeNum = t.SecureGetAt(7).IntValue,
                        SizeName = t.SecureGetAt(8).IntValue,
                        UnitNumber = t.SecureGetAt(9).IntValue,
                        AlternateNumber = t.SecureGetAt(10).IntValue,
                        Type = PinTypeFromV5Token(t.SecureGetAt(11).Value)
                    };
                    // The letter is the direction the pin points from its connection point.
                    switch (t.SecureGetAt(6).Value)
                    {
                        case "U": pin.Orientation = SchTextBase.Orientation.Up; break;
                        case "D": pin.Orientation = SchTextBase.Orientation.Down; break;
                        case "L": pin.Orientation = SchTextBase.Orientation.Left; break;
                        // Any letter other than U, D or L points the pin right.
                        default: pin.Orientation = SchTextBase.Orientation.Right; break;
                    }
                    // A shape that begins with "N" marks an invisible pin, and the N is removed
                    // before the shape is decoded, so "NI" is a hidden inverted pin. An empty
                    // shape gives a visible plain line.
                    string shape = t.SecureGetAt(12).Value;
                    pin.Visible = !shape.StartsWith("N");
                    pin.Shape = PinShapeFromV5Token(pin.Visible ? shape : shape.Substring(1));
                    return pin;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the common tail of rectangle, circle and arc lines: unit, convert, thickness and
        /// fill from unitIndex on. A circle has its unit at token 4 and its fill at token 7.
        /// </summary>
        private static SymDrawingBase Common(SymDrawingBase draw, List<Token> t, int unitIndex)
        {
            draw.UnitNumber = t.SecureGetAt(unitIndex).IntValue;
            draw.AlternateNumber = t.SecureGetAt(unitIndex + 1).IntValue;
            draw.PenSize = t.SecureGetAt(unitIndex + 2).IntValue;
            draw.Fill = FillFromToken(t.SecureGetAt(unitIndex + 3).Value);
            return draw;
        }

        private static FillType FillFromToken(string token)
        {
            switch (token)
            {
                // "F" fills with the pen colour and "f" with the background colour; any other
                // token means no fill.
                case "F": return FillType.PenColor;
                case "f": return FillType.BackgroundColor;
                default: return FillType.None;
            }
        }

        private static SymPin.PinType PinTypeFromV5Token(string token)
        {
            switch (token)
            {
                case "I": return SymPin.PinType.Input;
                case "O": return SymPin.PinType.Output;
                case "B": return SymPin.PinType.Bidirectional;
                case "T": return SymPin.PinType.TriState;
                case "P": return SymPin.PinType.Passive;
                case "W": return SymPin.PinType.PowerIn;
                case "w": return SymPin.PinType.PowerOut;
                case "C": return SymPin.PinType.OpenCollector;
                case "E": return SymPin.PinType.OpenEmitter;
                case "N": return SymPin.PinType.NoConnect;
                // Any unknown letter gives Unspecified.
                default: return SymPin.PinType.Unspecified;
            }
        }

        private static SymPin.PinGraphicShape PinShapeFromV5Token(string token)
        {
            switch (token)
            {
                case "I": return SymPin.PinGraphicShape.Inverted;
                case "C": return SymPin.PinGraphicShape.Clock;
                // The clock and inverted letters may come in either order.
                case "IC": case "CI": return SymPin.PinGraphicShape.InvertedClock;
                case "L": return SymPin.PinGraphicShape.InputLow;
                case "CL": return SymPin.PinGraphicShape.ClockLow;
                case "V": return SymPin.PinGraphicShape.OutputLow;
                case "F": return SymPin.PinGraphicShape.EdgeClockHigh;
                case "X": return SymPin.PinGraphicShape.NonLogic;
                // An empty or unknown shape is a plain line.
                default: return SymPin.PinGraphicShape.Line;
            }
        }
    }
}
