/*
 * Base row with a vertical position and a height, from which Bottom is derived; the virtual
 * members let subclasses measure, draw, offer split points and report hyperlinks.
 * CalculateAndApplyHeight stores whatever CalculateHeight returns, which is 0 here.
 */
using System.Drawing;

namespace Melnotro.Comments.Exporter.Report
{
    public class ReportTableRow
    {
        #region Properties

        public virtual int Bottom
        {
            get { return Top + Height; }
        }

        public virtual int Height { get; set; }

        public virtual int Top { get; set; }

        #endregion

        #region Methods

        #region Public

        public virtual void CalculateAndApplyHeight(Graphics graphics)
        {
            Height = CalculateHeight(graphics);
        }

        public virtual int CalculateHeight(Graphics graphics)
        {
            return 0;
        }

        public ReportTableRow Clone()
        {
            // MemberwiseClone copies fields shallowly; UpdateAfterClone then lets a subclass
            // replace shared child objects with copies of its own.
            var clone = (ReportTableRow) MemberwiseClone();
            clone.UpdateAfterClone();
            return clone;
        }

        public virtual void Draw(Graphics graphics)
        {
        }

        public virtual SplitSection FindVerticalSplitSection(int location, Graphics graphics)
        {
            return new SplitSection();
        }

        public virtual void GatherHyperlinks(LocatedHyperlinkList hyperlinkList, Graphics graphics)
        {
        }
        #endregion
        #region Protected

        protected virtual void UpdateAfterClone()
        {
        }

        #endregion

        #endregion
    }
}
