/*
 * Exposes the packed backward-compatibility string through IImplementedFileVersionInfo via one
 * shared instance.
 */
using Melnotro.Sch.Interfaces.Core;

namespace Melnotro.Sch.Core.FileVersionInfo
{
    public class ImplementedFileVersion : IImplementedFileVersionInfo
    {
        public static ImplementedFileVersion Instance { get; } = new ImplementedFileVersion();

        public string ImplementedFileVersionInfo => FileVersionInfo.ImplementedFileVersionInfo;
    }
}
