/*
 * Base for the result tables shared by the WPF view and the HTML report. Subclasses set Header and
 * fill Lines, in their constructors, through AddObjectsLine or AddStringsLine. A cell holds its
 * text in report form plus its tags; GetFullTaggedStr turns it into report HTML, while GetValue
 * decodes it for WPF. Sorting state lives in the header line's controller, and SortByColumn uses
 * that controller to reorder Lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using PDNA.Common;
using PDNAnalyzer.Data.Misc;
using PDNAnalyzer.Source_Code;
using PDNAnalyzer.Source_Code.Report;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// A table of results: a header line and lines of cells. A cell's text is kept as it goes into the HTML
    /// report (entities such as "&amp;infin;" included); the WPF table shows it decoded. Tags colour a cell or link
    /// it to a board object or a report part.
    /// </summary>
    public abstract class ResultTable
    {
        /// <summary>
        /// Significant digits used by subclasses when formatting numbers.
        /// </summary>
        protected const int DefaultSignificantCount = 4;

        public enum FormatingContext
        {
            HTML,
            WPF
        }

        public enum SpecialKeys
        {
            Micro
        }

        /// <summary>
        /// The micro sign as an HTML entity, kept in report form like other cell text.
        /// </summary>
        protected static readonly Dictionary<SpecialKeys, string> SpecialKeySignatures = new Dictionary<SpecialKeys, string>
        {
            { SpecialKeys.Micro, "&micro;" }
        };

        protected ResultTable(SimulatorManager simulator, string tableId)
        {
            Simulator = simulator;
            TableID = tableId;
            Header = new Line();
        }

        public SimulatorManager Simulator { get; }

        public string TableID { get; }

        public Line Header { get; protected set; }

        public List<Line> Lines { get; } = new List<Line>();

        public bool HaveContent => Lines.Count > 0;

        protected Line AddLine()
        {
            var line = new Line();
            Lines.Add(line);
            return line;
        }

        /// <summary>Each value is an Item or its text.</summary>
        protected void AddObjectsLine(params object[] values)
        {
            Line line = AddLine();
            foreach (object value in values)
            {
                // An Item keeps its tags; any other value becomes an untagged Item of its ToString
                // text, and null becomes empty text.
                line.AddItems(value as Item ?? new Item(value?.ToString() ?? ""));
            }
        }

        protected void AddStringsLine(params string[] values)
        {
            // A string[] converts to object[], so it is passed as the params array itself and each
            // string becomes one cell.
            AddObjectsLine(values);
        }

        protected static Item GetCommonPassFailItem(bool isPass)
        {
            return new Item(isPass ? "PASS" : "FAIL", new ColorTag(isPass ? ColorTag.ColorType.Green : ColorTag.ColorType.Red));
        }

        /// <summary>A failing value is marked red; a passing one has no tag.</summary>
        protected static Tag[] GetCommonPassFailTags(bool isPass)
        {
            // An empty array gives the cell no tags at all.
            return isPass ? new Tag[0] : new Tag[] { new ColorTag(ColorTag.ColorType.Red) };
        }

        protected static string PrepareMarginInPercent(double marginInPercent)
        {
            return StringUtils.DoubleToEngineerString(marginInPercent, 3) + " %";
        }

        /// <summary>The margin left under the limit, in percent of it; a limit of 0 is none, an infinite margin.</summary>
        protected static string PrepareMarginInPercent(double max, double actual)
        {
            // For example, max 10 and actual 7.5 give (10 - 7.5) / 10 * 100 = 25; an actual above
            // max gives a negative margin.
            return max == 0 ? "&infin;" : PrepareMarginInPercent((max - actual) / max * 100);
        }

        public void SortByColumn(string headerText, bool incrementalSorting = false)
        {
            // An unknown header text gives -1, which the other overload ignores.
            SortByColumn(Header.Cells.FindIndex(x => x.Text == headerText), incrementalSorting);
        }

        public void SortByColumn(int column, bool incrementalSorting)
        {
            if (column < 0)
            {
                return;
            }
            // The column is recorded on the header's controller, whose Compare then ranks lines by
            // their raw report texts.
            Header.Sotring.AddColumn(column, incrementalSorting);
            // OrderBy is stable, so lines the comparer calls equal keep their previous order.
            List<Line> sorted = Lines.OrderBy(x => x.Texts, Comparer<IList<string>>.Create(Header.Sotring.Compare)).ToList();
            // ToList above must run first, because OrderBy is lazy and would otherwise read the
            // cleared list.
            Lines.Clear();
            Lines.AddRange(sorted);
        }

        public Line FindLineByCell(Cell cell)
        {
            // Cells are matched with IndexOf, which for Cell compares references.
            return Lines.FirstOrDefault(x => x.FindCellIndex(cell) != -1);
        }

        public abstract class Tag
        {
        }

        public class ColorTag : Tag
        {
            public enum ColorType
            {
                Red,
                Green,
                Blue
            }

            public ColorTag(ColorType color)
            {
                Color = color;
            }

            public ColorType Color { get; }

            public static List<ColorType> ExtractColors(IEnumerable<ColorTag> tags)
            {
                return tags.Select(x => x.Color).ToList();
            }
        }

        /// <summary>Links a cell to a part of the report, or (JustLink) only to an object on the board.</summary>
        public class HyperlinkTag : Tag
        {
            public HyperlinkTag(HyperlinksHelper.ReportPart reportPart, LinkPoint point)
            {
                ReportPart = reportPart;
                Point = point;
            }

            public HyperlinksHelper.ReportPart ReportPart { get; }

            public LinkPoint Point { get; }

            public class LinkPoint
            {
                public LinkPoint(object targetObject, double coordsX, double coordsY)
                {
                    TargetObject = targetObject;
                    CoordsX = coordsX;
                    CoordsY = coordsY;
                }

                public object TargetObject { get; }

                public double CoordsX { get; }

                public double CoordsY { get; }
            }
        }

        public class Cell
        {
            public Cell(string text, params Tag[] tags)
            {
                Text = text ?? "";
                // Null tags are dropped, so callers can pass a tag that is null when it does not
                // apply.
                Tags = tags.Where(x => x != null).ToList();
            }

            public string Text { get; }

            public List<Tag> Tags { get; }

            public IEnumerable<T> GetTags<T>() where T : Tag
            {
                return Tags.OfType<T>();
            }

            public string GetValue(FormatingContext context)
            {
                // For WPF, entities are decoded, so "&infin;" shows as the infinity sign; HTML
                // gets the text unchanged.
                return context == FormatingContext.WPF ? WebUtility.HtmlDecode(Text) : Text;
            }

            /// <summary>The HTML of the cell: its lines joined by the divider, coloured and linked by its tags.</summary>
            public string GetFullTaggedStr(string linesDivider, FormatingContext context)
            {
                // CRLF is folded first so each break becomes one divider: "a\r\nb" with "<br>"
                // gives "a<br>b".
                string text = GetValue(context).Replace("\r\n", "\n").Replace("\n", linesDivider);
                foreach (ColorTag tag in GetTags<ColorTag>())
                {
                    // Each colour tag adds a span around the previous result, so the last tag is
                    // outermost.
                    text = "<span style=\"color:" + tag.Color.ToString().ToLowerInvariant() + "\">" + text + "</span>";
                }
                // Links wrap outside the colours; JustLink tags only point at board objects and
                // produce no report link.
                foreach (HyperlinkTag tag in GetTags<HyperlinkTag>().Where(x => x.ReportPart != HyperlinksHelper.ReportPart.JustLink))
                {
                    text = HyperlinksHelper.WrapAsLink(tag.ReportPart, text);
                }
                return text;
            }
        }

        public class Item : Cell
        {
            public Item(string text, params Tag[] tags) : base(text, tags)
            {
            }
        }

        public class Line
        {
            public Line(params string[] texts)
            {
                Cells = texts.Select(x => (Cell)new Item(x)).ToList();
            }

            public List<Cell> Cells { get; }

            public ResultTableSotringController Sotring { get; } = new ResultTableSotringController();

            /// <summary>
            /// A fresh list on each read, used as the sort key.
            /// </summary>
            internal IList<string> Texts => Cells.Select(x => x.Text).ToList();

            public void AddItems(params Item[] items)
            {
                Cells.AddRange(items);
            }

            public int FindCellIndex(Cell cell)
            {
                return Cells.IndexOf(cell);
            }

            /// <summary>The board point the line's first hyperlink goes to, or null.</summary>
            public HyperlinkTag.LinkPoint GetLinkPoint()
            {
                // Cells are searched in order, and the first hyperlink tag found wins.
                return Cells.SelectMany(x => x.GetTags<HyperlinkTag>()).Select(x => x.Point).FirstOrDefault();
            }
        }
    }
}
