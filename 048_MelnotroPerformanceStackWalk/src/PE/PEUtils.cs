/*
 * Finds a PE image's PDB identity by walking the file's headers with a BinaryReader. It goes from
 * the DOS header to the PE header, then to the optional header's debug data directory. It then
 * reads each debug directory entry until one is a CodeView record carrying the RSDS signature.
 * RvaToFileOffset maps the directory's RVA through the section table to a file position. A missing
 * signature, directory or record yields null, and I/O or access errors are also turned into null.
 */
using System;
using System.IO;
using System.Text;
using Melnotro.Performance.StackWalk;

namespace Melnotro.Performance.PE
{
    /// <summary>
    /// Reads the CodeView (RSDS) record of a PE image's debug directory: the PDB guid, age and
    /// name that a symbol server is searched with.
    /// </summary>
    public static class PEUtils
    {
        private const int DebugDirectoryIndex = 6;
        private const int DebugDirectoryEntrySize = 28;
        private const uint ImageDebugTypeCodeView = 2;
        private const uint RsdsSignature = 0x53445352;

        /// <returns>The PDB info, or null when the file can't be read or holds no CodeView record.</returns>
        public static IPdbInfo ReadPdbInfoFromPEImage(string dllOrExePath)
        {
            // Empty or nonexistent paths return null before any file is opened.
            if (string.IsNullOrEmpty(dllOrExePath) || !File.Exists(dllOrExePath))
            {
                return null;
            }
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(dllOrExePath)))
                {
                    return ReadPdbInfo(reader);
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        private static IPdbInfo ReadPdbInfo(BinaryReader reader)
        {
            var stream = reader.BaseStream;
            // The DOS header is 0x40 bytes long, and its first two bytes must be the DOS
            // signature.
            if (stream.Length < 0x40 || reader.ReadUInt16() != 0x5A4D)
            {
                return null;
            }
            // The field at 0x3C holds the file offset of the PE header.
            stream.Position = 0x3C;
            var peHeader = reader.ReadInt32();
            stream.Position = peHeader;
            if (reader.ReadUInt32() != 0x00004550)
            {
                return null;
            }
            // The 20-byte COFF header follows the 4-byte PE signature; NumberOfSections is at +2
            // and SizeOfOptionalHeader at +16.
            stream.Position = peHeader + 4 + 2;
            int sectionCount = reader.ReadUInt16();
            stream.Position = peHeader + 4 + 16;
            int optionalHeaderSize = reader.ReadUInt16();
            var optionalHeader = peHeader + 4 + 20;
            stream.Position = optionalHeader;
            // PE32+ images have 16 more bytes before the data directories.
            var dataDirectories = optionalHeader + (reader.ReadUInt16() == 0x20B ? 112 : 96);
            stream.Position = dataDirectories + DebugDirectoryIndex * 8;
            var debugRva = reader.ReadUInt32();
            var debugSize = reader.ReadUInt32();
            // The section table starts right after the optional header, so its position is
            // optionalHeader + optionalHeaderSize.
            var debugOffset = RvaToFileOffset(reader, optionalHeader + optionalHeaderSize, sectionCount, debugRva);
            if (debugRva == 0 || debugOffset < 0)
            {
                return null;
            }
            // Each entry is 28 bytes, so a debugSize of 56 gives two entries; +12 skips
            // Characteristics, TimeDateStamp and the version words to reach Type.
            for (var entry = 0; entry < debugSize / DebugDirectoryEntrySize; entry++)
            {
                stream.Position = debugOffset + entry * DebugDirectoryEntrySize + 12;
                var type = reader.ReadUInt32();
                var dataSize = reader.ReadUInt32();
                // AddressOfRawData is skipped because PointerToRawData is already a file offset
                // and needs no RVA translation.
                reader.ReadUInt32();
                var dataOffset = reader.ReadUInt32();
                // The 24 bytes are a 4-byte signature, a 16-byte guid and a 4-byte age, so a
                // shorter record cannot hold them.
                if (type != ImageDebugTypeCodeView || dataSize < 24)
                {
                    continue;
                }
                stream.Position = dataOffset;
                if (reader.ReadUInt32() != RsdsSignature)
                {
                    continue;
                }
                var guid = new Guid(reader.ReadBytes(16));
                var age = reader.ReadInt32();
                // The rest of the record is the NUL-terminated name; for example, a dataSize of 40
                // leaves 16 name bytes, and trailing NULs are trimmed.
                var name = Encoding.UTF8.GetString(reader.ReadBytes((int)dataSize - 24)).TrimEnd('\0');
                return new PdbInfo(guid, age, name);
            }
            return null;
        }

        private static long RvaToFileOffset(BinaryReader reader, long sectionTable, int sectionCount, uint rva)
        {
            for (var section = 0; section < sectionCount; section++)
            {
                reader.BaseStream.Position = sectionTable + section * 40 + 8;
                var virtualSize = reader.ReadUInt32();
                var virtualAddress = reader.ReadUInt32();
                var rawSize = reader.ReadUInt32();
                var rawPointer = reader.ReadUInt32();
                // Using the larger of virtual and raw size covers sections whose raw data is
                // longer than their virtual size. For example, VA 0x2000, raw 0x600 and RVA 0x2150
                // give offset 0x750.
                if (rva >= virtualAddress && rva < virtualAddress + Math.Max(virtualSize, rawSize))
                {
                    return rva - virtualAddress + rawPointer;
                }
            }
            // A result of -1 means no section holds the RVA, and the caller treats a negative
            // value as no debug directory.
            return -1;
        }
    }
}
