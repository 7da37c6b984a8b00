namespace BrivoMex.Common.DocumentViews.Helpers
{
    public static class RegExpUtils
    {
        /// <summary>
        /// Makes a pattern match only where no letter, digit or underscore touches it on either
        /// side, so net "N1" is found in "V(N1)" but not in "N10". Unlike \b this also works for
        /// names that begin or end with other characters.
        /// </summary>
        public static string AddWordBoundaries(string pattern)
        {
            return @"(?<!\w)" + pattern + @"(?!\w)";
        }
    }
}
