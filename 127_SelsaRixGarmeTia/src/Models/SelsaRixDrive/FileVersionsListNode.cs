using System.Collections.Generic;

namespace SelsaRix.GarmeTia.Models.SelsaRixDrive
{
    /// <summary>
    /// The versions of a drive document.
    /// </summary>
    public class FileVersionsListNode
    {
        public List<FileOperationResponse> ResponseData { get; set; }
    }
}
