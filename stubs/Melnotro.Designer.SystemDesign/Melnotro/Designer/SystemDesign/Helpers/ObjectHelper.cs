// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Helpers.ObjectHelper: reflection helpers.
using System.Reflection;

namespace Melnotro.Designer.SystemDesign.Helpers
{
    public static class ObjectHelper
    {
        /// <summary>Reads a plain or dotted property path; null when a step is missing or null.</summary>
        public static object GetPropertyValue(object source, string propertyPath)
        {
            foreach (var name in propertyPath.Split('.'))
                source = source?.GetType().GetProperty(name)?.GetValue(source);
            return source;
        }

        public static bool HasProperty(object source, string propertyName, out PropertyInfo property)
        {
            property = source.GetType().GetProperty(propertyName);
            return property != null;
        }
    }
}
