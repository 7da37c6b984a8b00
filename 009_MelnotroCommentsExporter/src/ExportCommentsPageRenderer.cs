/*
 * Wraps a ReportTable behind the page-renderer interface. The document path and both settings
 * objects are kept by reference. Refresh rebuilds the table's pages from them, and GetPage and
 * GetPageCount read whatever pages the latest Refresh produced. Changes made to the settings
 * objects after construction therefore show up only on the next Refresh.
 */
using System.Linq;
using Melnotro.Comments.Exporter.Report;
using Rt_Comments.Interfaces;

namespace Melnotro.Comments.Exporter
{
    public class ExportCommentsPageRenderer : IExportCommentsPageRenderer
    {
        #region Fields

        private readonly IExportCommentsSettings commentsSettings;
        private readonly string documentPath;
        private readonly IExportCommentsRendererSettings rendererSettings;
        private readonly ReportTable table;

        #endregion

        #region Constructors

        public ExportCommentsPageRenderer(string documentPath, IExportCommentsSettings commentsSettings, IExportCommentsRendererSettings rendererSettings)
        {
            this.documentPath = documentPath;
            this.commentsSettings = commentsSettings;
            this.rendererSettings = rendererSettings;
            table = new ReportTable();
        }

        #endregion

        #region IExportCommentsPageRenderer

        public IExportCommentsPage GetPage(int argPageNumber)
        {
            // No range check here; the page number goes straight to the table's page collection.
            return table.Pages[argPageNumber];
        }

        public int GetPageCount()
        {
            return table.Pages.Count();
        }

        public void Refresh()
        {
            table.Rebuild(documentPath, commentsSettings, rendererSettings);
        }

        #endregion
    }
}
