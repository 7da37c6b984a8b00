using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;

namespace SelsaRix.GarmeTia.JSONSerializer
{
    /// <summary>
    /// Writes the public fields and properties of a type that marks any of them with
    /// NonNullSerialized, leaving out the marked ones whose value is null.
    /// </summary>
    public class NonNullSerializedConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes).Where(t => Members(t).Any(IsMarked)).ToList();

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            var result = new Dictionary<string, object>();
            foreach (var member in Members(obj.GetType()))
            {
                var value = member is FieldInfo field ? field.GetValue(obj) : ((PropertyInfo)member).GetValue(obj);
                if (value == null && IsMarked(member))
                    continue;
                result[member.Name] = value;
            }
            return result;
        }

        // JSONSerializaer reads with a serializer that has no converters, so this is never asked to read.
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private static IEnumerable<MemberInfo> Members(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0));
        }

        private static bool IsMarked(MemberInfo member)
        {
            return member.IsDefined(typeof(NonNullSerializedAttribute), false);
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
