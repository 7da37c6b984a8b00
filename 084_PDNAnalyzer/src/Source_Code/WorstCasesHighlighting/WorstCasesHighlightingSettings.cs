/*
 * Holds the worst-case highlighting options that the panel edits: whether to highlight, whether to
 * look for maxima or minima, and whether to search the view or the whole design.
 */
namespace PDNAnalyzer.Source_Code.WorstCasesHighlighting
{
    public class WorstCasesHighlightingSettings
    {
        public bool NeedHighlight { get; set; }

        public enum Filter
        {
            Maxima,
            Minima
        }
        public Filter FilterBy { get; set; }

        public enum Scope
        {
            InView,
            Design
        }
        public Scope ScopeFrom { get; set; }

        /// <summary>
        /// Defaults: highlighting off, maxima, in-view scope.
        /// </summary>
        public WorstCasesHighlightingSettings()
        {
            NeedHighlight = false;
            FilterBy = Filter.Maxima;
            ScopeFrom = Scope.InView;
        }
    }
}
