using System;
using System.IO;
using System.Reflection;

namespace SimModel.Infrastructure
{
    /// <summary>
    /// Finds a static method of another simulation assembly in the host's folder. Null when the
    /// assembly, the type or the method is not there.
    /// </summary>
    internal static class AssemblyImports
    {
        public static MethodInfo GetMethod(string assemblyFile, string typeName, string methodName)
        {
            try
            {
                var path = Path.Combine(EDP.Utils.MelnotroSystemPath, assemblyFile);
                return File.Exists(path) ? Assembly.LoadFrom(path).GetType(typeName)?.GetMethod(methodName) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
