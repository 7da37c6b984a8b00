/*
 * Reads a callstack capture packed in a zip archive that must hold exactly one non-directory entry
 * named ProfilerData.PrfRpt, compared case-insensitively; any other content throws. The entry is
 * extracted into memory and handed to the Base64 importer when IsBase64Callstack accepts it, or
 * otherwise to the protobuf MelnotroCallstackImporter.
 */
using Melnotro.Performance.StackWalk;
using Ionic.Zip;
using System;
using System.IO;
using ModuleInfo = Melnotro.Performance.StackWalk.ModuleInfo;

namespace Melnotro.Performance.ExportImport
{
    public sealed class ZipMelnotroCallstackImporter : CallstackStreamImporter
    {
        public override void ImportFromStream(System.IO.Stream stream, out ICallstackList callstacks, out IParameters parameters)
        {
            // 1. Create the .zip archive streams.
            using (var zip = ZipFile.Read(stream))
            using (var dataStream = new MemoryStream())
            {
                if (zip.Count != 1) throw new Exception("Wrong zip archive content.");

                var data = zip[0];
                if (!string.Equals(data.FileName, "ProfilerData.PrfRpt", StringComparison.OrdinalIgnoreCase) || data.IsDirectory) throw new Exception("Wrong zip archive content.");

                data.Extract(dataStream);
                // Extract leaves the position at the end, so it is rewound before the format check
                // and the import read the data.
                dataStream.Position = 0;

                ICallstackImporter importer;
                if (Base64MelnotroCallstackImporter.IsBase64Callstack(dataStream)) importer = new Base64MelnotroCallstackImporter();
                else importer = new MelnotroCallstackImporter();

                importer.ImportFromStream(dataStream, out callstacks, out parameters);
            }
        }
    }
}
