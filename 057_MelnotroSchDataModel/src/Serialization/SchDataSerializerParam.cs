using System.Collections.Generic;
using System.IO;
using System.Text;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Serialization
{
    /// <summary>
    /// The binary v5 serializer: the same keyed records as the text form, each stream stored as its
    /// section and name, then each record as a length-prefixed "|KEY=VALUE" string.
    /// </summary>
    public class SchDataSerializerParam : SchDataSerializer
    {
        public SchDataSerializerParam(string filePath, int mode)
            : base(TSerializerType.eBinary, filePath, mode)
        {
        }

        public SchDataSerializerParam(TSerializerType serializerType, string filePath, int mode)
            : base(serializerType, filePath, mode)
        {
        }

        protected override void Save(System.IO.Stream file)
        {
            using (BinaryWriter writer = new BinaryWriter(file, Encoding.UTF8))
            {
                writer.Write(streams.Count);
                foreach (Stream stream in streams)
                {
                    writer.Write(stream.Section);
                    writer.Write(stream.Name);
                    writer.Write(stream.Records.Count);
                    foreach (List<KeyValuePair<string, string>> record in stream.Records)
                    {
                        writer.Write(RecordToString(record));
                    }
                }
            }
        }

        protected override void Load(System.IO.Stream file)
        {
            using (BinaryReader reader = new BinaryReader(file, Encoding.UTF8))
            {
                int streamCount = reader.ReadInt32();
                for (int i = 0; i < streamCount; i++)
                {
                    string section = reader.ReadString();
                    string name = reader.ReadString();
                    AddRecordLine("|STREAM=" + name + "|SECTION=" + section);
                    int recordCount = reader.ReadInt32();
                    for (int j = 0; j < recordCount; j++)
                    {
                        AddRecordLine(reader.ReadString());
                    }
                }
            }
        }
    }
}
