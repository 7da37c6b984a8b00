namespace SelsaRix.GarmeTia.Models.SelsaRixDrive
{
    /// <summary>
    /// The outcome of a drive check-in or check-out.
    /// </summary>
    public class FileOperationResponse
    {
        public string ResponseStatus { get; set; }

        public string ErrorMessage { get; set; }
    }
}
