namespace GalroZo.Properties
{
    /// <summary>
    /// The plug-in's texts.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The product BOMs and catalogs are filed under on SelsaRix.
        /// </summary>
        public static string SourceProductName => "Melnotro";

        /// <summary>
        /// {0} catalog name, {1} document type (BOM), {2} "Created" or "Updated", {3} BOM part number.
        /// </summary>
        public static string msg_OneClickConfirmation => "{1} \"{3}\" will be {2} on SelsaRix; its parts go to the catalog \"{0}\".";
    }
}
