/*
 * Builds a paginated, printable table of comment threads for a document or a whole project.
 * Rebuild is the entry point: it resets state, finds the project, loads releases and task
 * statuses, then fetches threads, screenshots and user profiles together through one synchronous
 * wait. It then sizes the columns to fit the page width, writes a title preamble and lays out each
 * thread's comments as rows. Rows go onto ReportPage objects through AddRowToReport, which opens
 * new pages and repeats the column header as needed. SplitToClipRows breaks rows taller than the
 * space left on a page into clipped slices.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Exporter.Helpers;
using Melnotro.Comments.Exporter.MultipartText;
using Melnotro.Comments.Exporter.UI.Models;
using Melnotro.Comments.Helpers;
using Melnotro.Dxp.Classes;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using RT_Workspace;
using Rt_Comments.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
namespace Melnotro.Comments.Exporter.Report
{
    public class ReportTable
    {
        /// <summary>
        /// First and last entries of the columns dictionary; full-width rows (titles, separator
        /// lines, text rows) span from one to the other.
        /// </summary>
        private readonly ReportTableColumn firstColumn;
        private readonly ReportTableColumn lastColumn;
        /// <summary>
        /// Resolved once in the constructor; null when the comment server module does not implement
        /// ICommentTypeResolver, in which case Rebuild returns with no pages.
        /// </summary>
        private readonly ICommentServiceInternal providerService;
        private readonly Melnotro.Comments.Contracts.Services.IUserManagerService userManagerService;
        private string documentPath;
        /// <summary>
        /// True only when documentPath opens a project itself; decides whether the comments request
        /// is filtered to one document and whether per-document title rows are written.
        /// </summary>
        private bool isProject = false;
        private IExportCommentsSettings commentsSettings;
        /// <summary>
        /// Status key and display name pairs for the current project, used to show readable names
        /// in the Status column.
        /// </summary>
        private List<LwTaskStatusInfo> taskStatuses;
        private IDocument mainDocument;
        /// <summary>
        /// Page area in renderer units with origin (0,0); every row position and split height is
        /// measured against it.
        /// </summary>
        private Rectangle pageRect;
        private IProject project;
        /// <summary>
        /// Provider for the current project's comments, screenshots and thread links; set in
        /// Rebuild and cleared by Clear.
        /// </summary>
        private IProjectCommentServiceInternal projectCommentService;
        public List<ReportPage> Pages => pages;
        private readonly CellPadding cellPadding = new CellPadding(4, 4, 4, 4);
        private readonly Dictionary<ReportTableColumnKind, ReportTableColumn> columns = new Dictionary<ReportTableColumnKind, ReportTableColumn>();
        private readonly TextDrawSettings genericText = new TextDrawSettings(new SolidBrush(Color.Black), new Font(FontFamily.GenericSerif, 10f, FontStyle.Regular));
        private readonly TextDrawSettings titleText = new TextDrawSettings(new SolidBrush(Color.Black), new Font(FontFamily.GenericSerif, 10f, FontStyle.Bold), new StringFormat(StringFormat.GenericTypographic)
        {
            FormatFlags = (StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip),
            LineAlignment = StringAlignment.Center
        });
        /// <summary>
        /// Screenshot bytes keyed by URL. Clear does not empty it, so downloads stay cached across
        /// Rebuild calls.
        /// </summary>
        private readonly Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();
        private readonly ImageLayoutSettings imageSettings = new ImageLayoutSettings(ImageLayout.Top, 4);
        private readonly ShapeDrawSettings lineDrawSettings = new ShapeDrawSettings(new Pen(Color.DarkGray));
        private readonly List<ReportPage> pages = new List<ReportPage>();
        /// <summary>
        /// Releases for the project; used only to turn the period bounds into release links in the
        /// preamble.
        /// </summary>
        private readonly List<RevisionModel> releases = new List<RevisionModel>();
        private readonly CellPadding titleCellPadding = new CellPadding(4, 4, 4, 4);
        private readonly ImageLayoutSettings titleImageSettings = new ImageLayoutSettings(ImageLayout.Left, 4);
        /// <summary>
        /// User profiles keyed by both UserID and GlobalUserID, filled by RequestUsersAsync before
        /// any row is built.
        /// </summary>
        private readonly Dictionary<string, UserProfileInfo> users = new Dictionary<string, UserProfileInfo>();
        public ReportTable()
        {
            // One column per enum member, added in enum order, so ID, Author and the others each
            // have a column to register cells against.
            foreach (ReportTableColumnKind columnKind in Enum.GetValues(typeof(ReportTableColumnKind)))
            {
                columns.Add(columnKind, new ReportTableColumn(columnKind));
            }
            firstColumn = columns.Values.First();
            lastColumn = columns.Values.Last();
            // Both services stay null if the module is missing or is not a resolver; the
            // null-conditional calls keep the constructor from throwing.
            var currencyTypeResolver = EDP.Utils.GetCommentServerModule() as ICommentTypeResolver;
            providerService = currencyTypeResolver?.Resolve<ICommentServiceInternal>();
            userManagerService = currencyTypeResolver?.Resolve<Melnotro.Comments.Contracts.Services.IUserManagerService>();
        }
        private ReportTableClipRow AddClipRow(ReportTableRow clippedRow, int height)
        {
            // The slice covers the full page width and has the given height; the row inside it is
            // positioned so only the wanted band shows.
            return new ReportTableClipRow(clippedRow, pageRect.Left, pageRect.Top, pageRect.Width, height);
        }
        private ReportTableRowGroup AddColumnsHeader(Graphics graphics)
        {
            // The header text row and a separator line are grouped so a page break never falls
            // between them.
            var rowGroup = new ReportTableRowGroup();
            rowGroup.Add(AddHeaderTextRow(graphics), false);
            rowGroup.Add(new ReportTableLineRow(firstColumn, lastColumn, lineDrawSettings), false);
            rowGroup.CalculateAndApplyHeight(graphics);
            return rowGroup;
        }
        /// <summary>
        /// Passing null for a MultiText leaves that cell empty; this is how reply rows omit ID,
        /// assignee and status.
        /// </summary>
        private ReportTableDataRow AddCommentRow(MultiText id, MultiText author, MultiText published,
                Image image, MultiText comment, MultiText assignee, MultiText status,
                TextDrawSettings textDrawSettings, Graphics graphics)
        {
            var row = new ReportTableDataRow();
            new ReportTableTextCell(id, columns[ReportTableColumnKind.ID], row, cellPadding, textDrawSettings);
            new ReportTableTextCell(author, columns[ReportTableColumnKind.Author], row, cellPadding, textDrawSettings);
            new ReportTableTextCell(published, columns[ReportTableColumnKind.Published], row, cellPadding, textDrawSettings);
            new ReportTableImageAndTextCell(image, comment, columns[ReportTableColumnKind.Comment], row, cellPadding, imageSettings, textDrawSettings);
            new ReportTableTextCell(assignee, columns[ReportTableColumnKind.Assignee], row, cellPadding, textDrawSettings);
            new ReportTableTextCell(status, columns[ReportTableColumnKind.Status], row, cellPadding, textDrawSettings);
            // Height comes from the tallest cell after wrapping to column widths, so columns must
            // be sized before this is called for layout.
            row.CalculateAndApplyHeight(graphics);
            return row;
        }
        private void AddCommentsData(Graphics graphics, ref ReportPage page, ref int top, ICollection<CommentThread> comments)
        {
            // Holds a document's title, spacer and column header until the first comment row is
            // ready, so all of them move to a new page together; null once that row is placed.
            ReportTableRowGroup rowStoreForKeepDocumentIdsWithHeaderRows = null;
            // Starts as null, so the first thread always counts as a new document.
            string lastDocumentID = null;
            var columnHeaderRowGroup = AddColumnsHeader(graphics);
            // General tasks come first (true sorts before false in descending order), then threads
            // by their document's place in the project, then the most recently answered threads
            // first.
            CommentThread[] orderedComments = comments.OrderByDescending(
                    commentThread => commentThread.IsGeneralTask)
                .ThenBy(commentThread => commentThread.GetOrderNumberByProjectDocuments(project))
                .ThenByDescending(commentThread => commentThread.GetLastReplyCreatedAt()).ToArray();
            foreach (CommentThread threadComments in orderedComments)
            {
                // Threads of one document are adjacent after the sort, so a change of ID marks
                // where a new document section starts.
                if (!threadComments.DocumentUniqueId.Equals(lastDocumentID,
                            StringComparison.OrdinalIgnoreCase))
                {
                    lastDocumentID = threadComments.DocumentUniqueId;
                    if (commentsSettings.GetIncludeEntireDesign())
                    {
                        // Puts the document's design on its own page and sets page to null, so the
                        // next row starts a new page.
                        AddDocumentEntireDesign(lastDocumentID, ref page, ref top);
                    }
                    else
                    {
                        // Spacer before the new section; canIgnoreRow drops it instead of letting
                        // it open a new page.
                        AddRowToReport(AddEmptyLine(), ref page, ref top, graphics, false, true);
                    }
                    rowStoreForKeepDocumentIdsWithHeaderRows = new ReportTableRowGroup();
                    if (isProject)
                    {
                        // Counts this document's threads across the whole collection for the
                        // title; for example three threads on one schematic give "(3)".
                        int count = comments.Count(commentThread =>
                                commentThread.DocumentUniqueId.Equals(lastDocumentID,
                                        StringComparison.OrdinalIgnoreCase));
                        // General tasks pass true, so their title shows the project name and kind
                        // instead of a document.
                        rowStoreForKeepDocumentIdsWithHeaderRows.Add(AddDocumentTitle(lastDocumentID, count, graphics, threadComments.IsGeneralTask), false);
                        rowStoreForKeepDocumentIdsWithHeaderRows.Add(AddEmptyLine(10), false);
                    }
                    rowStoreForKeepDocumentIdsWithHeaderRows.Add(AddColumnsHeader(graphics), false);
                }
                // Replies are printed oldest first inside a thread, while threads themselves are
                // ordered as above.
                Comment[] orderedThreadComments = threadComments.Comments.OrderBy(c => c.CreatedAt).ToArray();
                // Stays false only for the earliest comment of the thread; after it, ID, assignee,
                // status and screenshot cells are left empty for the replies.
                bool first = false;
                foreach (Comment comment in orderedThreadComments)
                {
                    Image image = !first && commentsSettings.GetIncludeOriginalScreenshot()
                        ? GetThreadImageData(threadComments).BytesToImage()
                        : null;
                    ReportTableDataRow row = AddCommentRow(
                        first ? null : new MultiText(LookupCommentThreadHyperlink(threadComments)),
                        new MultiText(LookupUserByID(comment.CreatedByGuid)),
                        new MultiText(comment.CreatedAt.AdjustToLocal().ToString()),
                        image,
                        new MultiText(comment.Text),
                        first ? null : new MultiText(LookupUserByID(threadComments.AssignedTo, string.Empty)),
                        first ? null : new MultiText(LookupLwTaskStatusName(threadComments)),
                        genericText, graphics);
                    // The header height is reserved so a slice on a continuation page leaves room
                    // for the repeated column header; when a pending group exists, its height is
                    // used instead.
                    ReportTableRow[] clippedRows = SplitToClipRows(row, top, graphics, rowStoreForKeepDocumentIdsWithHeaderRows, columnHeaderRowGroup.Height);
                    if (rowStoreForKeepDocumentIdsWithHeaderRows == null)
                    {
                        AddRowToReport(clippedRows[0], ref page, ref top, graphics);
                    }
                    else
                    {
                        // The first slice joins the pending title and header group, and the group
                        // is then added as one row with no extra header, since it already holds
                        // one.
                        rowStoreForKeepDocumentIdsWithHeaderRows.Add(clippedRows[0], false);
                        rowStoreForKeepDocumentIdsWithHeaderRows.CalculateAndApplyHeight(graphics);
                        AddRowToReport(rowStoreForKeepDocumentIdsWithHeaderRows, ref page, ref top, graphics, false);
                        rowStoreForKeepDocumentIdsWithHeaderRows = null;
                    }
                    // Later slices go through AddRowToReport one by one, each fitting a page, with
                    // the column header repeated above it.
                    foreach (ReportTableRow clippedRow in clippedRows.Skip(1))
                    {
                        AddRowToReport(clippedRow, ref page, ref top, graphics);
                    }
                    first = true;
                }

                // Separator after each thread; like the spacer, it is dropped rather than starting
                // a new page.
                AddRowToReport(AddLine(graphics), ref page, ref top, graphics, false, true);
            }
        }
        /// <summary>
        /// Title row spanning all columns, with the document kind icon and a link to the project's
        /// web comments view; graphics may be null when the caller sets the height itself.
        /// </summary>
        private ReportTableDataRow AddDocumentTitle(string documentID, int threadCount, Graphics graphcis = null, bool isProjectScope = false)
        {
            string documentName;
            string documentKind;
            if (isProjectScope)
            {
                documentKind = DXP.GlobalVars.Client.GetDocumentKindFromDocumentPath(project.DM_ProjectFullPath());
                documentName = project.DM_ProjectFileName();
            }
            else
            {
                // Without a project or a matching document, the title falls back to the raw ID and
                // no icon kind.
                IDocument document = project?.DM_GetDocumentByDocumentId(documentID);
                documentKind = document?.DM_DocumentKind();
                documentName = document?.DM_FileName() ?? $"Unknown document ID: {documentID}";
            }
            var row = new ReportTableDataRow();
            new ReportTableImageAndTextCell(DocumentKindToIconImage(documentKind), new MultiText(new HyperlinkPart(project?.DM_GetWebURL(string.Empty, "CommentsReport"), $"{documentName} ({threadCount})")), firstColumn, lastColumn, row, titleCellPadding, titleImageSettings, titleText);
            row.CalculateAndApplyHeight(graphcis);
            return row;
        }
        private void AddDocumentEntireDesign(string documentID, ref ReportPage page, ref int top)
        {
            // Always opens a fresh page, even if the current one has space, so the design has a
            // page to itself.
            page = AddPage(pageRect.Size, "");
            top = pageRect.Top;
            page.IsEntireDocumentDesign = true;
            page.EntireDocumentDesignID = documentID;
            // Passes -1 as the thread count and no graphics, since the height is set to the whole
            // page on the next line.
            var row = AddDocumentTitle(documentID, -1);
            row.Height = pageRect.Height;
            AddRowToPage(row, page, ref top);
            // Forces the next AddRowToReport to open a new page instead of writing under the
            // full-page title.
            page = null;
        }
        private ReportTableRow AddEmptyLine(int height = 30)
        {
            return new ReportTableRow { Height = height };
        }
        private ReportTableDataRow AddHeaderTextRow(Graphics graphics)
        {
            return AddCommentRow(new MultiText("ID"), new MultiText("Author"), new MultiText("Published"),
                    null, new MultiText("Comment"), new MultiText("Assignee"), new MultiText("Status"),
                    titleText, graphics);
        }
        private ReportTableLineRow AddLine(Graphics graphics)
        {
            var lineRow = new ReportTableLineRow(firstColumn, lastColumn, lineDrawSettings);
            lineRow.CalculateAndApplyHeight(graphics);
            return lineRow;
        }
        private ReportPage AddPage(Size size, string graphicsDebugInfo)
        {
            // The page index is the count before adding, so pages are numbered 0, 1, 2 in creation
            // order.
            ReportPage page = new ReportPage(pages.Count, size, graphicsDebugInfo);
            pages.Add(page);
            return page;
        }
        private void AddPreamble(Graphics graphics, ref ReportPage page, ref int top, int commentThreadCount)
        {
            // Uses the open document's kind when there is one, otherwise derives it from the path,
            // which covers project files.
            string documentKind = mainDocument?.DM_DocumentKind() ?? DXP.GlobalVars.Client.GetDocumentKindFromDocumentPath(documentPath);
            ReportTableDataRow title = new ReportTableDataRow();
            new ReportTableImageAndTextCell(DocumentKindToIconImage(documentKind), LookupReportTitle(commentThreadCount), firstColumn, lastColumn, title, titleCellPadding, titleImageSettings, titleText);
            title.CalculateAndApplyHeight(graphics);
            // No column header here: the preamble opens the first page, and the first document's
            // header group follows it.
            AddRowToReport(title, ref page, ref top, graphics, false);
            ReportTableDataRow commentsTextRow = AddTextRow(LookupCommentsRange(), genericText, graphics);
            AddRowToReport(commentsTextRow, ref page, ref top, graphics, false);
        }
        private void AddRowToPage(ReportTableRow row, ReportPage page, ref int top)
        {
            // Rows stack with no gap: each new row's Top is the previous row's Bottom.
            row.Top = top;
            page.Rows.Add(row);
            top = row.Bottom;
        }
        private void AddRowToReport(ReportTableRow row, ref ReportPage page, ref int top, Graphics graphics, bool canAddHeader = true, bool canIgnoreRow = false)
        {
            // A new page is needed before the first row or when the row's bottom would pass the
            // page bottom; for example top 950 plus a 60-high row on a 1000-high page does not
            // fit.
            if (page == null || (top + row.Height) > pageRect.Bottom)
            {
                // Spacers and separators pass true, so they vanish at page breaks instead of
                // producing a page that starts with blank space or a line.
                if (canIgnoreRow)
                {
                    return;
                }
                page = AddPage(pageRect.Size, graphics.BuildDebugInfo());
                top = pageRect.Top;
                if (canAddHeader)
                {
                    ReportTableRowGroup group = AddColumnsHeader(graphics);
                    AddRowToPage(group, page, ref top);
                }
            }
            AddRowToPage(row, page, ref top);
        }
        private ReportTableDataRow AddTextRow(MultiText text, TextDrawSettings textDrawSettings, Graphics graphics)
        {
            var row = new ReportTableDataRow();
            new ReportTableTextCell(text, firstColumn, lastColumn, row, cellPadding, textDrawSettings);
            row.CalculateAndApplyHeight(graphics);
            return row;
        }
        /// <summary>
        /// Shares totalWidth among columns: columns no wider than the average keep their width and
        /// give it up from the total, and the wider ones compete for the rest in a recursive call.
        /// Example with 600 across widths 50, 80, 120, 300, 60, 90: average 100 fixes four columns
        /// (280), leaving 320 for 120 and 300; the next pass (average 160) fixes 120, leaving 200;
        /// the last pass has only the 300 column, which is re-measured to fit 200.
        /// </summary>
        private void AutosizeColumns(Graphics graphics, IEnumerable<ReportTableColumn> columnList, int totalWidth)
        {
            int averageWidth = totalWidth / columnList.Count();
            var remainingColumns = new List<ReportTableColumn>();
            foreach (ReportTableColumn column in columnList)
            {
                if (column.Width <= averageWidth)
                {
                    totalWidth -= column.Width;
                }
                else
                {
                    remainingColumns.Add(column);
                }
            }
            // Every column fit within the average, so all spare width goes to the Comment column.
            if (remainingColumns.Count == 0)
            {
                if (totalWidth > 0)
                {
                    columns[ReportTableColumnKind.Comment].Width += totalWidth;
                }
                return;
            }
            // No column fits the average, so each is re-measured with the average as its limit
            // (wrapping text), and any slack again goes to Comment.
            if (remainingColumns.Count == columnList.Count())
            {
                foreach (ReportTableColumn column in remainingColumns)
                {
                    column.Width = column.CalculateWidth(graphics, averageWidth);
                    totalWidth -= column.Width;
                }
                if (totalWidth > 0)
                {
                    columns[ReportTableColumnKind.Comment].Width += totalWidth;
                }
                return;
            }
            // Some columns were fixed and some were not, so the narrower total is shared among the
            // wide ones only.
            AutosizeColumns(graphics, remainingColumns, totalWidth);
        }
        private void AutosizeColumns(Graphics graphics, ICollection<CommentThread> comments)
        {
            // Every cell built here is registered with its column so CalculateWidth can measure
            // real content; graphics is null because only cell contents matter at this stage.
            AddHeaderTextRow(null).Cells.ForEach(cell => cell.LeftColumn.CellsForAutosize.Add(cell));
            foreach (CommentThread threadComments in comments)
            {
                foreach (Comment comment in threadComments.Comments)
                {
                    // Screenshots are measured for every comment here, although layout shows one
                    // only on a thread's first comment, so widths allow for the image in any row.
                    Image image = commentsSettings.GetIncludeOriginalScreenshot() ? GetThreadImageData(threadComments).BytesToImage() : null;
                    AddCommentRow(new MultiText(LookupCommentThreadHyperlink(threadComments)),
                            new MultiText(LookupUserByID(comment.CreatedByGuid)),
                            new MultiText(comment.CreatedAt.AdjustToLocal().ToString()),
                            image,
                            new MultiText(comment.Text),
                            new MultiText(LookupUserByID(threadComments.AssignedTo, string.Empty)),
                            new MultiText(LookupLwTaskStatusName(threadComments)),
                            genericText, null).Cells.ForEach(cell => cell.LeftColumn.CellsForAutosize.Add(cell));
                }
            }
            var orderedColumns = columns.Values;
            foreach (ReportTableColumn column in orderedColumns)
            {
                // A limit of 0 gives each column its natural width, the start point for sharing
                // the page width.
                column.Width = column.CalculateWidth(graphics, 0);
            }
            AutosizeColumns(graphics, orderedColumns, pageRect.Width);
            // Left edges are cumulative widths from the page's left side, in dictionary order.
            int left = pageRect.Left;
            foreach (ReportTableColumn column in orderedColumns)
            {
                column.Left = left;
                left += column.Width;
            }
            // The measuring cells are dropped once widths are set; layout rows are built again in
            // AddCommentsData.
            foreach (ReportTableColumn column in orderedColumns)
            {
                column.CellsForAutosize.Clear();
            }
        }
        /// <summary>
        /// Resets per-build state so a second Rebuild starts with no pages and no old project. The
        /// images cache and the releases list are left as they are; Rebuild reloads or clears
        /// releases itself.
        /// </summary>
        private void Clear()
        {
            pages.Clear();
            foreach (ReportTableColumn column in columns.Values)
            {
                column.Clear();
            }
            commentsSettings = null;
            projectCommentService = null;
            project = null;
            isProject = false;
            mainDocument = null;
            documentPath = null;
            users.Clear();
        }
        private Image DocumentKindToIconImage(string documentKind)
        {
            string path = DXP.GlobalVars.ImageService.GetIconPathFromDocumentKind(documentKind);
            // A missing icon gives a null image, and the title cell is then drawn without one.
            return string.IsNullOrEmpty(path) || !File.Exists(path) ? null : Image.FromFile(path);
        }
        private async Task<ICollection<CommentThread>> GetDocumentCommentThreadsAsync(DocumentIdentity[] documentFilter)
        {
            // Null here makes Rebuild stop without pages, as when no provider exists for the
            // project.
            if (projectCommentService == null)
            {
                return null;
            }
            var comments = await projectCommentService.GetCommentThreads(documentFilter);
            double periodFrom = commentsSettings.GetPeriodFrom();
            double periodTo = commentsSettings.GetPeriodTo();

            // Both bounds 0 mean no period was chosen, and every thread is returned as fetched.
            if (periodFrom == 0.0 && periodTo == 0.0)
                return comments;

            // Bounds are OLE Automation dates converted to UTC to compare with the threads'
            // timestamps.
            DateTime utcDateFrom = DateTime.FromOADate(periodFrom).ToUniversalTime();
            DateTime utcDateTo = DateTime.FromOADate(periodTo).ToUniversalTime();

            // A 0 bound is open. A thread passes if its last reply is no earlier than the start
            // and it was created no later than the end, so threads that overlap the period are
            // kept; a thread created before the start but answered inside it is included.
            return comments.Where(commentTrhead => (periodFrom == 0.0 || commentTrhead.GetLastReplyCreatedAt() >= utcDateFrom) && (periodTo == 0.0 || commentTrhead.CreatedAt <= utcDateTo)).ToList();
        }
        private byte[] GetThreadImageData(CommentThread commentThread)
        {
            // Data embedded in the thread wins over a URL; otherwise only screenshots already
            // downloaded by RequestImagesAsync are returned, and nothing is fetched here.
            if (commentThread.DesignScreenshotImageData != null)
            {
                return commentThread.DesignScreenshotImageData;
            }
            string url = commentThread.DesignScreenshotUrl;
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            if (images.TryGetValue(url, out byte[] data))
            {
                return data;
            }
            return null;
        }
        private MultiText LookupCommentsRange()
        {
            MultiText txt = new MultiText(null);

            double periodFrom = commentsSettings.GetPeriodFrom();
            double periodTo = commentsSettings.GetPeriodTo();

            // Four cases from the two bounds: none, end only, start only, or both, each naming the
            // releases that match the dates.
            if (periodFrom == 0)
            {
                if (periodTo == 0)
                {
                    txt.Add(new TextPart("Includes all comments"));
                }
                else
                {
                    txt.Add(new TextPart("Includes comments until the release made by "));
                    txt.Add(LookupRelease(periodTo));
                }
            }
            else
            {
                if (periodTo == 0)
                {
                    txt.Add(new TextPart("Includes comments starting from the release made by "));
                    txt.Add(LookupRelease(periodFrom));
                }
                else
                {
                    txt.Add(new TextPart("Includes comments between the releases made by "));
                    txt.Add(LookupRelease(periodFrom));
                    txt.Add(new TextPart(" and "));
                    txt.Add(LookupRelease(periodTo));
                }
            }
            return txt;
        }
        private HyperlinkPart LookupCommentThreadHyperlink(CommentThread commentThread)
        {
            // Prefers the task's readable ID; otherwise uses the thread number with a leading '#',
            // so "12" becomes "#12" and "#12" stays as it is.
            string number = commentThread.LwTaskHrid;
            if (string.IsNullOrEmpty(number))
            {
                number = commentThread.Number;
                if (!string.IsNullOrEmpty(number) && !number.StartsWith("#"))
                {
                    number = "#" + number;
                }
            }
            // The link opens the thread in the comment service; UpdateOpenedFrom adjusts the URL
            // before it is placed in the cell.
            return new HyperlinkPart(projectCommentService.GetCommentThreadLink(commentThread.Guid).UpdateOpenedFrom(), number);
        }
        private string LookupLwTaskStatusName(CommentThread commentThread)
        {
            string status = commentThread.LwTaskStatus;
            // Maps the stored status key to its display name; with no status list or no match, the
            // raw key is shown.
            return taskStatuses?.FirstOrDefault(statusInfo => CommonHelper.SameText(statusInfo.Key, status))?.Name ?? status;
        }
        private TextPart LookupRelease(double dateTime)
        {
            DateTime releaseDate = DateTime.FromOADate(dateTime);

            // Matches only a release whose date converts to exactly the same DateTime as the
            // bound.
            var revisionItem = releases.FirstOrDefault(r => DateTime.FromOADate(r.ReleaseDate).Equals(releaseDate));
            if (revisionItem == null)
            {
                // No matching release gives a plain date with no link.
                return new TextPart(releaseDate.ToString());
            }

            return new HyperlinkPart(UriHelper.ConstructReleaseUrl(project, revisionItem), String.Format("{0} ({1})", revisionItem.CreatedBy, DateTime.FromOADate(revisionItem.ReleaseDate)));
        }
        private MultiText LookupReportTitle(int commentThreadCount)
        {
            string documentName = mainDocument?.DM_FileName() ?? Path.GetFileName(documentPath);
            return new MultiText(new HyperlinkPart(project?.DM_GetWebURL(string.Empty, "CommentsReport"), $"{documentName} ({commentThreadCount} comment thread(s))"));
        }
        /// <summary>
        /// An empty ID gives the fallback text (empty for assignees); an ID not loaded, or loaded
        /// as null, shows "&lt;Unknown user&gt;".
        /// </summary>
        private string LookupUserByID(string userID, string userUndefined = "<User undefined>")
        {
            if (String.IsNullOrEmpty(userID))
            {
                return userUndefined;
            }
            if (users.TryGetValue(userID, out UserProfileInfo user))
            {
                if (user != null)
                {
                    return $"{user.FirstName} {user.LastName}";
                }
            }
            return $"<Unknown user>";
        }
        /// <summary>
        /// Builds all pages from scratch. Settings bounds of 0 mean open-ended periods; on a
        /// missing provider or no comments it returns after Clear, with an empty page list.
        /// </summary>
        public void Rebuild(string documentPath, IExportCommentsSettings commentsSettings, IExportCommentsRendererSettings rendererSettings)
        {
            Clear();
            this.documentPath = documentPath;
            this.commentsSettings = commentsSettings;
            // Page size comes from the renderer, so the number of pages and the split points
            // depend on it.
            pageRect = new Rectangle(0, 0, rendererSettings.GetPageWidth(), rendererSettings.GetPageHeight());
            TryInitializeProject();
            // Releases are only needed to describe a period, so they are skipped when no bounds
            // are set.
            if (commentsSettings.GetPeriodFrom() == 0 && commentsSettings.GetPeriodTo() == 0)
            {
                releases.Clear();
            }
            else
            {
                releases.ReloadReleases(project?.DM_VaultGUID(), project?.DM_ManagedProjectGUID());
            }
            projectCommentService = providerService?.GetProvider(project?.DM_ManagedProjectGUID());
            taskStatuses = projectCommentService?.LwTasksService?.LwTasksMetaInfo?.Statuses;
            // A single document asks only for its own threads; a project, or a path with no open
            // document, asks for all threads of the project.
            DocumentIdentity[] filter = !isProject && mainDocument != null ? new DocumentIdentity[] { mainDocument.GetIdentity() } : null;
            // Blocks until threads, screenshots and users are all loaded, because the layout below
            // reads the caches synchronously.
            ICollection<CommentThread> comments = AsyncHelper.RunSync(() => RequestAsyncCommentsAndLookups(filter));
            if (comments == null)
            {
                return;
            }
            using (Graphics graphics = rendererSettings.GetReferenceDC().PrepareGraphics())
            {
                // Widths must be fixed before any row is laid out, since row heights depend on how
                // text wraps in each column.
                AutosizeColumns(graphics, comments);
                ReportPage page = null;
                int top = pageRect.Top;
                AddPreamble(graphics, ref page, ref top, comments.Count);
                AddCommentsData(graphics, ref page, ref top, comments);
                // Runs after all rows are placed so each page records link areas at their final
                // positions.
                pages.ForEach(reportPage => reportPage.GatherHyperlinks(graphics));
            }
        }
        private async Task<ICollection<CommentThread>> RequestAsyncCommentsAndLookups(DocumentIdentity[] documentFilter)
        {
            ICollection<CommentThread> comments = await GetDocumentCommentThreadsAsync(documentFilter);
            if (comments == null)
            {
                return null;
            }
            // Lookups run only after filtering, so screenshots and users are fetched only for
            // threads that will be shown.
            await RequestDataLookupsAsync(commentsSettings, comments);
            return comments;
        }
        private async Task RequestDataLookupsAsync(IExportCommentsSettings commentsSettings, ICollection<CommentThread> comments)
        {
            // Screenshot and user requests run at the same time; if either fails, Task.WhenAll
            // rethrows and the build stops.
            List<Task> tasks = new List<Task>();
            if (commentsSettings.GetIncludeOriginalScreenshot())
            {
                tasks.Add(RequestImagesAsync(comments));
            }
            tasks.Add(RequestUsersAsync(comments));
            await Task.WhenAll(tasks);
        }
        private async Task RequestImagesAsync(ICollection<CommentThread> comments)
        {
            var tasks = new Dictionary<string, Task<byte[]>>();
            foreach (CommentThread thread in comments)
            {
                // Only threads without embedded image data need a download; the key check avoids
                // asking twice for a URL shared by threads or already cached.
                if (thread.DesignScreenshotImageData == null && !string.IsNullOrEmpty(thread.DesignScreenshotUrl))
                {
                    string url = thread.DesignScreenshotUrl;
                    if (!tasks.ContainsKey(url) && !images.ContainsKey(url))
                    {
                        tasks.Add(url, projectCommentService.GetDesignScreenshotAsync(url));
                    }
                }
            }
            // If a download fails, WhenAll throws before any result of this batch is stored in the
            // cache.
            await Task.WhenAll(tasks.Values);
            foreach (KeyValuePair<string, Task<byte[]>> pair in tasks)
            {
                images.Add(pair.Key, pair.Value.Result);
            }
        }
        private async Task RequestUsersAsync(ICollection<CommentThread> comments)
        {
            // The set removes duplicates, so each user is asked for once even when they wrote many
            // comments.
            HashSet<string> userIDs = new HashSet<string>();
            foreach (CommentThread thread in comments)
            {
                if (!string.IsNullOrEmpty(thread.AssignedTo))
                {
                    userIDs.Add(thread.AssignedTo);
                }
                foreach (Comment comment in thread.Comments)
                {
                    if (!string.IsNullOrEmpty(comment.CreatedByGuid))
                    {
                        userIDs.Add(comment.CreatedByGuid);
                    }
                    if (!string.IsNullOrEmpty(comment.ModifiedByGuid))
                    {
                        userIDs.Add(comment.ModifiedByGuid);
                    }
                }
            }
            if (userIDs.Count == 0)
            {
                return;
            }
            // One batch request for all IDs, in the scope of the current project.
            IEnumerable<UserProfileInfo> userInfos = await userManagerService.GetUsersInfoByID(userIDs.ToArray(), projectCommentService.ProjectInfo);
            foreach (UserProfileInfo info in userInfos)
            {
                // Each profile is stored under both its local and global ID, so a comment that
                // uses either form finds the same user; the first entry for a key wins.
                string userId = info.UserID;
                if (!String.IsNullOrEmpty(userId) && !users.ContainsKey(userId))
                {
                    users.Add(userId, info);
                }
                userId = info.GlobalUserID;
                if (!String.IsNullOrEmpty(userId) && !users.ContainsKey(userId))
                {
                    users.Add(userId, info);
                }
            }
        }
        /// <summary>
        /// Cuts a row into page-sized slices. reserved is the column header height kept free at the
        /// top of continuation pages; rowGroup is a pending title and header group that must share
        /// the page with the first slice.
        /// </summary>
        private ReportTableRow[] SplitToClipRows(ReportTableRow row, int top, Graphics graphics, ReportTableRowGroup rowGroup = null, int reserved = 0)
        {
            int fullHeight = row.Height;
            if (rowGroup == null)
            {
                // Without a group, a row at the page top is treated as if the header were already
                // above it, since AddRowToReport will add one on a new page.
                if (top < (pageRect.Top + reserved))
                {
                    top = pageRect.Top + reserved;
                }
            }
            else
            {
                rowGroup.CalculateAndApplyHeight(graphics);
                // With a group, the group goes first, so only the space below it is left for the
                // row.
                top += rowGroup.Height;
            }
            int height = pageRect.Bottom - top;
            // The row fits in the space left, so it is placed whole.
            if (fullHeight <= height)
            {
                return new ReportTableRow[] { row };
            }
            int disjunction_ByLines = height;
            // Looks for a band near the limit where the row can be cut cleanly; From is where the
            // upper slice ends and To is where the next one starts.
            SplitSection section1 = row.FindVerticalSplitSection(disjunction_ByLines, graphics);
            if (section1.IsEmpty)
            {
                // With no clean cut in the space left, the check is done against a whole fresh
                // page; if the row fits there, it is returned whole and will move to the next
                // page.
                height = pageRect.Height - (rowGroup != null ? rowGroup.Height : reserved);
                if (fullHeight <= height)
                {
                    return new ReportTableRow[] { row };
                }
                disjunction_ByLines = height;
                section1 = row.FindVerticalSplitSection(disjunction_ByLines, graphics);
            }
            if (!section1.IsEmpty)
            {
                // The first slice stops at the cut's start and the next slice resumes at its end,
                // so the gap between From and To is not printed.
                height = section1.From;
                disjunction_ByLines = section1.To;
            }
            // Slices show the row through an offset: the first starts at 0, and each clone is
            // moved up by the height already shown.
            row.Top = 0;
            var list = new List<ReportTableRow>
                {
                    AddClipRow(row, height)
                };
            // Example with page height 1000, reserved 40 and a 1500-high row that starts 100 from
            // the bottom: a cut at 90 to 95 gives a first slice of 90; the next resumes at 95 with
            // room for 960 and cuts at 1050 to 1052 (height 955); the last resumes at 1052 and is
            // clamped to 448.
            while (fullHeight > disjunction_ByLines)
            {
                int topRelative = disjunction_ByLines;
                ReportTableRow clonedRow = row.Clone();
                clonedRow.Top = -topRelative;
                // Each continuation slice may fill a page apart from the repeated header.
                height = pageRect.Height - reserved;
                disjunction_ByLines += height;
                SplitSection splitSection = row.FindVerticalSplitSection(disjunction_ByLines, graphics);
                // A cut is used only if it lies past the current slice's start, so each slice has
                // a positive height.
                if (!splitSection.IsEmpty && splitSection.From > topRelative)
                {
                    height = splitSection.From - topRelative;
                    disjunction_ByLines = splitSection.To;
                }
                if (topRelative + height > fullHeight)
                {
                    height = fullHeight - topRelative; //prevent more clipping that row has
                }
                list.Add(AddClipRow(clonedRow, height));
            }
            return list.ToArray();
        }
        private void TryInitializeProject()
        {
            // The path may name a document or a project; a project found for the path itself wins.
            mainDocument = EDP.GlobalVars.EDPWorkspace.DM_GetDocumentFromPath(documentPath);
            project = EDP.GlobalVars.EDPWorkspace.DM_GetProjectFromPath(documentPath);
            if (project != null)
            {
                isProject = true;
                return;
            }
            isProject = false;
            // For a plain document, its owning project is used, which can be null for a file
            // outside any project.
            project = mainDocument?.DM_Project();
        }
    }
}
