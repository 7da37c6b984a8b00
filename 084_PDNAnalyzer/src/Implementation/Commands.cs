namespace PDNAnalyzer
{
    /// <summary>
    /// What the main view runs once a simulation ends well.
    /// </summary>
    internal static class Commands
    {
        /// <summary>
        /// The results are shown by the result view, which is not built (README, Left out of the build);
        /// the main view's status line already tells the run ended.
        /// </summary>
        internal static void ShowResultView()
        {
        }
    }
}
