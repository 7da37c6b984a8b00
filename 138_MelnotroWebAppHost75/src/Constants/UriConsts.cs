namespace Melnotro.WebAppHost75.Constants
{
    public static class UriConsts
    {
        /// <summary>
        /// This is the same text GetCaption compares case-insensitively to detect a blank page.
        /// </summary>
        public const string AboutBlank = "about:blank";
        public const string WwwPart = "www.";
    }
}
