/*
 * Reads a KiCad version 5 style schematic sheet from a text file into a SchSheet. LoadFromFile
 * walks the lines with one shared line index: it first reads the fixed header in a set order, then
 * dispatches each body block by its first word to a private Parse method. Each Parse method
 * receives that index by reference and must leave it past its own lines. Components go into both
 * Components and Items; wires, texts, junctions and no-connects go into Items only; hierarchical
 * sheet boxes go into SubSheets as SchSheetSpec with their SchSheetEntry pins; bitmaps go into
 * Bitmaps. Every line layout is positional, so each parser reads tokens by fixed index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using SDKImporter.Common.Tokenize;
using KiCadStringUtil;


namespace KiCadLib.SCH
{
    /// <summary>
    /// Holds one loaded sheet: header values taken from the file plus the parsed items; Instances
    /// is not filled by LoadFromFile.
    /// </summary>
    class SchSheet: SchItemBase
    {
        #region SCHEMATIC file parameters

        public KiCadSchematic ParentSchematic { get; }
        public bool IsSubSheet { get; set; }
        public SchSheet ParentSheet { get; set; }  // only valid for sub-sheets - set in instances

        public string Host { get; set; }
        public string Filename { get; set; }
        public string Version { get; set; }
        public List<string> LibNames { get; set; }
        /// <summary>
        /// The file name without folder or extension, so "power.sch" gives "power"; it is empty
        /// while Filename is empty.
        /// </summary>
        public string UniqueName
        {
            get { return Path.GetFileNameWithoutExtension(Filename); }
        }

        public string PaperName { get; set; }
        public PageSize Size { get; set; }
        public string Encoding { get; set; }

        public int SheetNumber { get; set; }
        public int SheetCount { get; set; }
        public string Title { get; set; }
        public string Date { get; set; }
        public string Rev { get; set; }
        public string Company { get; set; }
        public List<string> Comment { get; set; }
        
        public List<SchSheetSpec> SubSheets { get; set; }
        public List<SchBitmap> Bitmaps { get; set; }
        public List<SchCmpBase> Components { get; set; }
        public List<SchItemBase> Items { get; set; }

        public List<SchInstance> Instances { get; set; }
       
        #endregion


        #region Constructor & Destructor

        /// <summary>
        /// Sets the values a sheet has before any file is read: A4 paper, utf-8, sheet 1 of 1,
        /// Version "2" and empty lists, so parsers can add to them without null checks. Size stays
        /// null until a file is loaded.
        /// </summary>
        public SchSheet(KiCadSchematic parentSchematic)
        {
            ParentSchematic = parentSchematic;
            IsSubSheet = false;
            ParentSheet = null;

            Filename = string.Empty;
            Version = "2";    
            LibNames = new List<string>();

            PaperName = "A4";
            Encoding = "utf-8";
            SheetNumber = 1;
            SheetCount = 1;
            Title = string.Empty;
            Date = string.Empty;
            Rev = string.Empty;
            Company = string.Empty;
            Comment = new List<string>();

            SubSheets = new List<SchSheetSpec>();
            Components = new List<SchCmpBase>();
            Items = new List<SchItemBase>();
            Bitmaps = new List<SchBitmap>();
            Instances = new List<SchInstance>();
        }
        #endregion


        #region public methods


        //method to load schematic data from element file....
        //returns true if success, false otherwise
        public bool LoadFromFile(string filename, string path)
        { 
            // A missing file returns false. A file that exists but cannot be read throws
            // KiCadException, and a malformed paper or Sheet line throws ImporterException, so
            // callers must handle both the return value and exceptions.
            if (!File.Exists(filename)) {return false;}
            string[] lines;
            // load ascii file into lines array
            try
            {
                lines = File.ReadAllLines(filename);
            }
            catch
            {
                throw new SDKImporter.KiCad.KiCadException(
                            string.Format("Can't read schematic sheet file: '{0}'.", filename));
            }

            // Only the bare file name is kept, and UniqueName is derived from it.
            Filename = Path.GetFileName(filename);

            //create a new list of schematic items....
            Items = new List<SchItemBase>();


            // lineNumber is the single cursor for the whole parse; every header step and every
            // Parse method moves it forward, and the header steps depend on lines being in exactly
            // this order.
            int lineNumber = 0;
            // The first line is stored whole as Version, without splitting.
            Version = lines.SecureGetAt(lineNumber++);

            LibNames = new List<string>();
            // Each consecutive line starting with LIBS:, in any case, adds the text after the
            // colon, so "LIBS:power" adds "power"; the run ends at the first line without that
            // prefix.
            while (lineNumber < lines.Length && lines.SecureGetAt(lineNumber).StartsWith("LIBS:", StringComparison.OrdinalIgnoreCase))
            {
                LibNames.Add(StringUtils.After(lines.SecureGetAt(lineNumber), ":"));
                lineNumber++;
            }

            // EELAYER lines carry nothing used here and are skipped.
            while(lineNumber < lines.Length && lines.SecureGetAt(lineNumber).StartsWith("EELAYER", StringComparison.OrdinalIgnoreCase))
                lineNumber++;

            // Parse Size
            List<Token> tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(lineNumber++));
            // The paper line must split into at least three tokens: token 1 is the paper name,
            // tokens 2 and 3 the sizes. Because lineNumber was already incremented, the message
            // shows the one-based number of the failing line.
            if (tokens.Count < 3) {throw new SDKImporter.Common.ImporterException(
                            string.Format("Schematic sheet file '{0}' syntax error at line: '{1}'.", filename, lineNumber));
                                  }  
            // PageSize takes the two sizes first and the name last, the reverse of their order on
            // the line.
            Size = new PageSize(tokens.SecureGetAt(2).IntValue,
                                tokens.SecureGetAt(3).IntValue,
                                tokens.SecureGetAt(1).Value);

            // The next line gives Encoding as the text after its first space.
            Encoding = StringUtils.After(lines.SecureGetAt(lineNumber++), " ");
           
            // Parse 'Sheet'
            tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(lineNumber++));
            // The Sheet line gives this sheet's number in token 1 and the total count in token 2,
            // so "Sheet 2 5" gives SheetNumber 2 and SheetCount 5.
            if (tokens.Count < 2)
            {
                throw new SDKImporter.Common.ImporterException(
                            string.Format("Schematic sheet file '{0}' syntax error at line: '{1}'.", filename, lineNumber));
            }
            SheetNumber = tokens.SecureGetAt(1).IntValue;
            SheetCount = tokens.SecureGetAt(2).IntValue;

            // Title, Date, Rev and Company come from the next four lines in this fixed order, with
            // no check of their keywords, so a missing line shifts every later value.
            Title = StringUtils.After(lines.SecureGetAt(lineNumber++), " ");
            Date = StringUtils.After(lines.SecureGetAt(lineNumber++), " ");
            Rev = StringUtils.After(lines.SecureGetAt(lineNumber++), " ");
            Company = StringUtils.After(lines.SecureGetAt(lineNumber++), " ");

            Comment = new List<string>();
            // Comment gets one entry per consecutive line starting with Comment; unlike the LIBS:
            // check, this prefix test is case sensitive.
            while (lineNumber < lines.Length && lines.SecureGetAt(lineNumber).StartsWith("Comment"))
            {
                Comment.Add(StringUtils.After(lines.SecureGetAt(lineNumber), " "));
                lineNumber++;
            }

            //skip the '$Descr' line
            lineNumber++;

            // Now read the rest of the file
            while (lineNumber < lines.Length && !lines.SecureGetAt(lineNumber).StartsWith("$EndSCHEMATC"))
            {
                // Blocks are told apart by their first word. Each handler must advance lineNumber
                // past what it read, or this loop would never end.
                string token = StringUtils.Before(lines.SecureGetAt(lineNumber), " ", true);
                switch (token)
                {
                    case "$Comp":
                        ParseComponent(lines, ref lineNumber);
                        break;

                    case "$Sheet":
                        ParseSheet(lines, ref lineNumber);
                        break;

                    case "$Bitmap":
                        ParseBitmap(lines, ref lineNumber);
                        break;

                    // Wire and Entry lines share one two-line layout and both become SchWire.
                    case "Wire":
                    case "Entry":
                        ParseWireOrEntry(lines, ref lineNumber);
                        break;

                    case "Text":
                        ParseText(lines, ref lineNumber);
                        break;

                    case "NoConn":
                        ParseNoConn(lines, ref lineNumber);
                        break;

                    case "Connection":
                        ParseConnection(lines, ref lineNumber);
                        break;


                    // Unknown lines are printed to the console and passed over one line at a time.
                    default:
                        Console.WriteLine("unrecognised: " + token);
                        lineNumber++;
                        break;
                }

            }

            // Running out of lines without the end marker still returns true.
            return true;
        }


        #endregion

        #region private methods

        /// <summary>
        /// Parses one $Comp block, starting on its $Comp line, and leaves index on the line after
        /// $EndComp. The line after $Comp supplies the symbol and reference from its
        /// space-separated fields 1 and 2; the following lines are dispatched by their first word.
        /// </summary>
        private void ParseComponent(string[] lines, ref int index)
        {
            SchCmpInstance cmp = new SchCmpInstance();
            index++;    //$Comp
            cmp.Symbol = new SchPartSpecifier(StringUtils.GetDsvField(lines.SecureGetAt(index), " ", 1));
            cmp.Reference = StringUtils.GetDsvField(lines.SecureGetAt(index), " ", 2);
            
            index++;    //L     <library name> <component name>

            while (index < lines.Length && !lines.SecureGetAt(index).StartsWith("$EndComp"))
            {
                string token = StringUtils.Before(lines.SecureGetAt(index), " ", true);
                // Both the first word and the full token list are taken from each line, because
                // every case reads its values by token position.
                List<Token> tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index));

                switch (token)
                {
                    // F line layout: F, number, quoted value, orientation, x, y, height, flags,
                    // then an optional horizontal justify token, a three-character
                    // vertical/italic/bold token and a quoted field name.
                    case "F":
                        SymField field = new SymField();

                        field.Number = tokens.SecureGetAt(1).IntValue;
                        field.Value = tokens.SecureGetAt(2).Value;
                        // replace '~' with empty string
                        if (field.Value == "~")
                        {
                            field.Value = string.Empty;
                        }

                        // Only a leading V makes the field vertical (Up); every other letter gives
                        // Right.
                        field.Orient = (tokens.SecureGetAt(3).Value[0] == 'V') ? SchTextBase.Orientation.Up : SchTextBase.Orientation.Right;
                        field.Pos = new Pt(tokens.SecureGetAt(4).IntValue, tokens.SecureGetAt(5).IntValue);
                        field.Height = tokens.SecureGetAt(6).IntValue;
                        // The field is hidden only when the flags are exactly 0001, so 0000 leaves
                        // it shown.
                        field.Hide = (tokens.SecureGetAt(7).Value == "0001") ? true : false;

                        //check for optional fields
                        if (tokens.SecureGetAt(8).Value.Length > 0)
                        {
                            field.HorizAlign = SchTextBase.HorizontalAlignFromV5Token(tokens.SecureGetAt(8).Value);
                        }

                        // The style token needs at least three characters: the second marks italic
                        // (Y or I) and the third bold (Y or B), so "CNN" gives neither and "CIB"
                        // gives both.
                        if (tokens.SecureGetAt(9).Value.Length > 2)
                        {
                            field.VertAlign = SchTextBase.VerticalAlignFromV5Token(tokens.SecureGetAt(9).Value);
                            field.Italic = (tokens.SecureGetAt(9).Value[1] == 'Y' || tokens.SecureGetAt(9).Value[1] == 'I') ? true : false;
                            field.Bold = (tokens.SecureGetAt(9).Value[2] == 'Y' || tokens.SecureGetAt(9).Value[2] == 'B') ? true : false;
                        }
                        // An eleventh token, when present, is the field's own name with its quotes
                        // removed.
                        if (tokens.Count > 10)
                        {
                            field.UserName = tokens.SecureGetAt(10).Value.TrimQuotes();
                        }

                        // These fields get saved to the 'standard' fixed field names
                        switch (field.Number)
                        {
                            case 0:
                                // Reference field
                                cmp.ReferenceField = field;
                                break;
                            case 1:
                                // Value field
                                cmp.ValueField = field;
                                // The value text is also copied to cmp.Value, as the footprint
                                // text is to cmp.Footprint below.
                                cmp.Value = field.Value;
                                break;
                            case 2:
                                // PCB footprint
                                cmp.PcbFootprintField = field;
                                cmp.Footprint = field.Value;
                                break;
                            case 3:
                                // WWW
                                cmp.UserDocLinkField = field;
                                break;

                            // all other fields are optional user fields
                            default:
                                // UserFields is created on the first extra field, so it stays null
                                // for a component that has only fields 0 to 3.
                                if (cmp.UserFields == null)
                                {
                                    cmp.UserFields = new List<SymField>();
                                }
                                cmp.UserFields.Add(field);
                                break;
                        }
                   
                        break;

                    // An AR line holds three key="value" pairs read by position; Path="/A"
                    // Ref="R1" Part="1" gives Path /A, Ref R1 and Part 1.
                    case "AR":
                        SchAlternateRef altRef = new SchAlternateRef();

                        string s = StringUtils.After(tokens.SecureGetAt(1).Value, "=");
                        altRef.Path = s.TrimQuotes();

                        s = StringUtils.After(tokens.SecureGetAt(2).Value, "=");
                        altRef.Ref = s.TrimQuotes();

                        s = StringUtils.After(tokens.SecureGetAt(3).Value, "=");
                        altRef.Part = s.TrimQuotes();

                        // AltRefs is created on first use, so it is null for a component without
                        // AR lines.
                        if (cmp.AltRefs == null)
                            cmp.AltRefs = new List<SchAlternateRef>();
                        cmp.AltRefs.Add(altRef);
                        break;

                    // U line: unit number, alternate number, then the identifier string kept as
                    // Uuid.
                    case "U":
                        cmp.UnitNumber = tokens.SecureGetAt(1).IntValue;
                        cmp.AlternateNumber = tokens.SecureGetAt(2).IntValue;
                        cmp.Uuid = tokens.SecureGetAt(3).Value;
                        break;

                    case "P":
                        cmp.Position = new Pt(tokens.SecureGetAt(1).GetValueAsDouble(), tokens.SecureGetAt(2).GetValueAsDouble());
                        break;

                    // Any other line is passed over unread. The line after it has its first
                    // character removed and supplies the four integers for SetOrientation, and the
                    // index++ after the switch then moves past that line too, so this case
                    // consumes two lines.
                    default:
                        index++;
                        tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index).Remove(0, 1));
                        cmp.SetOrientation(tokens.SecureGetAt(0).IntValue, 
                                           tokens.SecureGetAt(1).IntValue,
                                           tokens.SecureGetAt(2).IntValue,
                                           tokens.SecureGetAt(3).IntValue);
                        break;

                }
                index++;
            }
            // Steps past $EndComp so the caller resumes on the next block.
            index++;    //$EndComp

            //Save this component in the list of all components and also as of the netItems (SchItemBase)
            if (Components == null)
                Components = new List<SchCmpBase>();
            // The component is stored in both Components and Items, so it appears among components
            // and among all sheet items.
            Components.Add(cmp);
            Items.Add(cmp);
        }

        /// <summary>
        /// Parses a $Sheet block into a SchSheetSpec that is appended to SubSheets. The loop starts
        /// on the $Sheet line itself, which matches no case and is ignored; the method leaves index
        /// after $EndSheet.
        /// </summary>
        private void ParseSheet(string[] lines, ref int index)
        {
            SchSheetSpec sheet = new SchSheetSpec();

            while(index < lines.Length && !lines.SecureGetAt(index).StartsWith("$EndSheet"))
            {               
                List<Token> tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index));

                string s = StringUtils.Before(lines.SecureGetAt(index), " ", true);
                switch(s)
                {
                    // F0 is the sheet name and F1 the file it refers to, each read as unquoted
                    // text plus a text size.
                    case "F0":
                        sheet.Name = new SymField(tokens.SecureGetAt(1).Value.TrimQuotes(),
                                                    tokens.SecureGetAt(2).GetValueAsInt()); //size
                        break;

                    case "F1":
                        sheet.Filename = new SymField(tokens.SecureGetAt(1).Value.TrimQuotes(),
                                                        tokens.SecureGetAt(2).GetValueAsInt()); //size
                        break;

                    case "S":
                        // S gives the box position in tokens 1 and 2 and its size in tokens 3 and
                        // 4.
                        sheet.Position = new Pt(tokens.SecureGetAt(1).GetValueAsDouble(), tokens.SecureGetAt(2).GetValueAsDouble());
                        sheet.Size = new Pt(tokens.SecureGetAt(3).GetValueAsDouble(), tokens.SecureGetAt(4).GetValueAsDouble());
                        break;

                    case "U":
                        // U keeps the identifier as the raw token string.
                        sheet.Timestamp = tokens.SecureGetAt(1).Value;
                        break;

                    default:      
                        // Other F-prefixed lines become sheet pins only when they have exactly
                        // seven tokens: name, form, side, x, y, size. For example, F2 "CLK" I R
                        // 5000 3000 50 adds an input pin named CLK at 5000, 3000 with size 50;
                        // lines with any other token count are dropped without notice.
                        if(s.StartsWith("F") && tokens.Count == 7)
                        {
                            SchSheetEntry entry = new SchSheetEntry(tokens.SecureGetAt(1).Value.TrimQuotes(),
                                                                    tokens.SecureGetAt(2).Value,    //from
                                                                    tokens.SecureGetAt(3).Value,    //side
                                                                    tokens.SecureGetAt(4).GetValueAsDouble(),    //posx
                                                                    tokens.SecureGetAt(5).GetValueAsDouble(),    //poxy
                                                                    tokens.SecureGetAt(6).GetValueAsInt());  //size
                            sheet.SheetEntries.Add(entry);
                        }
                        break;
                }

                index++;    //moveon to next line

            } //end while
            
            if (SubSheets == null)
                SubSheets = new List<SchSheetSpec>();
            SubSheets.Add(sheet);

            index++;    //move to the next line. This should be a blank line, basically skipping the line containing "$EndSheet"
        }

        /// <summary>
        /// Parses a $Bitmap block: Pos sets the placement, Scale the scale, and every token between
        /// the Data and EndData lines is read as a hexadecimal byte.
        /// </summary>
        private void ParseBitmap(string[] lines, ref int index)
        {
            // foundData is true only between Data and EndData, so after the loop it also tells
            // whether EndData closed the data.
            bool foundData = false;
            SchBitmap bmp = new SchBitmap();

            while (index < lines.Length && !lines.SecureGetAt(index).StartsWith("$EndBitmap"))
            {
                List<Token> tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index));

                string s = StringUtils.Before(lines.SecureGetAt(index), " ", true);
                switch (s)
                {
                    case "Pos":
                        bmp.Position = new Pt(tokens.SecureGetAt(1).GetValueAsDouble(), tokens.SecureGetAt(2).GetValueAsDouble());
                        break;

                    case "Scale":
                        // The comma is turned into a dot before parsing with a dot separator, so
                        // "1,5" and "1.5" both give 1.5. If parsing fails, the break just below
                        // ends the case and Scale keeps its previous value.
                        double scale;
                        //The scale only uses "." separator, so no need to localize
                        if (!double.TryParse(tokens.SecureGetAt(1).Value.Replace(",", "."),
                                System.Globalization.NumberStyles.Currency, 
                                new System.Globalization.NumberFormatInfo() {CurrencyDecimalSeparator = "."}, out scale))
                        break;
                        bmp.Scale = scale;
                        break;

                    case "Data":
                        foundData = true;
                        break;

                    case "EndData":
                        foundData = false;
                        break;

                    default:
                        if (foundData)
                        {
                            // Each data token that parses as hex adds one byte, so "89" adds 137;
                            // tokens that do not parse are skipped.
                            for (int i = 0; i < tokens.Count; i++)
                            {
                                int value;
                                if (int.TryParse(tokens.SecureGetAt(i).Value, System.Globalization.NumberStyles.HexNumber, null, out value))
                                {
                                    bmp.Data.Add((byte)value);
                                }
                            }
                        }
                        break;
                }
                index++;
            }


            // The bitmap is kept only if EndData followed Data, a position was read and at least
            // one byte was collected; otherwise it is dropped without an error.
            if (!foundData && bmp.Position != null && bmp.Data.Count > 0)
            {
                this.Bitmaps.Add(bmp);
            }
            index++;        //move to next line - defaulting to skipping $EndBitmap line
        }


        /// <summary>
        /// Reads a one-line junction: token 0 becomes Name, token 1 is kept as Dummy, and tokens 2
        /// and 3 are its x and y.
        /// </summary>
        private void ParseConnection(string[] lines, ref int index)
        {
            List<Token> tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index++), true); // preserve quotes
            SchJunction con = new SchJunction();
            con.Name = tokens.SecureGetAt(0).Value;
            con.Dummy = tokens.SecureGetAt(1).Value;
            con.Pos = new Pt(tokens.SecureGetAt(2).GetValueAsDouble(), tokens.SecureGetAt(3).GetValueAsDouble());
            Items.Add(con);
        }

        /// <summary>
        /// Uses the same one-line layout as a junction, producing a no-connect marker.
        /// </summary>
        private void ParseNoConn(string[] lines, ref int index)
        {
            List<Token> tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index++), true); // preserve quotes
            SchNoConnect nc = new SchNoConnect();
            nc.Name = tokens.SecureGetAt(0).Value;
            nc.Dummy = tokens.SecureGetAt(1).Value;
            nc.Pos = new Pt(tokens.SecureGetAt(2).GetValueAsDouble(), tokens.SecureGetAt(3).GetValueAsDouble());
            Items.Add(nc);
        }

        /// <summary>
        /// Reads a Text header line and the line after it, which is kept whole as the text, so
        /// index moves forward two lines.
        /// </summary>
        private void ParseText(string[] lines, ref int index)
        {
            List<Token> tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index++), true); // preserve quotes
            SchText txt = new SchText();
            txt.Type = SchText.TextTypeFromV5Token(tokens.SecureGetAt(1).Value);
            txt.Pos = new Pt(tokens.SecureGetAt(2).GetValueAsDouble(), tokens.SecureGetAt(3).GetValueAsDouble());
            txt.Orient = SchText.PinOrienFromV5IntToken(tokens.SecureGetAt(4).GetValueAsInt());
            txt.Height = tokens.SecureGetAt(5).GetValueAsInt();
            // Global and hierarchical labels with nine tokens carry a shape in token 6, which
            // moves italic and thickness to tokens 7 and 8. For example, Text GLabel 1000 2000 0
            // 50 Input Italic 12 gives an italic, bold input label because 12 > 10. All other
            // texts read italic and thickness from tokens 6 and 7.
            if ((tokens.SecureGetAt(1).Value == "GLabel" || tokens.SecureGetAt(1).Value == "HLabel") && tokens.Count == 9)
            {
                txt.Shape = SchText.PinShapeFromV5TextToken(tokens.SecureGetAt(6).Value);
                if (tokens.SecureGetAt(7).Value == "Italic")
                {
                    txt.Italic = true;
                }
                if (tokens.SecureGetAt(8).GetValueAsInt() > 10)
                {
                    txt.Bold = true;
                }                    
            }
            else
            {
                if (tokens.SecureGetAt(6).Value == "Italic")
                {
                    txt.Italic = true;
                }
                if (tokens.SecureGetAt(7).GetValueAsInt() > 10)
                {
                    txt.Bold = true;
                }
            }
            txt.Value = lines.SecureGetAt(index++);
            Items.Add(txt);
        }

        /// <summary>
        /// Reads two lines: the header words become Name, Type and Type2, and the next line gives
        /// start x, y then end x, y, so "100 200 300 200" is a horizontal segment from x 100 to x
        /// 300.
        /// </summary>
        private void ParseWireOrEntry(string[] lines, ref int index)
        {
            List<Token> tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index++), true); // preserve quotes
            SchWire wen = new SchWire();
            wen.Name = tokens.SecureGetAt(0).Value;
            wen.Type = tokens.SecureGetAt(1).Value;
            wen.Type2 = tokens.SecureGetAt(2).Value;
            tokens = TokenizeUtils.Tokenise(lines.SecureGetAt(index++), true); // preserve quotes
            wen.Start = new Pt(tokens.SecureGetAt(0).GetValueAsDouble(), tokens.SecureGetAt(1).GetValueAsDouble());
            wen.End = new Pt(tokens.SecureGetAt(2).GetValueAsDouble(), tokens.SecureGetAt(3).GetValueAsDouble());
            Items.Add(wen);
        }
        #endregion
    }

    /// <summary>
    /// A pin on a hierarchical sheet box, built by ParseSheet from an F line with seven tokens.
    /// </summary>
    class SchSheetEntry : SchTextBase
    {
        #region Constructor & Destructor

        public SchSheetEntry()
        {
            Value = string.Empty;
            Shape = PinShape.Unspecified;   // from\to=I, O, B, T, U
            Pos = new Pt(0, 0);             // posx, posy
            Orient = Orientation.Right;     // side=R, T, B, L
            Height = 0; //size;
            Width = 0;
        }

        /// <summary>
        /// One size sets both Height and Width, so the text size is equal in both directions.
        /// </summary>
        public SchSheetEntry(string text, string form, string side,
                             double posX, double posY,
                             int size)
        {
            Value = text;
            Shape = PinShapeFromV5SheetEntryToken(form);
            Pos = new Pt(posX, posY);             // posx, posy
            Orient = PinOrienFromV5StringToken(side);     // side=R, T, B, L
            Height = size;
            Width = size;
        }
        #endregion

        #region static methods
        /// <summary>
        /// Maps the single-letter form token; U, empty and any unknown letter all give Unspecified.
        /// </summary>
        private static PinShape PinShapeFromV5SheetEntryToken(string token)
        {
            if (string.IsNullOrEmpty(token)) return PinShape.Unspecified;

            switch (token)
            {
                case "I": return PinShape.Input;
                case "O": return PinShape.Output;
                case "B": return PinShape.Bidirectional;
                case "T": return PinShape.TriState;
                case "U": 
                default:
                    return PinShape.Unspecified;
            }
        }

        #endregion
    }

    /// <summary>
    /// Describes one child-sheet box as drawn on its parent sheet: its position and size, its name
    /// and file fields, and its pins.
    /// </summary>
    class SchSheetSpec
    {
        #region Constructor & Destructor
        /// <summary>
        /// Starts with an empty pin list for ParseSheet to add to, no stroke and no fill.
        /// </summary>
        public SchSheetSpec()
        {
            SheetEntries = new List<SchSheetEntry>(); 
            Stroke = null;
            Fill = FillType.None;
        }
        #endregion

        public Pt Position { get; set; }
        public Pt Size { get; set; }
        public string Timestamp { get; set; }
        // Fields
        public SymField Name { get; set; }          //F0
        public SymField Filename { get; set; }      //F1
        public List<SchSheetEntry> SheetEntries { get; set; }
        public StrokeBase Stroke { get; set; }
        public FillType Fill { get; set; }
    }
}
