namespace PDNAnalyzer.Source_Code.Report.Parts
{
    /// <summary>
    /// Base of the report's parts; each part fills its own signatures of the template.
    /// </summary>
    public class SimulationReportPartBase
    {
        /// <summary>
        /// PASS in green or FAIL in red.
        /// </summary>
        public static string GetCommonPassFailText(bool isPass)
        {
            return isPass ? "<span style=\"color:green\">PASS</span>" : "<span style=\"color:red\">FAIL</span>";
        }

        /// <summary>
        /// An image of the report's Images folder with its caption; nothing for no image.
        /// </summary>
        protected static string ImageHtml(ImagesHelper.ImageDescription description)
        {
            return description == null ? "" : "<img src=\"" + description.RelativeFilePath.Replace('\\', '/') + "\" /><p>" + description.Caption + "</p>";
        }
    }
}
