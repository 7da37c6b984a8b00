/*
 * Fills the artwork-by-layer section of the HTML report. One template line is cut out of the
 * report, copied and filled once per layer with the layer name, image path and caption. The filled
 * lines are then put back where the template stood.
 */
using System.Drawing;
using PDNA.DataModel;

namespace PDNAnalyzer.Source_Code.Report.Parts
{
    /// <summary>
    /// Artwork by layer: an image of each layer's copper, from the board view, or from the results for a layer
    /// the board lacks. Template file signatures containig the "signature96t0879g09870gj0m_" prefix.
    /// </summary>
    public class SimulationReportPartArtworkByLayer : SimulationReportPartBase
    {
        public const string InReportSignatureBlockStart = "<!--Artwork by layer block start-->";
        public const string InReportSignatureBlockEnd = "<!--Artwork by layer block end-->";
        public const string InReportSignatureLineStart = "<!--signature96t0879g09870gj0m_ReportSignature_ArtworkByLayer_LineStart-->";
        public const string InReportSignatureLineEnd = "<!--signature96t0879g09870gj0m_ReportSignature_ArtworkByLayer_LineEnd-->";
        public const string InReportSignatureLayerName = "signature96t0879g09870gj0m_ReportSignature_ArtworkByLayer_LayerName";
        public const string InReportSignatureImage = "signature96t0879g09870gj0m_ReportSignature_ArtworkByLayer_Image";
        public const string InReportSignatureCaption = "signature96t0879g09870gj0m_ReportSignature_ArtworkByLayer_Caption";

        /// <summary>
        /// The section is dropped when the settings leave it out or no layer gives an image.
        /// </summary>
        public static bool Insert(SimulatorManager simulator, ref string htmlReport)
        {
            string lines = "";
            // The value -1 marks that no insertion point exists yet. It is used only when some
            // line was built, and that can happen only after the template has been cut out and a
            // real position recorded.
            int insertLinesPoint = -1;
            if (simulator.Report.ReportSettings.NeedArtworkImagery)
            {
                // The template line is taken out of the report here, and insertLinesPoint receives
                // the position where the filled lines go back in.
                string lineTemplate = ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureLineStart, InReportSignatureLineEnd, out insertLinesPoint);
                foreach (LayerObject layer in simulator.Layers)
                {
                    // The board-view screenshot is tried first, and the rendered image is used
                    // only when that returns null. A layer with neither adds no figure.
                    Bitmap artwork = simulator.Report.ScreenshotsHelper.MakeLayerArtworkScreenshot(layer)
                        ?? simulator.Report.ScreenshotsHelper.RenderLayerArtworkScreenshot(layer);
                    if (artwork == null)
                    {
                        continue;
                    }
                    // The caption text and the layer go to AddImage; the line then uses the
                    // caption and relative path from the returned description.
                    ImagesHelper.ImageDescription description = simulator.Report.ImagesHelper.AddImage(artwork, "Figure {0}: " + layer.DisplayedName, layer, ImagesHelper.ManagingType.NoManaged);
                    // Each layer starts from a fresh copy of the template, because the
                    // replacements below change the string held in line.
                    string line = lineTemplate;
                    HyperlinksHelper.SignLayerInArtwork(ref line, layer);
                    ReportUtils.ReplaceSignature(ref line, InReportSignatureLayerName, layer.DisplayedName);
                    // Backslashes in the relative path become forward slashes so the path works as
                    // an HTML image source.
                    ReportUtils.ReplaceSignature(ref line, InReportSignatureImage, description.RelativeFilePath.Replace('\\', '/'));
                    ReportUtils.ReplaceSignature(ref line, InReportSignatureCaption, description.Caption);
                    lines += line;
                }
            }
            if (lines == "")
            {
                // Called only for its effect on the report, with the returned text discarded, so
                // the block markers and everything between them disappear.
                ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureBlockStart, InReportSignatureBlockEnd);
                return true;
            }
            // For example, with three layers giving images, the three filled lines are joined in
            // layer order and inserted as one string where the template line stood.
            htmlReport = htmlReport.Insert(insertLinesPoint, lines);
            return true;
        }
    }
}
