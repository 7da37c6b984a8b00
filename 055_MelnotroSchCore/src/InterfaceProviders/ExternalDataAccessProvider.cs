/*
 * Creates an IExternalDataAccess implementation by loading the editor assembly from the executing
 * assembly's directory and instantiating a named type by reflection.
 */
using Melnotro.Sch.Interfaces.Editor;
using NLog;
using System;
using System.IO;
using System.Reflection;

namespace Melnotro.Sch.Core.InterfaceProviders
{
    public static class ExternalDataAccessProvider
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        // Temporary solution, edp service should be used for obtaining this presenter in Melnotro.Sch.Editor
        public static IExternalDataAccess GetExternalDataAccess()
        {
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Load or activation failures are logged as fatal and rethrown. A missing type, or one
            // that does not implement IExternalDataAccess, yields null instead.
            try
            {
                var assembly = Assembly.LoadFrom(Path.Combine(path, "Melnotro.Sch.Editor.dll"));
                var type = assembly.GetType("Melnotro.Sch.Editor.ExternalDataAccess.ExternalDataAccess");
                if (type != null)
                {
                    return Activator.CreateInstance(type) as IExternalDataAccess;
                }
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex);
                throw;
            }

            return null;
        }
    }
}
