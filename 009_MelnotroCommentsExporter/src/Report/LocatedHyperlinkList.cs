/*
 * A list of placed hyperlinks that adds the interface's count and indexed lookup; lookup uses the
 * list indexer, so an index outside 0 to Count-1 throws.
 */
using System.Collections.Generic;
using RT_Outputs;

namespace Melnotro.Comments.Exporter.Report
{
    public class LocatedHyperlinkList : List<ILocatedHyperlink>, ILocatedHyperlinkList
    {
        #region Methods

        #region ILocatedHyperlinkList

        public int GetCount()
        {
            return Count;
        }

        public ILocatedHyperlink GetLocatedHyperlinkByIndex(int argIndex)
        {
            return this[argIndex];
        }

        #endregion

        #endregion
    }
}
