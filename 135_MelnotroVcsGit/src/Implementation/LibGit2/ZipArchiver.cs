/*
 * Writes git tree entries into a new zip archive on the given file stream. Regular and executable
 * file blobs become zip entries at their path. Directories, symbolic links and submodule links are
 * skipped, and any other mode throws.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Globalization;
using LibGit2Sharp;

namespace Melnotro.Vcs.Git.Implementation.LibGit2
{
    internal class ZipArchiver : ArchiverBase, IDisposable
    {
        private readonly ZipArchive zipArchive;

        public ZipArchiver(FileStream output)
        {
            zipArchive = new ZipArchive(output, ZipArchiveMode.Create);
        }

        protected override void AddTreeEntry(string path, TreeEntry entry, DateTimeOffset modificationTime)
        {
            switch (entry.Mode)
            {
                case Mode.NonExecutableFile:
                case Mode.ExecutableFile:
                case Mode.NonExecutableGroupWritableFile:
                    var blob = (Blob)entry.Target;

                    // Both streams close after the copy, so the entry is finished before the next
                    // CreateEntry; create mode allows only one open entry at a time.
                    using (Stream destination = zipArchive.CreateEntry(path).Open())
                    using (Stream contentStream = blob.GetContentStream())
                        contentStream.CopyTo(destination);
                    break;
                case Mode.Directory:
                case Mode.SymbolicLink:
                case Mode.GitLink:
                    break;
                default:
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Unsupported file mode: {0} (sha1: {1}).", entry.Mode, entry.Target.Sha));
            }
        }

        public void Dispose()
        {
            // Disposing writes the zip central directory and, since leaveOpen was not set, also
            // closes the output stream.
            zipArchive.Dispose();
        }
    }
}
