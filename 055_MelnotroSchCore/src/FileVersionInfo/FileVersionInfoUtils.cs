/*
 * Packs a string into Base64 text of its gzip-compressed UTF-8 bytes and unpacks it back; null or
 * empty input maps to an empty string in both directions.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Melnotro.Sch.Core.FileVersionInfo
{
    public static class FileVersionInfoUtils
    {
        /// <summary>
        /// Joins serialized entries before packing, so entry text must not contain it.
        /// </summary>
        public const string ItemSeparator = "~~";

        public static string Pack(string rawData)
        {
            if (string.IsNullOrEmpty(rawData))
            {
                return string.Empty;
            }

            using (var rawStream = new MemoryStream(Encoding.UTF8.GetBytes(rawData)))
            {
                using (var compressedStream = new MemoryStream())
                {
                    // The gzip stream is disposed before ToArray so that its trailer is written;
                    // MemoryStream.ToArray still works after the gzip stream has closed it.
                    using (var gZipStream = new GZipStream(compressedStream, CompressionMode.Compress))
                    {
                        rawStream.Position = 0;
                        rawStream.CopyTo(gZipStream);
                    }

                    return Convert.ToBase64String(compressedStream.ToArray());
                }
            }
        }

        public static string Unpack(string packedData)
        {
            if (string.IsNullOrEmpty(packedData))
            {
                return string.Empty;
            }

            // Malformed Base64 throws FormatException, and a payload that is not gzip throws
            // InvalidDataException.
            using (var compressedStream = new MemoryStream(Convert.FromBase64String(packedData)))
            {
                using (var unpackedStream = new MemoryStream())
                {
                    using (var gZipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                    {
                        gZipStream.CopyTo(unpackedStream);
                    }

                    return Encoding.UTF8.GetString(unpackedStream.ToArray());
                }
            }
        }
    }
}
