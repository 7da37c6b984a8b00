/*
 * Reads or writes schematic values as one flat run of bytes held in memory. The constructor either
 * loads the whole file into a MemoryStream for reading (mode 0) or starts an empty one for
 * writing, so only one of reader and writer exists. Each Export_ call appends bytes, and each
 * Import_ call consumes them through Read; imports must therefore come in the same order, and with
 * the same widths, as the exports. Stream calls do nothing and every name argument is ignored.
 * DoFinalize, which Dispose also calls, writes the buffer to the file.
 */
using System;
using System.IO;
using System.Text;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Serialization
{
    /// <summary>
    /// The v4 binary serializer: values follow each other in the order they are written, with no
    /// keys and no streams. Strings are a length byte and that many ASCII characters; integers are
    /// little-endian of the width the name of the call gives.
    /// </summary>
    public class SchDataSerializerBinary : ISchDataSerializer, IDisposable
    {
        /// <summary>
        /// Empty when null was passed; DoFinalize writes nothing while this is empty.
        /// </summary>
        private readonly string filePath;
        private readonly MemoryStream data;
        private readonly BinaryReader reader;
        private readonly BinaryWriter writer;
        private bool breakLongLines;
        /// <summary>
        /// These two flags are only stored and handed back by their getters and setters; no read or
        /// write here depends on them.
        /// </summary>
        private bool isBOC;

        public SchDataSerializerBinary(string filePath, int mode)
        {
            this.filePath = filePath ?? string.Empty;
            // Mode 0 means read; any other value means write.
            if (mode == 0)
            {
                // The whole file is loaded up front, so the file is not held open while values are
                // read.
                data = new MemoryStream(File.ReadAllBytes(this.filePath));
                reader = new BinaryReader(data, Encoding.ASCII);
            }
            else
            {
                data = new MemoryStream();
                writer = new BinaryWriter(data, Encoding.ASCII);
            }
        }

        public TSerializerType GetSerializerType() => TSerializerType.eBinary;

        public void StartStream(string sectionName, string streamName)
        {
        }

        public void EndStream()
        {
        }

        /// <summary>
        /// Always false, because this format has no named streams.
        /// </summary>
        public bool StreamExists(string sectionName, string streamName) => false;

        public bool GetBreakLongLines() => breakLongLines;

        public void SetBreakLongLines(bool value) => breakLongLines = value;

        public void SetUseMBCS(bool value)
        {
        }

        public bool GetIsBOC() => isBOC;

        public void SetIsBOC(bool value) => isBOC = value;

        /// <summary>
        /// Decodes the whole buffer regardless of the current position; the .NET ASCII decoder
        /// turns bytes above 127 into '?'.
        /// </summary>
        public string ExportToSingleString() => Encoding.ASCII.GetString(data.ToArray());

        public void DoFinalize()
        {
            // Does nothing in read mode or without a path. It can run more than once and rewrites
            // the whole file each time.
            if (writer != null && filePath.Length > 0)
            {
                // Flushing first makes sure every written value is in the buffer before ToArray
                // copies it.
                writer.Flush();
                File.WriteAllBytes(filePath, data.ToArray());
            }
        }

        public void Dispose()
        {
            // Saving has to come before the disposals below, since a disposed writer cannot be
            // flushed.
            DoFinalize();
            (reader as IDisposable)?.Dispose();
            (writer as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Runs one read; at the end of the data the value is left as it is and false comes back.
        /// </summary>
        private bool Read<T>(ref T value, Func<BinaryReader, T> read)
        {
            // Only the position is checked, so a value cut short behaves differently from an empty
            // buffer: with two bytes left, ReadInt32 throws EndOfStreamException instead of
            // returning false.
            if (reader == null || data.Position >= data.Length)
            {
                return false;
            }
            value = read(reader);
            return true;
        }

        private bool ReadEnum<T>(ref T value) where T : struct
        {
            // Enums are stored as one byte, so only values 0 to 255 round-trip.
            byte number = 0;
            if (!Read(ref number, r => r.ReadByte()))
            {
                return false;
            }
            // Enum.ToObject accepts numbers that match no named member, so the result can be an
            // undefined enum value.
            value = (T)Enum.ToObject(typeof(T), number);
            return true;
        }

        private void WriteString(string value)
        {
            // Null is written as an empty string (length byte 0), and the ASCII encoder writes any
            // non-ASCII character as '?'.
            byte[] bytes = Encoding.ASCII.GetBytes(value ?? string.Empty);
            // The length must fit in one byte. A 300-character string is written as length 255
            // plus its first 255 characters, and the rest is dropped.
            int length = Math.Min(bytes.Length, 255);
            writer.Write((byte)length);
            writer.Write(bytes, 0, length);
        }

        /// <summary>
        /// Reads the length byte, then that many bytes. If fewer bytes remain, ReadBytes returns
        /// only those, so the string comes back shorter.
        /// </summary>
        private bool ReadString(ref string value) => Read(ref value, r => Encoding.ASCII.GetString(r.ReadBytes(r.ReadByte())));

        /// <summary>
        /// Instruction is one byte, while InstructionEx below is four.
        /// </summary>
        public void Export_Instruction(byte value, string name) => writer.Write(value);

        public bool Import_Instruction(ref byte value, string name) => Read(ref value, r => r.ReadByte());

        public void Export_InstructionEx(int value, string name) => writer.Write(value);

        public bool Import_InstructionEx(ref int value, string name) => Read(ref value, r => r.ReadInt32());

        public void Export_Boolean(bool value, string name) => writer.Write(value);

        public bool Import_Boolean(ref bool value, string name) => Read(ref value, r => r.ReadBoolean());

        /// <summary>
        /// The default is set first so that it stays in place when the data has ended and false
        /// comes back.
        /// </summary>
        public bool Import_Boolean_WithDefault(ref bool value, string name, bool defaultValue)
        {
            value = defaultValue;
            return Import_Boolean(ref value, name);
        }

        public void Export_Byte(byte value, string name) => writer.Write(value);

        public bool Import_Byte(ref byte value, string name) => Read(ref value, r => r.ReadByte());

        /// <summary>
        /// The cast keeps only the low 16 bits: 40000 is written as -25536 and reads back as
        /// -25536.
        /// </summary>
        public void Export_ShortInt(int value, string name) => writer.Write((short)value);

        public bool Import_ShortInt(ref int value, string name) => Read(ref value, r => (int)r.ReadInt16());

        public void Export_LongInt(int value, string name) => writer.Write(value);

        public bool Import_LongInt(ref int value, string name) => Read(ref value, r => r.ReadInt32());

        /// <summary>
        /// Coordinates, distances from top and font ids all share the 16-bit range -32768 to 32767.
        /// </summary>
        public void Export_Coord(int value, string name) => writer.Write((short)value);

        public bool Import_Coord(ref int value, string name) => Read(ref value, r => (int)r.ReadInt16());

        public void ExportDistanceFromTop(int value, string name) => writer.Write((short)value);

        public bool ImportDistanceFromTop(ref int value, string name) => Read(ref value, r => (int)r.ReadInt16());

        /// <summary>
        /// Colours are four unsigned bytes.
        /// </summary>
        public void Export_Color(uint value, string name) => writer.Write(value);

        public bool Import_Color(ref uint value, string name) => Read(ref value, r => r.ReadUInt32());

        public void Export_FontID(int value, string name) => writer.Write((short)value);

        public bool Import_FontID(ref int value, string name) => Read(ref value, r => (int)r.ReadInt16());

        /// <summary>
        /// All three string kinds share the same length-prefixed ASCII format.
        /// </summary>
        public void Export_String(string value, string name) => WriteString(value);

        public bool Import_String(ref string value, string name) => ReadString(ref value);

        public void Export_DynamicString(string value, string name) => WriteString(value);

        public bool Import_DynamicString(ref string value, string name) => ReadString(ref value);

        public void Export_ASCIIOnlyString(string value, string name) => WriteString(value);

        public bool Import_ASCIIOnlyString(ref string value, string name) => ReadString(ref value);

        public void Export_ASCIIOnlyLongInt(int value, string name) => writer.Write(value);

        public bool Import_ASCIIOnlyLongInt(ref int value, string name) => Read(ref value, r => r.ReadInt32());

        public void Export_ASCIIOnlyByte(byte value, string name) => writer.Write(value);

        public bool Import_ASCIIOnlyByte(ref byte value, string name) => Read(ref value, r => r.ReadByte());

        /// <summary>
        /// The enum is cast to a byte, so a value above 255 keeps only its low byte.
        /// </summary>
        public void Export_Size(TSize value, string name) => writer.Write((byte)value);

        public bool Import_Size(ref TSize value, string name) => ReadEnum(ref value);

        public void Export_RotationBy90(TRotationBy90 value, string name) => writer.Write((byte)value);

        public bool Import_RotationBy90(ref TRotationBy90 value, string name) => ReadEnum(ref value);

        public void Export_LeftRightSide(TLeftRightSide value, string name) => writer.Write((byte)value);

        public bool Import_LeftRightSide(ref TLeftRightSide value, string name) => ReadEnum(ref value);

        public void Export_SheetOrientation(TSheetOrientation value, string name) => writer.Write((byte)value);

        public bool Import_SheetOrientation(ref TSheetOrientation value, string name) => ReadEnum(ref value);

        public void Export_SheetDocumentBorderStyle(TSheetDocumentBorderStyle value, string name) => writer.Write((byte)value);

        public bool Import_SheetDocumentBorderStyle(ref TSheetDocumentBorderStyle value, string name) => ReadEnum(ref value);

        public void Export_HarnessLayoutConnectionPointStyle(THarnessLayoutConnectionPointStyle value, string name) => writer.Write((byte)value);

        public bool Import_HarnessLayoutConnectionPointStyle(ref THarnessLayoutConnectionPointStyle value, string name) => ReadEnum(ref value);

        /// <summary>
        /// This import and the next have no matching export here; when the data has ended, the
        /// default is what remains.
        /// </summary>
        public bool Import_DisplayUnit(ref TUnit value, string name, TUnit defaultValue)
        {
            value = defaultValue;
            return ReadEnum(ref value);
        }

        public bool Import_ReferenceZoneStyle(ref TSheetReferenceZoneStyle value, string name, TSheetReferenceZoneStyle defaultValue)
        {
            value = defaultValue;
            return ReadEnum(ref value);
        }
    }
}
