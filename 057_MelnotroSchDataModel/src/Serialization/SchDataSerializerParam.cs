using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using OpenMcdf;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Serialization
{
    /// <summary>
    /// The binary v5 serializer: the same keyed records as the text form, in a compound file
    /// (structured storage) with one stream per section: a stream of no section lies in the root
    /// storage, any other in a storage named for its section. A stream holds its records one after
    /// the other, each a length-prefixed "|KEY=VALUE" string.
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
            using (RootStorage root = RootStorage.Create(file, Version.V3, StorageModeFlags.LeaveOpen))
            {
                foreach (Stream stream in streams)
                {
                    Storage storage = root;
                    if (stream.Section.Length > 0 && !root.TryOpenStorage(stream.Section, out storage))
                    {
                        storage = root.CreateStorage(stream.Section);
                    }
                    // A stream started twice goes on after what it already holds.
                    if (!storage.TryOpenStream(stream.Name, out CfbStream data))
                    {
                        data = storage.CreateStream(stream.Name);
                    }
                    data.Seek(0, SeekOrigin.End);
                    using (BinaryWriter writer = new BinaryWriter(data, Encoding.UTF8))
                    {
                        foreach (List<KeyValuePair<string, string>> record in stream.Records)
                        {
                            writer.Write(RecordToString(record));
                        }
                    }
                }
            }
        }

        protected override void Load(System.IO.Stream file)
        {
            using (RootStorage root = RootStorage.Open(file, StorageModeFlags.LeaveOpen))
            {
                LoadStorage(root, string.Empty);
            }
        }

        private void LoadStorage(Storage storage, string section)
        {
            foreach (EntryInfo entry in storage.EnumerateEntries().ToList())
            {
                if (entry.Type == EntryType.Storage)
                {
                    LoadStorage(storage.OpenStorage(entry.Name), entry.Name);
                    continue;
                }
                AddRecordLine("|STREAM=" + entry.Name + "|SECTION=" + section);
                using (BinaryReader reader = new BinaryReader(storage.OpenStream(entry.Name), Encoding.UTF8))
                {
                    while (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        AddRecordLine(reader.ReadString());
                    }
                }
            }
        }
    }
}
