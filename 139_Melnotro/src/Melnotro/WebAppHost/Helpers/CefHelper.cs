/*
 * Loads one of two CefSharp wrapper assemblies at run time and keeps a single ICefFactory from it.
 * A client option picks the 97 or 75 wrapper, and a resolve handler serves the CefSharp assemblies
 * it needs from a per-version folder under Cef beside this assembly. InitializeCefLibrary only
 * loads the factory, while Initialize also starts CEF.
 */
using System;
using System.IO;
using System.Reflection;
using Melnotro.WebAppHost.Infrastructure;

namespace Melnotro.WebAppHost.Helpers
{
    internal static class CefHelper
    {
        /// <summary>
        /// Set once InitializeCef has run, so later Initialize calls skip starting CEF again.
        /// </summary>
        private static bool initialized;

        private static bool useVersion97 = false;

        private const string Version75 = "75.1.143.0";
        private const string Version97 = "97.1.60.0";

        private const string CefAsesmbly75 = "WebAppCefSharp75.dll";
        private const string CefAsesmbly97 = "WebAppCefSharp97.dll";

        private const string CefFactory75 = "Melnotro.WebAppHost75.Infrastructure.CefFactory";
        private const string CefFactory97 = "Melnotro.WebAppHost97.Infrastructure.CefFactory";

        internal static void Initialize()
        {
            if(!initialized)
            {
                InitializeCefLibrary();
                CefFactory.InitializeCef();
                initialized = true;
            }
        }

        public static ICefFactory CefFactory { get; private set; }

        public static bool UIInitializationCompleted { get; set; } = false;

        public static void InitializeCefLibrary()
        {
            // Later calls stop here, so the resolve handler is added once and the factory is never
            // replaced.
            if (CefFactory != null)
                return; // Already registered

            // Added before the wrapper loads so that its CefSharp dependencies can be found.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            var opts = DXP.GlobalVars.Client.GetInternalOptions();
            // False when there are no options or the option is absent, which selects the 75
            // wrapper.
            useVersion97 = opts != null && opts.OptionExists("System.UseCefSharp97") && opts.ReadBoolean("System.UseCefSharp97");


            var path = GetAssemblyDirectory();

            if (UseVerion97())
                CefFactory = (ICefFactory) Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(path, CefAsesmbly97)).GetType(CefFactory97));
            else
                CefFactory = (ICefFactory) Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(path, CefAsesmbly75)).GetType(CefFactory75));

            // Passes on a completion flag that may have been set before the factory existed.
            CefFactory.SetUiInitializationComplete(UIInitializationCompleted);
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.StartsWith("CefSharp"))
            {
                string version;
                if (args.Name.Contains(Version97))
                    version = Version97;
                else
                    version = Version75;

                var actualPath = GetArchitectureSpecificPath(args.Name.Split(new[] {','}, 2)[0] + ".dll", version);

                if (File.Exists(actualPath))
                    return Assembly.LoadFile(actualPath);
            }

            // Other assemblies, and missing files, are left to normal resolution.
            return null;
        }

        private static string GetAssemblyDirectory()
        {
            var codeBase = Assembly.GetExecutingAssembly().CodeBase;
            var uriBuilder = new UriBuilder(codeBase);
            var assemblyPath = Uri.UnescapeDataString(uriBuilder.Path);
            return Path.GetDirectoryName(assemblyPath);
        }

        public static bool UseVerion97()
        {
            return useVersion97;
        }

        private static string GetArchitectureSpecificPath(string fileName, string version)=> Path.Combine(GetAssemblyDirectory(), "Cef", version, fileName);
    }
}
