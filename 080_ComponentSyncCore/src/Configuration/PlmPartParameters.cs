namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// The parameters of a manufacturer part that a part table maps to its columns.
    /// </summary>
    public static class PlmPartParameters
    {
        public const string Manufacturer = "Manufacturer";
        public const string ManufacturerPartNumber = "Manufacturer Part Number";

        public static readonly string[] AllOrdered = { Manufacturer, ManufacturerPartNumber };
    }
}
