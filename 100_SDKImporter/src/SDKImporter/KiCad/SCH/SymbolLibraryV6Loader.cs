/*
 * Reads a KiCad V6 symbol library file into the SchLibDocument. LoadFromFile checks that the file
 * exists and that its first line that is neither blank nor a '#' line opens with
 * "(kicad_symbol_lib". It then parses the whole file with EDIFLoader into an EDIFNode tree and
 * passes the library node to LoadLibraryFromNode. That method makes two passes: the first indexes
 * every symbol node in extendsList, and the second builds a LibSymbol per symbol, so an 'extends'
 * reference finds its parent wherever the parent sits in the file. Graphic items go to per-shape
 * loaders, and millimetre values become internal units through KiInternalUnit.IntFromMm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EDIF;
using KiCadLib.SCH;
using SDKImporter.Common;

namespace SDKImporter.KiCad.SCH {
	/// <summary>
	/// Class to represent Schematic V6 Library Loader
	/// </summary>
	internal class SymbolLibraryV6Loader : SExprDocumentLoader {
		/// <summary>
		/// Hides the base Document with a typed view. The constructor takes only a SchLibDocument,
		/// so the cast holds for the document passed in there.
		/// </summary>
		private new KiCadLib.SCH.SchLibDocument Document => (KiCadLib.SCH.SchLibDocument)base.Document;

		/// <summary>
		/// Symbol nodes keyed by the name SplitComponentName returns. It is filled by the first
		/// pass of LoadLibraryFromNode before any symbol is built, and read when an 'extends' child
		/// is met.
		/// </summary>
		private readonly Dictionary<string, EDIFNode> extendsList;
		public Dictionary<string, EDIFNode> ExtendsList => extendsList;

		public SymbolLibraryV6Loader(KiCadLib.SCH.SchLibDocument document) : base(document) {
			extendsList = new Dictionary<string, EDIFNode>();
		}

		/// <summary>
		/// Progress Handler
		/// </summary>
		public void LoadProgresHandler(object sender, ProgressEventArgs e) {
			//Times 100
			LastProcessedTag = (int)((e.TotalProgressed / (float)e.TotalCount) * 100);
			// LastProcessedTag above is a percentage of TotalCount, for example 250 of 1000 gives
			// 25, so MaxTag is fixed at 100 to match.
			MaxTag = 100;
			DoProgress();
		}

		/// <summary>
		/// Load from file
		/// </summary>
		/// <returns></returns>
		public override bool LoadFromFile() {
			// A missing file is logged and reported as false before any reader is opened.
			if (!File.Exists(Document.SrcFileName)) {
				string err = $"Document {Document.SrcFileName} doesn't exists";
				LogError(err);
				return false;
			}

			EDIFLoader loader = new EDIFLoader();
			loader.OnProgress += LoadProgresHandler;
			EDIFNode file;

			//****
			//try read Edif file
			//****
			try {
				// The reader detects the encoding from a byte order mark. Only the first line that
				// is not blank and does not start with '#' is checked, so a file of another type
				// is rejected before the full parse.
				using (StreamReader reader = new StreamReader(Document.SrcFileName, true)) {
					string line = reader.ReadLine();
					while (line != null && (line.StartsWith("#") || string.IsNullOrWhiteSpace(line)))
						line = reader.ReadLine();
					if (line == null || !line.StartsWith("(kicad_symbol_lib")) {
						string error = $"'kicad_symbol_lib' node not found in document: {Document.SrcFileName}";
						LogError(error);
						return false;
					}
				}
				// A root node with tag 0 receives the whole parsed tree; the library node is then
				// looked up as its child.
				file = new EDIFNode(0);
				loader.LoadFromFile(Document.SrcFileName, file);
			}
			catch (ImporterException e) {
				string err = $"Document loading error.\nFile : {Document.SrcFileName}\n{e.Message}";
				LogError(err);
				//
				file = null;
				return false;
			}

			//****
			//try load design to KiCad document
			//****
			try {
				EDIFNode designNode = GetNodeChildByName(file, "kicad_symbol_lib");
				if (designNode == null) {
					string error = $"'kicad_symbol_lib' node not found in document: {Document.SrcFileName}";
					LogError(error);
				}
				// RootNode keeps the whole tree, not just the library node.
				RootNode = file;
				return LoadLibraryFromNode(designNode);
			}
			catch (ImporterException e) {
				string err = $"Document load critical error\n File : {Document.SrcFileName}\n {e.Message}";
				LogError(err);
				return false;
			}
		}

		/// <summary>
		/// Read design from node
		/// </summary>
		/// <param name="designNode"></param>
		/// <returns></returns>
		private bool LoadLibraryFromNode(EDIFNode designNode) {
			designNode.CheckName("kicad_symbol_lib");

			// We have to load 'extends' first
			designNode.IterateChilds((node, child) => {
				// The first pass only registers nodes and builds nothing. Value 1 is the symbol's
				// name. If two symbols give the same key, the first one is kept.
				if (child.NameIs("symbol")) {
					string libName = GetNodeValue(child, 1);
					if (!string.IsNullOrEmpty(libName)) {
						KiCadStringUtil.StringUtils.SplitComponentName(libName, out _, out string symNameNoUnit);
						if (!extendsList.ContainsKey(symNameNoUnit))
							extendsList[symNameNoUnit] = child;
					}
				}

			});

			// The second pass stores version and generator as strings and builds each symbol.
			// Every child, known or not, is passed to NodeProcessed.
			designNode.IterateChilds((node, child) => {
				if (child.NameIs("version"))
					Document.Version = GetNodeValue(child, 1);
				else if (child.NameIs("generator"))
					Document.Generator = GetNodeValue(child, 1);
				else if (child.NameIs("symbol")) {
					LibSymbol lsym = CreateLibSymbol(child);
					if (lsym != null)
						Document.Symbols.Add(lsym);
				} else
					LogWarning($"Unknown child '{child}' of '{node}'.");
				NodeProcessed(child);
			});
			// The result is always true here; symbols that could not be built are skipped or only
			// logged.
			return true;
		}

		/// <summary>
		/// Load stroke node
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected StrokeBase LoadStroke(EDIFNode node) {
			// A null node gives a null stroke, which callers check before copying width and type.
			if (node == null)
				return null;
			node.CheckName("stroke");
			StrokeBase stroke = new StrokeBase();
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("width"))
					stroke.Width = KiCadInternalUnitFromNodeOrDefault(child);
				else if (child.NameIs("type")) {
					// Only dash, dot, dash_dot and solid are recognised; any other value leaves
					// Type unchanged.
					child.IterateValues((subSubNode, value) => {
						if (value.Equals("dash"))
							stroke.Type = LineType.Dash;
						else if (value.Equals("dot"))
							stroke.Type = LineType.Dot;
						else if (value.Equals("dash_dot"))
							stroke.Type = LineType.DashDot;
						else if (value.Equals("solid"))
							stroke.Type = LineType.Solid;
					});
				} else if (child.NameIs("color"))
					stroke.Color = LoadColor(child);
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return stroke;
		}

		/// <summary>
		/// Load color from node
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected Color4D LoadColor(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("color");
			// Fewer than four values gives no colour. A red, green or blue component that is
			// missing or unparsable becomes -1.
			if (node.ValueCount < 4)
				return null;

			Color4D color = new Color4D();
			color.R = GetNodeValueAsInt(node, 1) ?? -1;
			color.G = GetNodeValueAsInt(node, 2) ?? -1;
			color.B = GetNodeValueAsInt(node, 3) ?? -1;
			// Alpha is read with the coordinate parser rather than the integer one, so a
			// fractional value such as 0.5 can be read.
			color.A = GetNodeValueAsCoord(node, 4) ?? -1;
			return color;
		}

		/// <summary>
		/// Create library Symbol
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected LibSymbol CreateLibSymbol(EDIFNode node) {
			node.CheckName("symbol");

			LibSymbol symbol = new LibSymbol(node.Tag);
			string libraryName = GetNodeValueOrNull(node, 1);
			// A symbol without a name yields null, and LoadLibraryFromNode then leaves it out of
			// Document.Symbols.
			if (string.IsNullOrEmpty(libraryName))
				return null;
			if (KiCadStringUtil.StringUtils.SplitComponentName(libraryName, out _, out string aname))
				symbol.SymName = aname;
			// A SchV6Document keeps the full name as written in the file; other documents keep the
			// name returned by SplitComponentName.
			symbol.Name = Document is SchV6Document ? libraryName : aname;
			LoadLibSymbolContent(node, symbol);
			return symbol;
		}

		/// <summary>
		/// Load lib symbol content
		/// </summary>
		/// <param name="node"></param>
		/// <param name="symbol"></param>
		/// <returns></returns>
		protected bool LoadLibSymbolContent(EDIFNode node, LibSymbol symbol) {
			// A parent reached through 'extends' is loaded by calling this method again on the
			// same LibSymbol. The parent's values are applied where the extends child appears, so
			// plain values set by later children override them.
			node.CheckName("symbol");
			if (symbol == null)
				return false;
			string libraryName = GetNodeValueOrNull(node, 1);
			if (string.IsNullOrEmpty(libraryName))
				return false;
			KiCadStringUtil.StringUtils.SplitComponentName(libraryName, out _, out string symName);

			// Each call, including the recursive one for a parent, resets both counts to 1 before
			// taking the maximum over nested unit symbols.
			symbol.UnitCount = 1;
			symbol.NumAlternates = 1;

			node.IterateChilds((subNode, child) => {
				if (child.NameIs("pin_numbers")) {
					child.IterateValues((subSubNode, value) => {
						if (value.Equals("hide"))
							symbol.ShowPinNumber = false;
					});

				} else if (child.NameIs("pin_names")) {
					child.IterateValues((subSubNode, value) => {
						if (value.Equals("hide"))
							symbol.ShowPinName = false;
					});
					child.IterateChilds((subSubNode, subChild) => {
						if (subChild.NameIs("offset"))
							symbol.Offset = KiCadInternalUnitFromNodeOrDefault(subChild);
					});
				} else if (child.NameIs("power"))
					symbol.PowerSymbol = true;
				else if (child.NameIs("in_bom"))
					symbol.IncludeInBom = KiCadBoolFromNodeOrDefault(child, true);
				else if (child.NameIs("on_board"))
					symbol.IncludeOnBoard = KiCadBoolFromNodeOrDefault(child, true);
				else if (child.NameIs("extends")) {
					string libName = GetNodeValue(child, 1);
					if (!string.IsNullOrEmpty(libName)) {
						// The parent is looked up in the index built by the first pass of
						// LoadLibraryFromNode.
						if (extendsList.TryGetValue(libName, out EDIFNode extend)) {
							//library extends one of other library
							if (extend.NameIs("symbol"))
								LoadLibSymbolContent(extend, symbol);
						} else
							LogWarning($"Cant determine parent symbol definition {libName} of symbol {symbol.Name}.");
					}
				} else if (child.NameIs("property"))
					LoadSymbolProperty(child, symbol);
				else if (child.NameIs("symbol")) {
					// A nested symbol's name encodes its unit and alternate. If decoding fails,
					// unit and convert stay -1, so the counts are not raised, and the drawings are
					// still added with -1 numbers.
					if (!ResolveUnitAndConvert(symName, GetNodeValueOrNull(child, 1), out int unit, out int convert))
						LogWarning($"Improper symbol definition {child} of {node}.");

					if (unit > symbol.UnitCount)
						symbol.UnitCount = unit;
					if (convert > symbol.NumAlternates)
						symbol.NumAlternates = convert;
					child.IterateChilds((subSubNode, subChild) => {
						// Only these seven item kinds are accepted inside a unit; anything else is
						// logged.
						if (subChild.NameIn("arc", "bezier", "circle", "pin", "polyline", "rectangle", "text")) {
							SymDrawingBase draw = LoadDrawItem(subChild);
							if (draw != null) {
								draw.UnitNumber = unit;
								draw.AlternateNumber = convert;
								// Pins get a reference back to the symbol that holds them.
								if (draw is SymPin pin)
									pin.Owner = symbol;
								symbol.Drawings.Add(draw);
							}
						} else
							LogWarning($"Unknown child {child} of {node}.");
					});
				} else if (child.NameIn("arc", "bezier", "circle", "pin", "polyline", "rectangle", "text")) {
					// Items placed directly in the symbol, outside any unit, belong to unit 1 and
					// alternate 1.
					SymDrawingBase draw = LoadDrawItem(child);
					if (draw != null) {
						draw.UnitNumber = 1;
						draw.AlternateNumber = 1;
						if (draw is SymPin pin)
							pin.Owner = symbol;
						symbol.Drawings.Add(draw);
					}
				} else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return true;
		}


		/// <summary>
		/// Resolve unit and convert
		/// </summary>
		/// <param name="referenceName"></param>
		/// <param name="symbolName"></param>
		/// <param name="unit"></param>
		/// <param name="convert"></param>
		/// <returns></returns>
		protected bool ResolveUnitAndConvert(string referenceName, string symbolName, out int unit, out int convert) {
			// Both outputs start at -1 so an early return reports failure.
			unit = -1;
			convert = -1;

			// The name must start with the reference name and be at least 4 characters longer: a
			// separator plus "a_b".
			if (string.IsNullOrEmpty(symbolName) || string.IsNullOrEmpty(referenceName)
				|| !symbolName.StartsWith(referenceName) || symbolName.Length - referenceName.Length < 4)
				return false;

			// The character right after the reference name is skipped as a separator. For example,
			// "R" and "R_1_2" give tok "1_2", sepPos 1, unit 1 and convert 2, so the result is
			// true.
			string tok = symbolName.Substring(referenceName.Length + 1);

			int sepPos = tok.IndexOf('_');
			if (sepPos != -1) {
				// int.TryParse sets its output to 0 when parsing fails, so a non-numeric part
				// yields 0 rather than -1 and still passes the final check.
				int.TryParse(tok.Substring(0, sepPos), out unit);
				int.TryParse(tok.Substring(sepPos + 1, tok.Length - sepPos - 1), out convert);
			}
			return convert >= 0 && unit >= 0;
		}

		/// <summary>
		/// Load draw item
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymDrawingBase LoadDrawItem(EDIFNode node) {
			// An unrecognised name returns null, and callers skip null items.
			SymDrawingBase ret = null;
			if (node.NameIs("rectangle"))
				ret = LoadRectangle(node);
			else if (node.NameIs("arc"))
				ret = LoadArc(node);
			else if (node.NameIs("pin"))
				ret = LoadPin(node);
			else if (node.NameIs("text"))
				ret = LoadSymbolText(node);
			else if (node.NameIs("polyline"))
				ret = LoadPolygon(node);
			else if (node.NameIs("circle"))
				ret = LoadCircle(node);
			else if (node.NameIs("bezier"))
				ret = LoadBezier(node);
			return ret;
		}


		/// <summary>
		/// Load Rectangle
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymDrawingBase LoadRectangle(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("rectangle");
			//
			SymRectangle rectangle = new SymRectangle();
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("start"))
					rectangle.P1 = KiCadPointFromNode(child);
				else if (child.NameIs("end"))
					rectangle.P2 = KiCadPointFromNode(child);
				else if (child.NameIs("stroke")) {
					// The stroke's width and type are also copied into PenSize and LineType;
					// without a stroke those keep their defaults.
					rectangle.Stroke = LoadStroke(child);
					if (rectangle.Stroke != null) {
						rectangle.PenSize = rectangle.Stroke.Width;
						rectangle.LineType = rectangle.Stroke.Type;
					}
				} else if (child.NameIs("fill"))
					rectangle.Fill = LoadFillType(child);
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return rectangle;
		}

		/// <summary>
		/// Load Symbol Text
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymDrawingBase LoadSymbolText(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("text");
			// Text needs at least one value; value 1 is the shown string.
			if (node.ValueCount < 1)
				return null;
			SymText symText = new SymText();
			symText.Text.Value = GetNodeValueOrNull(node, 1);
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("at"))
					LoadTextLocation(child, symText.Text);
				else if (child.NameIs("effects"))
					LoadTextEffects(child, symText.Text);
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return symText;
		}

		/// <summary>
		/// Load polygons
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymDrawingBase LoadPolygon(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("polyline");
			SymPolygon symPoly = new SymPolygon();
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("pts")) {
					symPoly.Vertex = LoadPointList(child);
					// NumVertex is kept equal to the list size, and is 0 when there is no list.
					symPoly.NumVertex = symPoly.Vertex != null ? symPoly.Vertex.Count : 0;
				} else if (child.NameIs("stroke")) {
					symPoly.Stroke = LoadStroke(child);
					if (symPoly.Stroke != null) {
						symPoly.PenSize = symPoly.Stroke.Width;
						symPoly.LineType = symPoly.Stroke.Type;
					}
				} else if (child.NameIs("fill"))
					symPoly.Fill = LoadFillType(child);
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return symPoly;
		}

		/// <summary>
		/// Load arc
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymDrawingBase LoadArc(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("arc");
			SymArc symArc = new SymArc();
			//Pt midPoint
			Pt midPoint = null;
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("start"))
					symArc.Start = KiCadPointFromNode(child);
				else if (child.NameIs("end"))
					symArc.End = KiCadPointFromNode(child);
				else if (child.NameIs("mid"))
					midPoint = KiCadPointFromNode(child);
				else if (child.NameIs("radius")) {
					// In the radius form, 'at' is the centre, 'length' is the radius in internal
					// units, and 'angles' holds start and end.
					child.IterateChilds((subSubNode, subChild) => {
						if (subChild.NameIs("at"))
							symArc.Position = KiCadPointFromNode(subChild);
						else if (subChild.NameIs("length"))
							symArc.Radius = KiCadInternalUnitFromNodeOrDefault(subChild);
						else if (subChild.NameIs("angles")) {
							// Both angles are read only when more than one value is present; an
							// unparsable angle becomes 0.
							if (subChild.ValueCount > 1) {
								symArc.ArcStart = GetNodeValueAsCoord(subChild, 1) ?? 0;
								symArc.ArcEnd = GetNodeValueAsCoord(subChild, 2) ?? 0;
							}
						} else
							LogWarning($"Unknown child {subChild} of {subNode}.");
					});
				}
				else if (child.NameIs("stroke")) {
					symArc.Stroke = LoadStroke(child);
					if (symArc.Stroke != null) {
						symArc.PenSize = symArc.Stroke.Width;
						symArc.LineType = symArc.Stroke.Type;
					}
				} else if (child.NameIs("fill"))
					symArc.Fill = LoadFillType(child);
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return symArc;
		}

		/// <summary>
		/// Load circle
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymDrawingBase LoadCircle(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("circle");
			//
			SymCircle circle = new SymCircle();
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("center"))
					circle.Position = KiCadPointFromNode(child);
				else if (child.NameIs("radius"))
					circle.Radius = KiCadInternalUnitFromNodeOrDefault(child);
				else if (child.NameIs("stroke")) {
					circle.Stroke = LoadStroke(child);
					if (circle.Stroke != null) {
						circle.PenSize = circle.Stroke.Width;
						circle.LineType = circle.Stroke.Type;
					}
				} else if (child.NameIs("fill"))
					circle.Fill = LoadFillType(child);
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return circle;
		}

		/// <summary>
		/// Load Beziers
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymDrawingBase LoadBezier(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("bezier");
			//
			SymBezier bezier = new SymBezier();
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("pts")) {
					bezier.Vertex = LoadPointList(child);
					// Same vertex handling as LoadPolygon.
					bezier.NumVertex = bezier.Vertex?.Count ?? 0;
				} else if (child.NameIs("stroke")) {
					bezier.Stroke = LoadStroke(child);
					if (bezier.Stroke != null) {
						bezier.PenSize = bezier.Stroke.Width;
						bezier.LineType = bezier.Stroke.Type;
					}
				} else if (child.NameIs("fill"))
					bezier.Fill = LoadFillType(child);
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return bezier;
		}

		/// <summary>
		/// Load Pin
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymDrawingBase LoadPin(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("pin");
			// A pin needs its electrical type (value 1) and its graphic shape (value 2).
			if (node.ValueCount < 2)
				return null;

			SymPin symPin = new SymPin(null);
			symPin.Type = SymPin.PinTypeFromV6Token(GetNodeValueOrNull(node, 1));
			symPin.Shape = SymPin.PinShapeFromV6Token(GetNodeValueOrNull(node, 2));
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("at")) {
					symPin.Pos = KiCadPointFromNode(child);
					// The third value of 'at' is the orientation; when it is missing, 0 is used.
					symPin.Orientation = SymPin.PinOrientFromV6IntToken(GetNodeValueAsInt(child, 3) ?? 0);
				} else if (child.NameIs("length"))
					symPin.Length = KiCadInternalUnitFromNodeOrDefault(child);
				else if (child.NameIs("name")) {
					symPin.Name = GetNodeValue(child, 1);
					// Only the font height from the name or number effects is kept, as SizeName or
					// SizeNum.
					SchTextBase text = LoadPinNameOrNumberTextEffects(child);
					if (text != null)
						symPin.SizeName = text.Height;
				} else if (child.NameIs("number")) {
					symPin.PinNumber = GetNodeValue(child, 1);
					SchTextBase text = LoadPinNameOrNumberTextEffects(child);
					if (text != null)
						symPin.SizeNum = text.Height;
				} else
					LogWarning($"Unknown child {child} of {node}.");
			});
			//
			node.IterateValues((subSubNode, value) => {
				// A bare "hide" value on the pin node makes the pin invisible.
				if (value.Equals("hide"))
					symPin.Visible = false;
			});
			return symPin;
		}

		/// <summary>
		/// Load Pin name or number
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SchTextBase LoadPinNameOrNumberTextEffects(EDIFNode node) {
			if (node == null)
				return null;
			node.CheckName("name", "number");
			// A temporary text object that only collects effects, so the caller can read the font
			// size.
			SchTextBase ret = new SchTextBase();
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("effects")) {
					LoadTextEffects(child, ret);
				} else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return ret;
		}

		/// <summary>
		/// Load fill
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected FillType LoadFillType(EDIFNode node) {
			if (node == null)
				return FillType.None;
			node.CheckName("fill");
			// Starts as None; the last recognised type value wins, and a 'color' child is skipped
			// without a warning.
			FillType ret = FillType.None;
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("type")) {
					child.IterateValues((subSubNode, value) => {
						if (value.Equals("background"))
							ret = FillType.BackgroundColor;
						else if (value.Equals("outline"))
							ret = FillType.PenColor;
						else if (value.Equals("none"))
							ret = FillType.None;
					});
				} else if (!child.NameIs("color"))
					LogWarning($"Unknown child {child} of {node}.");
			});
			return ret;
		}

		/// <summary>
		/// Load list of points
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected PtList LoadPointList(EDIFNode node) {
			PtList pointList = null;
			node.CheckName("pts");
			pointList = new PtList();
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("xy")) {
					// Each xy child with at least two values becomes a point; shorter ones are
					// skipped.
					if (KiCadPointFromNode(child) != null)
						pointList.Add(KiCadPointFromNode(child));
				} else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return pointList;
		}

		/// <summary>
		/// Load symbol propety
		/// </summary>
		/// <param name="node"></param>
		/// <param name="symbol"></param>
		protected void LoadSymbolProperty(EDIFNode node, LibSymbol symbol) {
			if (node == null || symbol == null)
				return;
			node.CheckName("property");
			// A property needs a name (value 1) and a text (value 2).
			if (node.ValueCount < 2)
				return;
			//
			SymField field = LoadProperty(node);
			if (field == null)
				return;
			//
			if (field.UserName == "ki_keywords")
				symbol.Keywords = field.Value;
			else if (field.UserName == "ki_description")
				symbol.Description = field.Value;
			else if (field.UserName == "ki_fp_filters")
				symbol.Footprints = field.Value.Split(' ').ToList();
			else if (field.UserName == "ki_locked")
				symbol.Locked = true;

			// The ki_ names above set symbol attributes but still fall through to placement by id.
			// Ids 0 to 3 go to fixed slots, and any other id goes to UserFields. The ki_fp_filters
			// text is split on single spaces, so two spaces in a row give an empty entry.
			if (field.Number == 0)  //refdes
				symbol.RefDes = field;
			else if (field.Number == 1)  //rvalue
				symbol.Value = field;
			else if (field.Number == 2)  //footprint
				symbol.PcbFootprint = field;
			else if (field.Number == 3)  //userdoclink
				symbol.UserDocLink = field;
			else {
				//the rest
				symbol.UserFields.Add(field);
			}
		}

		/// <summary>
		/// Load property
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected SymField LoadProperty(EDIFNode node) {
			node.CheckName("property");
			if (node.ValueCount < 2)
				return null;
			//
			SymField field = new SymField();
			// Value 1 is the property's name and value 2 its text; both are read before the
			// children.
			field.UserName = GetNodeValue(node, 1);
			field.Value = GetNodeValue(node, 2);
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("id"))
					field.Number = GetNodeValueAsInt(child, 1);
				else if (child.NameIs("at"))
					LoadTextLocation(child, field);
				else if (child.NameIs("effects"))
					LoadTextEffects(child, field);
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
			return field;
		}

		/// <summary>
		/// Load Text location
		/// </summary>
		/// <param name="node"></param>
		/// <param name="text"></param>
		protected void LoadTextLocation(EDIFNode node, SchTextBase text) {
			node.CheckName("at");

			if (node == null || text == null)
				return;
			text.Pos = KiCadPointFromNode(node);
			// The third value of 'at' is the angle. Convert.ToInt32 rounds it to the nearest
			// integer, so 90.0 gives 90.
			text.SetOrientFromV6Token(System.Convert.ToInt32(GetNodeValueAsCoord(node, 3) ?? 0));
		}

		/// <summary>
		/// Load Text effects
		/// </summary>
		/// <param name="node"></param>
		/// <param name="text"></param>
		protected void LoadTextEffects(EDIFNode node, SchTextBase text) {
			node.CheckName("effects");
			if (text == null)
				return;
			// "hide" can appear as a bare value or, below, as a child; either way it sets Hide.
			node.IterateValues((subSubNode, value) => {
				if (value.Equals("hide"))
					text.Hide = true;
			});
			//
			node.IterateChilds((subNode, child) => {
				if (child.NameIs("font")) {
					child.IterateChilds((subSubNode, subChild) => {
						if (subChild.NameIs("size")) {
							// Size holds height then width, both in millimetres. For example,
							// (size 1.27 1.5) gives a height from 1.27 and a width from 1.5.
							text.Height = KiCadInternalUnitFromNodeOrDefault(subChild);
							text.Width = KiCadInternalUnitFromNodeOrDefault(subChild, 0, 2);
						} else if (subChild.NameIs("thickness"))
							text.Thickness = KiCadInternalUnitFromNodeOrDefault(subChild);
						else if (subChild.NameIs("bold"))
							text.Bold = true;
						else if (subChild.NameIs("italic"))
							text.Italic = true;
						else
							LogWarning($"Unknown child {subChild} of {subNode}.");
					});
				} else if (child.NameIs("justify")) {
					child.IterateValues((subSubNode, value) => {
						// The token "justify" is skipped if it appears among the values.
						// Horizontal and vertical alignment can both be set from one list.
						if (!value.Equals("justify")) {
							if (value.Equals("left"))
								text.HorizAlign = SchTextBase.HorizontalAlign.Left;
							else if (value.Equals("right"))
								text.HorizAlign = SchTextBase.HorizontalAlign.Right;
							else if (value.Equals("top"))
								text.VertAlign = SchTextBase.VerticalAlign.Top;
							else if (value.Equals("bottom"))
								text.VertAlign = SchTextBase.VerticalAlign.Bottom;
							else if (value.Equals("mirror"))
								text.Mirrored = true;
							else
								LogWarning($"Unknown value {value} of {child}.");
						}
					});
				} else if (child.NameIs("hide"))
					text.Hide = true;
				else
					LogWarning($"Unknown child {child} of {node}.");
			});
		}

		/// <summary>
		/// Internal size from node or default
		/// </summary>
		/// <param name="node"></param>
		/// <param name="default"></param>
		/// <param name="idx"></param>
		/// <returns></returns>
		protected int KiCadInternalUnitFromNodeOrDefault(EDIFNode node, int @default = 0, int idx = 1) {
			if (node == null)
				return @default;
			// The value at idx is read as millimetres and converted. If it is missing or
			// unparsable, @default is returned unconverted.
			double? value = GetNodeValueAsCoord(node, idx);
			if (!value.HasValue)
				return @default;
			else
				return KiInternalUnit.IntFromMm(value.Value);
		}

		/// <summary>
		/// Bool from node or default
		/// </summary>
		/// <param name="node"></param>
		/// <param name="default"></param>
		/// <param name="idx"></param>
		/// <returns></returns>
		protected bool KiCadBoolFromNodeOrDefault(EDIFNode node, bool @default, int idx = 1) {
			if (node == null)
				return @default;
			// For example, an in_bom child with no readable value leaves IncludeInBom at the
			// default given by the caller (true).
			bool? value = GetNodeValueAsBool(node, idx);
			if (!value.HasValue)
				return @default;
			else
				return value.Value;
		}

		/// <summary>
		/// Point from node
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected Pt KiCadPointFromNode(EDIFNode node) {
			// A point needs two values, x at index 1 and y at index 2; a value that does not parse
			// becomes 0.
			if (node == null || node.ValueCount < 2)
				return null;
			return new Pt(KiCadInternalUnitFromNodeOrDefault(node, 0, 1),
				KiCadInternalUnitFromNodeOrDefault(node, 0, 2));
		}
	}

}
