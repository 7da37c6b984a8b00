namespace ProjectHistory
{
    internal static class LocalizedStrings
    {
        /// <summary>
        /// The history page's caption; {0} is the document or project name.
        /// </summary>
        public const string PanelCaptionFormat = "History - {0}";
    }
}
