namespace SelsaRix.GarmeTia.Models.SelsaRixDrive
{
    /// <summary>
    /// A drive document's information.
    /// </summary>
    public class DocumentInfoRoot
    {
        public string ResponseStatus { get; set; }
    }
}
