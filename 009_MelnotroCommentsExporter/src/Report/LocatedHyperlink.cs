/*
 * Pairs a hyperlink with the rectangle it occupies on the rendered page, exposing both as settable
 * properties and through the interface's getter methods. Text cells create one for each hyperlink
 * part when gathering hyperlinks, taking the region from that part's laid-out rectangle.
 */
using RT_CommonInterfaces;
using RT_Outputs;

namespace Melnotro.Comments.Exporter.Report
{
    public class LocatedHyperlink : ILocatedHyperlink
    {
        #region Constructors

        public LocatedHyperlink(IHyperlink hyperlink, IRectangleD region)
        {
            Hyperlink = hyperlink;
            Region = region;
        }

        #endregion

        #region Properties

        #region ILocatedHyperlink

        public IHyperlink Hyperlink { get; set; }

        public IRectangleD Region { get; set; }

        #endregion

        #endregion

        #region Methods

        #region ILocatedHyperlink

        public IHyperlink GetHyperlink()
        {
            return Hyperlink;
        }

        public IRectangleD GetRegion()
        {
            return Region;
        }

        #endregion

        #endregion
    }
}
