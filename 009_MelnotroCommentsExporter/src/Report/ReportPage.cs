/*
 * Represents one report page as an ordered list of rows that draw themselves onto a Graphics,
 * together with the hyperlinks gathered from them. GatherHyperlinks must run before GetHyperlinks
 * is read, because the list is rebuilt only there. Drawing works on a Graphics or on a device
 * context. The device-context path wraps the context with PrepareGraphics and disposes the
 * Graphics afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Melnotro.Comments.Exporter.Helpers;
using Rt_Comments.Interfaces;
using RT_Outputs;

namespace Melnotro.Comments.Exporter.Report
{
    /// <summary>
    /// One page of the report: its rows, placed top to bottom, and the links on it.
    /// </summary>
    public class ReportPage : IExportCommentsPage
    {
        public ReportPage(int index, Size size, string graphicsDebugInfo)
        {
            Index = index;
            Size = size;
            GraphicsDebugInfo = graphicsDebugInfo;
        }

        public int Index { get; }

        public Size Size { get; }

        public string GraphicsDebugInfo { get; }

        public List<ReportTableRow> Rows { get; } = new List<ReportTableRow>();

        public LocatedHyperlinkList Hyperlinks { get; } = new LocatedHyperlinkList();

        /// <summary>
        /// A page that shows a whole document's design; the host draws the design on it.
        /// </summary>
        public bool IsEntireDocumentDesign { get; set; }

        public string EntireDocumentDesignID { get; set; }

        public void GatherHyperlinks(Graphics graphics)
        {
            // Cleared first so that repeated calls do not pile up duplicate links.
            Hyperlinks.Clear();
            // Each row adds its own links with positions measured on the given Graphics.
            Rows.ForEach(row => row.GatherHyperlinks(Hyperlinks, graphics));
        }

        public void Draw(Graphics graphics)
        {
            Rows.ForEach(row => row.Draw(graphics));
            if (CommonHelpers.ShowDebugInfo)
            {
                // Debug text is drawn last at the top-left corner, so it sits on top of the rows.
                graphics.DrawString(GraphicsDebugInfo, SystemFonts.DefaultFont, Brushes.Gray, 0, 0);
            }
        }

        public void Draw(IntPtr dc)
        {
            using (var graphics = dc.PrepareGraphics())
            {
                Draw(graphics);
            }
        }

        public ILocatedHyperlinkList GetHyperlinks()
        {
            return Hyperlinks;
        }

        /// <summary>
        /// The Get* methods expose the settable properties through the IExportCommentsPage
        /// interface.
        /// </summary>
        public bool GetIsEntireDocumentDesign()
        {
            return IsEntireDocumentDesign;
        }

        public string GetEntireDocumentDesignID()
        {
            return EntireDocumentDesignID;
        }
    }
}
