namespace SelsaRix.GarmeTia.Models.SelsaRixPartNumber
{
    /// <summary>
    /// The next part number a catalog hands out.
    /// </summary>
    public class PartNumberDocument
    {
        public string PartNumber { get; set; }
    }
}
