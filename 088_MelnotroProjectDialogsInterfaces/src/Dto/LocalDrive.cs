/*
 * A LocalFolder with drive details; free space and total size are held as strings, not numbers.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class LocalDrive : LocalFolder
    {
        public string FullName { get; set; }

        public string DriveType { get; set; }

        public string FreeSpace { get; set; }

        public string TotalSize { get; set; }
    }
}
