using System;
using System.Runtime.Serialization;

namespace Melnotro.Vcs.Git.Services
{
    /// <summary>Finds a serialized type in this assembly first, so data written by another build of it still loads.</summary>
    public class BinarySerializationTypeBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            return typeof(BinarySerializationTypeBinder).Assembly.GetType(typeName) ?? Type.GetType($"{typeName}, {assemblyName}");
        }
    }
}
