/*
 * A range of offsets where a row or cell may be split, with (0,0) reserved to mean no allowed
 * split.
 */
namespace Melnotro.Comments.Exporter.Report
{
    public class SplitSection
    {
        #region Constructors

        public SplitSection(int from = 0, int to = 0)
        {
            From = from;
            To = to;
        }

        #endregion

        #region Properties

        public int From { get; set; }
        public int To { get; set; }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Narrows this range to its overlap with another; if either side is empty or the two do
        /// not overlap, the result is empty. For example, (10,40) with (30,60) becomes (30,40), and
        /// ranges that only touch at 40 keep the single point 40.
        /// </summary>
        public void Intersect(SplitSection splitSection)
        {
            if (IsEmpty)
            {
                return;
            }
            if (splitSection?.IsEmpty ?? true)
            {
                SetEmpty();
                return;
            }

            if (From > splitSection.To || splitSection.From > To)
            {
                SetEmpty();
                return;
            }

            if (From < splitSection.From)
            {
                From = splitSection.From;
            }
            if (To > splitSection.To)
            {
                To = splitSection.To;
            }
        }

        public bool IsEmpty
        {
            get { return From == 0 && To == 0; }
        }

        public void SetEmpty()
        {
            From = 0;
            To = 0;
        }

        #endregion

        #endregion
    }
}
