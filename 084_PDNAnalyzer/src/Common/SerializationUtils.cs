using System;
using System.IO;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Common
{
    public static class SerializationUtils
    {
        /// <summary>
        /// Save an array of bytes to a file stream.
        /// This will help us to deserialize the same content easier.
        /// The method need to support load object from multiple object's contents from a file 
        /// (object in this method means byte array object).
        /// So, we need a marker to close current object section and open a new object section.
        /// Then at deserialize level, we can use this marker to deserialize the content correctly.
        /// Full sequence will be hold (contained):
        /// Part 1: Store the length of a byte array content (Part1.1 will hold the sizes of part1.2, and part 1.2 is the one that hold the size of the byte array content). 
        /// Part 2: Store the actual byte array content.
        /// </summary>
        /// <param name="fstream"></param>
        /// <param name="data"></param>
        public static void WriteBytesToFileStream(FileStream fstream, byte[] data)
        {
            // Real count of array of bytes.
            var length = data.Length;

            // Get the bytes of that length.
            var bytearray = BitConverter.GetBytes(length);
            // Write the length of the bytesize of that length to stream. This help us to remark a new serialize section when we want to serialize object into the stream.
            fstream.WriteByte((byte)bytearray.Length);
            // Write the length of bytearray (the byte array that hold the length).
            fstream.Write(bytearray, 0, bytearray.Length);
            // Write the actual data stream. This always comes after the stream holding the length.
            fstream.Write(data, 0, length);
        }

        /// <summary>
        /// Read the stream in a section of output's serialize into a single byte array.
        /// </summary>
        /// <param name="fstream"></param>
        /// <returns></returns>
        public static byte[] ReadBytesFromFileStream(FileStream fstream)
        {
            // Read the length of encoding length byte array. We know this(the bytearray which holding the length of 
            // actual byte array) is always an integer byte  array.
            int byteArrayLength = (int)fstream.ReadByte();
            // Create an array for read data.
            byte[] byteArray = new byte[byteArrayLength];
            // Read the array into it.
            fstream.Read(byteArray, 0, byteArrayLength);

            // Convert that byte array into an integer.
            int length = BitConverter.ToInt32(byteArray, 0);
            // Create an array that hold that length.
            byte[] data = new byte[length];
            // Read data from the output stream.
            fstream.Read(data, 0, length);
            // data now contains the array of bytes that can be passed to Deserialize method.
            return data;
        }

        /// <summary>
        /// Serializes a Serializable object to array of Bytes
        /// </summary>
        /// <typeparam name="T">Any Serializable .NET type</typeparam>
        /// <param name="sourceObj"></param>
        /// <returns></returns>
        public static byte[] SerializeToByteArray<T> (T sourceObj) where T : class
        {
            // Produces the DataContract XML form of T; the record framing is added separately by
            // WriteBytesToFileStream.
            var memstream = new MemoryStream();
            var formatter = new DataContractSerializer(typeof(T));
            formatter.WriteObject(memstream, sourceObj);
            return memstream.ToArray();
        }

        /// <summary>
        /// Deserializes a byte array to an Object of type T
        /// </summary>
        /// <typeparam name="T">Any Serializable .NET type</typeparam>
        /// <param name="data">byte array containig the serialized object</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static T DeserializeFromByteArray<T>(byte[] data) where T : class
        {
            T result;
            var memStream = new MemoryStream(data);
            var formatter = new DataContractSerializer(typeof(T));

            try
            {
                result = (T)formatter.ReadObject(memStream);
            }
            catch (Exception)
            {
                // Any deserialization failure is replaced by this generic message, and the
                // original exception is dropped.
                throw new Exception("Can not load file");
            }
            
            return result;
        }
    }
}
