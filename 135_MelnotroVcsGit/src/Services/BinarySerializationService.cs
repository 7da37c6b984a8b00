/*
 * Turns objects into byte arrays and back with BinaryFormatter. Reading goes through
 * BinarySerializationTypeBinder to resolve types. A null input gives null output in both
 * directions, and a SerializationException becomes a null result instead of being thrown.
 */
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Melnotro.Vcs.Git.Services
{
    public class BinarySerializationService : ISerializationService<byte[]>
    {
        public T Deserialize<T>(byte[] target) where T : class, new()
        {
            if (target == null)
            {
                return default;
            }

            // The custom binder is set only when reading; Serialize uses a plain formatter.
            BinaryFormatter formatter = new BinaryFormatter() { Binder = new BinarySerializationTypeBinder() };
            try
            {
                using (MemoryStream memoryStream = new MemoryStream(target))
                {
                    var desObject = formatter.Deserialize(memoryStream);
                    // If the stream holds a different type, the cast throws InvalidCastException,
                    // which is not caught here.
                    return (T)desObject;
                }
            }
            catch (SerializationException)
            {
                return default(T);
            }
        }

        public byte[] Serialize<TFrom>(TFrom target) where TFrom : class, new()
        {
            if (target == null)
            {
                return null;
            }

            BinaryFormatter formatter = new BinaryFormatter();

            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    formatter.Serialize(memoryStream, target);
                    // ToArray returns only the bytes written, not the stream's whole internal
                    // buffer.
                    return memoryStream.ToArray();
                }
            }
            catch (SerializationException)
            {
                return null;
            }
        }
    }
}
