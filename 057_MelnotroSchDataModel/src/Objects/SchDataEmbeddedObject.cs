using System;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Objects
{
    /// <summary>
    /// A named block of bytes in a document's Storage stream: an embedded picture, or a
    /// library's extra pin data. The record that follows a BINARY instruction holds its name and
    /// its bytes, Base64-encoded.
    /// </summary>
    public class SchDataEmbeddedObject
    {
        private string name = string.Empty;
        private byte[] data = new byte[0];

        public string GetName() => name;

        public void SetName(string value) => name = value ?? string.Empty;

        public byte[] GetData() => data;

        public void SetData(byte[] value) => data = value ?? new byte[0];

        public void ExportToFile(ISchDataSerializer serializer)
        {
            serializer.Export_String(name, "Name");
            serializer.Export_String(Convert.ToBase64String(data), "Data");
        }

        public void ImportFromFile(ISchDataSerializer serializer)
        {
            string storedName = string.Empty;
            serializer.Import_String(ref storedName, "Name");
            SetName(storedName);
            string storedData = string.Empty;
            serializer.Import_String(ref storedData, "Data");
            SetData(Convert.FromBase64String(storedData));
        }
    }
}
