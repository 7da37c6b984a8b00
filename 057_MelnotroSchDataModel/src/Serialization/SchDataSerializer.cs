/*
 * Keeps every stream in memory as ordered key/value records. In reading mode the constructor
 * parses the whole file into them; in writing mode the Export calls fill them and DoFinalize or
 * Dispose writes the file once. Callers open a stream with StartStream, move between records with
 * the Instruction calls, and put or read typed values in the current record through Put and Get;
 * every number becomes invariant-culture decimal text. Save and Load are virtual, so a subclass
 * can lay out the same streams in another container while the record handling stays here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Melnotro.Sch.DataModel.FontManager;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Serialization
{
    /// <summary>
    /// Keyed serializer of the v5 formats: a document is a list of streams, a stream a list of
    /// records, a record the "|KEY=VALUE|KEY=VALUE" pairs written between two instructions. An
    /// instruction (RECORD, BINARY) opens the next record; the other values go into the current one.
    /// Reading a key that the record does not hold leaves the caller's default and returns false.
    /// </summary>
    public class SchDataSerializer : ISchDataSerializer, IDisposable
    {
        // Delphi file modes: 0 opens for reading, fmCreate (0xFF00) creates the file.
        public const int ModeCreate = 0xFF00;

        /// <summary>
        /// One named stream. Section is empty when none was given, and each record is an ordered
        /// pair list in which the same key may appear more than once.
        /// </summary>
        protected sealed class Stream
        {
            public string Section;
            public string Name;
            public readonly List<List<KeyValuePair<string, string>>> Records = new List<List<KeyValuePair<string, string>>>();
        }

        /// <summary>
        /// Streams in the order they were started or read. Save writes them in this order, and
        /// FindStream returns the first match.
        /// </summary>
        protected readonly List<Stream> streams = new List<Stream>();
        private readonly TSerializerType serializerType;
        private readonly string filePath;
        private readonly bool writing;
        /// <summary>
        /// The open stream, or null between EndStream and the next StartStream.
        /// </summary>
        private Stream current;
        /// <summary>
        /// Index of the current record in current.Records. A value of -1 means no record has been
        /// reached yet, and CurrentRecord turns that into record 0.
        /// </summary>
        private int recordIndex = -1;
        private bool breakLongLines;
        private bool isBOC;
        /// <summary>
        /// Set by DoFinalize so the file is written at most once.
        /// </summary>
        private bool finalized;
        /// <summary>
        /// Set through SetFontIdTranlator; while it is null, Import_FontID returns stored ids as
        /// they are.
        /// </summary>
        private FontIdTranslator fontIdTranslator;

        public SchDataSerializer(TSerializerType serializerType, string filePath, int mode)
        {
            this.serializerType = serializerType;
            this.filePath = filePath ?? string.Empty;
            // Any non-zero mode counts as writing, not only ModeCreate. A reading serializer loads
            // the whole file here, and a missing file makes the FileStream constructor throw.
            writing = mode != 0;
            if (!writing)
            {
                using (FileStream file = new FileStream(this.filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Load(file);
                }
            }
        }

        public TSerializerType GetSerializerType() => serializerType;

        public void SetFontIdTranlator(FontIdTranslator translator)
        {
            fontIdTranslator = translator;
        }

        public void StartStream(string sectionName, string streamName)
        {
            if (writing)
            {
                // Writing always appends a stream, even under a name already used; FindStream
                // would then find the first of the two.
                current = new Stream { Section = sectionName ?? string.Empty, Name = streamName };
                streams.Add(current);
            }
            else
            {
                // Reading matches section and name ignoring case, with a null section standing for
                // the empty one, and throws when the stream is absent.
                current = FindStream(sectionName, streamName) ?? throw new IOException("Stream " + sectionName + "/" + streamName + " not found in " + filePath);
            }
            // Both modes start before the first record, so the first Export_Instruction or
            // Import_Instruction lands on record 0.
            recordIndex = -1;
        }

        public void EndStream()
        {
            // Values written after this go to the last stream written, through CurrentRecord;
            // reads throw until the next StartStream.
            current = null;
            recordIndex = -1;
        }

        public bool StreamExists(string sectionName, string streamName) => FindStream(sectionName, streamName) != null;

        private Stream FindStream(string sectionName, string streamName) =>
            streams.FirstOrDefault(s => string.Equals(s.Section, sectionName ?? string.Empty, StringComparison.OrdinalIgnoreCase) && string.Equals(s.Name, streamName, StringComparison.OrdinalIgnoreCase));

        public bool GetBreakLongLines() => breakLongLines;

        public void SetBreakLongLines(bool value)
        {
            breakLongLines = value;
        }

        public void SetUseMBCS(bool value)
        {
        }

        public bool GetIsBOC() => isBOC;

        public void SetIsBOC(bool value)
        {
            isBOC = value;
        }

        /// <summary>
        /// All records of all streams, one line each.
        /// </summary>
        public string ExportToSingleString()
        {
            StringBuilder text = new StringBuilder();
            foreach (Stream stream in streams)
            {
                foreach (List<KeyValuePair<string, string>> record in stream.Records)
                {
                    // Stream markers are left out, so streams cannot be told apart in the result,
                    // and streams without records add no line.
                    text.Append(RecordToString(record)).Append("\r\n");
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Writes the file once, when it was opened for writing with a path.
        /// </summary>
        public void DoFinalize()
        {
            // Nothing is written by a reading serializer, one with an empty path, or one already
            // finalized.
            if (finalized || !writing || string.IsNullOrEmpty(filePath))
            {
                return;
            }
            finalized = true;
            // Read as well as write: a compound file reads back what it has laid out.
            using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                Save(file);
            }
        }

        public void Dispose()
        {
            // Disposing writes the file unless DoFinalize already did.
            DoFinalize();
        }

        /// <summary>
        /// Text layout: one record a line. The first record of each stream carries the stream's
        /// name; a stream without records is a line with the name alone.
        /// </summary>
        protected virtual void Save(System.IO.Stream file)
        {
            // Written as UTF-8 without a byte order mark. Load reads UTF-8 and would skip a mark
            // if one were present.
            using (StreamWriter writer = new StreamWriter(file, new UTF8Encoding(false)))
            {
                foreach (Stream stream in streams)
                {
                    string marker = StreamMarker(stream);
                    if (stream.Records.Count == 0)
                    {
                        writer.Write(marker + "\r\n");
                    }
                    for (int i = 0; i < stream.Records.Count; i++)
                    {
                        // For example, stream A with records R1 and R2 gives "|STREAM=A" followed
                        // by R1 on the first line and R2 alone on the second, and AddRecordLine
                        // reads this back into one stream.
                        writer.Write((i == 0 ? marker : string.Empty) + RecordToString(stream.Records[i]) + "\r\n");
                    }
                }
            }
        }

        protected virtual void Load(System.IO.Stream file)
        {
            using (StreamReader reader = new StreamReader(file, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Each line becomes a record, a new stream, or both. A blank line adds
                    // nothing, unless no stream exists yet; in that case it creates the FileHeader
                    // stream.
                    AddRecordLine(line);
                }
            }
        }

        protected static string StreamMarker(Stream stream) =>
            "|STREAM=" + stream.Name + (stream.Section.Length > 0 ? "|SECTION=" + stream.Section : string.Empty);

        protected static string RecordToString(List<KeyValuePair<string, string>> record) =>
            string.Concat(record.Select(pair => "|" + pair.Key + "=" + pair.Value));

        /// <summary>
        /// Parses one "|KEY=VALUE|..." record into the stream it names, or into the last stream.
        /// </summary>
        protected void AddRecordLine(string line)
        {
            List<KeyValuePair<string, string>> record = new List<KeyValuePair<string, string>>();
            Stream target = null;
            string section = string.Empty;
            string name = null;
            // Empty pieces are dropped, so a leading bar or doubled bars add no pair.
            foreach (string pair in line.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = equals < 0 ? pair : pair.Substring(0, equals);
                // A piece without '=' becomes a key with an empty value.
                string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
                // STREAM counts only as the first pair, and SECTION only right after it; in any
                // other position each is kept as an ordinary pair. For example,
                // "|STREAM=A|SECTION=B|RECORD=1" opens stream A in section B holding the record
                // RECORD=1.
                if (key == "STREAM" && name == null && record.Count == 0)
                    name = value;
                else if (key == "SECTION" && name != null && record.Count == 0)
                    section = value;
                else
                    record.Add(new KeyValuePair<string, string>(key, value));
            }
            if (name != null)
            {
                target = new Stream { Section = section, Name = name };
                streams.Add(target);
            }
            // A line without STREAM belongs to the stream opened last.
            target = target ?? streams.LastOrDefault();
            if (target == null)
            {
                // Records before any stream marker are kept in a stream named FileHeader with no
                // section.
                target = new Stream { Section = string.Empty, Name = "FileHeader" };
                streams.Add(target);
            }
            // A marker-only line opens a stream without adding an empty record.
            if (record.Count > 0)
            {
                target.Records.Add(record);
            }
        }

        private List<KeyValuePair<string, string>> CurrentRecord()
        {
            if (current == null)
            {
                // A value written between streams goes to the stream written last, as the reader
                // takes loose records.
                if (!writing || streams.Count == 0)
                {
                    throw new InvalidOperationException("No stream is open");
                }
                // The record index moves to the last record, or to -1 when the stream has none, so
                // that the next step adds one.
                current = streams[streams.Count - 1];
                recordIndex = current.Records.Count - 1;
            }
            // A value before any instruction goes to, or comes from, a first record of its own.
            if (recordIndex < 0)
            {
                if (writing)
                    current.Records.Add(new List<KeyValuePair<string, string>>());
                recordIndex = 0;
            }
            // When reading a stream with no records this gives null, which Get reports as a
            // missing key.
            return recordIndex >= 0 && recordIndex < current.Records.Count ? current.Records[recordIndex] : null;
        }

        protected void Put(string name, string value)
        {
            // Null values are stored as empty strings. Put never replaces an earlier pair, so
            // writing a key twice keeps both and Get returns the first.
            CurrentRecord().Add(new KeyValuePair<string, string>(name, value ?? string.Empty));
        }

        protected bool Get(string name, out string value)
        {
            // value is null whenever false is returned.
            value = null;
            List<KeyValuePair<string, string>> record = CurrentRecord();
            if (record == null)
            {
                return false;
            }
            foreach (KeyValuePair<string, string> pair in record)
            {
                // Keys match ignoring case, and the first matching pair wins.
                if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    value = pair.Value;
                    return true;
                }
            }
            return false;
        }

        private bool GetInt(string name, ref int value)
        {
            // Only invariant-culture integers parse, with an optional sign and surrounding white
            // space allowed. On any failure value is left untouched.
            if (!Get(name, out string text) || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsed))
            {
                return false;
            }
            value = parsed;
            return true;
        }

        private bool GetEnum<T>(string name, ref T value) where T : struct
        {
            int number = 0;
            if (!GetInt(name, ref number))
            {
                return false;
            }
            // Enum.ToObject accepts numbers that no member defines, so such a value is stored as
            // it is.
            value = (T)Enum.ToObject(typeof(T), number);
            return true;
        }

        private void PutInt(string name, int value) => Put(name, value.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Writing opens the next record; reading moves to it. Past the last record the value is
        /// left as it is and false comes back.
        /// </summary>
        public void Export_Instruction(byte value, string name)
        {
            // Needs an open stream from StartStream. The instruction becomes the first pair of the
            // new record, under the given name.
            current.Records.Add(new List<KeyValuePair<string, string>>());
            recordIndex = current.Records.Count - 1;
            PutInt(name, value);
        }

        public bool Import_Instruction(ref byte value, string name)
        {
            // At the last record the index stays where it is and false comes back, so a read loop
            // ends there.
            if (current == null || recordIndex + 1 >= current.Records.Count)
            {
                return false;
            }
            // The index advances before the value is read, so even when both reads below fail the
            // reader is left on the new record.
            recordIndex++;
            // A record opens with its instruction, whatever name it was written under: a library
            // writes each pin's as BINARY.
            return Import_Byte(ref value, name) || Import_Byte(ref value, current.Records[recordIndex].FirstOrDefault().Key ?? name);
        }

        /// <summary>
        /// Writes into the current record without opening a new one, unlike Export_Instruction.
        /// </summary>
        public void Export_InstructionEx(int value, string name) => PutInt(name, value);

        public bool Import_InstructionEx(ref int value, string name) => GetInt(name, ref value);

        public void Export_Boolean(bool value, string name) => Put(name, value ? "T" : "F");

        public bool Import_Boolean(ref bool value, string name)
        {
            if (!Get(name, out string text))
            {
                return false;
            }
            // Any text starting with T or t reads as true; anything else, including an empty
            // value, reads as false.
            value = text.StartsWith("T", StringComparison.OrdinalIgnoreCase);
            return true;
        }

        public bool Import_Boolean_WithDefault(ref bool value, string name, bool defaultValue)
        {
            // The default is set first, so a missing key returns false with value equal to
            // defaultValue.
            value = defaultValue;
            return Import_Boolean(ref value, name);
        }

        public void Export_Byte(byte value, string name) => PutInt(name, value);

        public bool Import_Byte(ref byte value, string name)
        {
            int number = value;
            if (!GetInt(name, ref number))
            {
                return false;
            }
            value = (byte)number;
            return true;
        }

        public void Export_ShortInt(int value, string name) => PutInt(name, value);

        public bool Import_ShortInt(ref int value, string name) => GetInt(name, ref value);

        public void Export_LongInt(int value, string name) => PutInt(name, value);

        public bool Import_LongInt(ref int value, string name) => GetInt(name, ref value);

        public void Export_Coord(int value, string name) => PutInt(name, value);

        public bool Import_Coord(ref int value, string name) => GetInt(name, ref value);

        public void ExportDistanceFromTop(int value, string name) => PutInt(name, value);

        public bool ImportDistanceFromTop(ref int value, string name) => GetInt(name, ref value);

        /// <summary>
        /// Colours are written as unsigned decimal, so 0xFFFFFF becomes 16777215.
        /// </summary>
        public void Export_Color(uint value, string name) => Put(name, value.ToString(CultureInfo.InvariantCulture));

        public bool Import_Color(ref uint value, string name)
        {
            // Negative or non-numeric text leaves value unchanged and returns false.
            if (!Get(name, out string text) || !uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint parsed))
            {
                return false;
            }
            value = parsed;
            return true;
        }

        /// <summary>
        /// A live font id is written as its number in the saved font table, where it has one.
        /// </summary>
        public void Export_FontID(int value, string name)
        {
            // Only ids from 1 to 999 go to the font manager, and a result above zero replaces the
            // id. Any other id, or a result of zero or below, is written as given.
            int translated = value > 0 && value < 1000 ? SchDataFontManager.Instance.GetFontIDOutTranslator(value) : 0;
            PutInt(name, translated > 0 ? translated : value);
        }

        /// <summary>
        /// A stored font id is mapped through the translator the font table set up, when there is one.
        /// </summary>
        public bool Import_FontID(ref int value, string name)
        {
            int stored = 0;
            if (!GetInt(name, ref stored))
            {
                return false;
            }
            // Ids of zero or below come back as stored, as does every id when no translator is
            // set.
            value = fontIdTranslator != null && stored > 0 ? fontIdTranslator.GetTranslation(stored) : stored;
            return true;
        }

        public void Export_String(string value, string name) => Put(name, value);

        public bool Import_String(ref string value, string name)
        {
            if (!Get(name, out string text))
            {
                return false;
            }
            value = text;
            return true;
        }

        public void Export_DynamicString(string value, string name) => Put(name, value);

        public bool Import_DynamicString(ref string value, string name) => Import_String(ref value, name);

        public void Export_ASCIIOnlyString(string value, string name) => Put(name, value);

        public bool Import_ASCIIOnlyString(ref string value, string name) => Import_String(ref value, name);

        public void Export_ASCIIOnlyLongInt(int value, string name) => PutInt(name, value);

        public bool Import_ASCIIOnlyLongInt(ref int value, string name) => GetInt(name, ref value);

        public void Export_ASCIIOnlyByte(byte value, string name) => PutInt(name, value);

        public bool Import_ASCIIOnlyByte(ref byte value, string name) => Import_Byte(ref value, name);

        public void Export_Size(TSize value, string name) => PutInt(name, (int)value);

        /// <summary>
        /// Enum types are written as their integer values and read back through GetEnum.
        /// </summary>
        public bool Import_Size(ref TSize value, string name) => GetEnum(name, ref value);

        public void Export_RotationBy90(TRotationBy90 value, string name) => PutInt(name, (int)value);

        public bool Import_RotationBy90(ref TRotationBy90 value, string name) => GetEnum(name, ref value);

        public void Export_LeftRightSide(TLeftRightSide value, string name) => PutInt(name, (int)value);

        public bool Import_LeftRightSide(ref TLeftRightSide value, string name) => GetEnum(name, ref value);

        public void Export_SheetOrientation(TSheetOrientation value, string name) => PutInt(name, (int)value);

        public bool Import_SheetOrientation(ref TSheetOrientation value, string name) => GetEnum(name, ref value);

        public void Export_SheetDocumentBorderStyle(TSheetDocumentBorderStyle value, string name) => PutInt(name, (int)value);

        public bool Import_SheetDocumentBorderStyle(ref TSheetDocumentBorderStyle value, string name) => GetEnum(name, ref value);

        public void Export_HarnessLayoutConnectionPointStyle(THarnessLayoutConnectionPointStyle value, string name) => PutInt(name, (int)value);

        public bool Import_HarnessLayoutConnectionPointStyle(ref THarnessLayoutConnectionPointStyle value, string name) => GetEnum(name, ref value);

        public bool Import_DisplayUnit(ref TUnit value, string name, TUnit defaultValue)
        {
            // As with Import_Boolean_WithDefault, a missing or non-numeric value leaves
            // defaultValue in place.
            value = defaultValue;
            return GetEnum(name, ref value);
        }

        public bool Import_ReferenceZoneStyle(ref TSheetReferenceZoneStyle value, string name, TSheetReferenceZoneStyle defaultValue)
        {
            value = defaultValue;
            return GetEnum(name, ref value);
        }
    }
}
