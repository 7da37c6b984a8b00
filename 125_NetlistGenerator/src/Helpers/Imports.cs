/*
 * Binds at runtime to functions in other modules of the host application. Managed methods are
 * found by reflection in assemblies loaded from the system folder, and native exports are located
 * with LoadLibrary and GetProcAddress and wrapped as delegates. The static constructor does all of
 * this lookup once. Each public wrapper then checks its own delegate or MethodInfo and falls back
 * to a default such as null, an empty string, an empty list or zero when the function was not
 * found. Native string arrays come back as a pointer plus a count, and the two pointer helpers
 * turn them into managed lists.
 */
using BrivoMex.Common.DocumentViews;
using DXP;
using EDP;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NetlistGenerator.Helpers
{
    public static class Imports
    {
        /// <summary>
        /// Each delegate field stays null when its export cannot be found, and the wrappers test
        /// for that before calling.
        /// </summary>
        private static readonly VfsFileExistsDelegate VfsFileExistsMethod;
        private static readonly GetModelFileTextDelegate GetModelFileTextMethod;
        private static readonly ExtractModelWithDependenciesDelegate ExtractModelWithDependenciesMethod;
        private static readonly GetDoubleConstantsListDelegate GetDoubleConstantsListMethod;
        private static readonly GetComplexConstantsListDelegate GetComplexConstantsListMethod;
        private static readonly DoubleToStringDelegate DoubleToStringMethod;
        private static readonly GetCodeModelsGeneratorDelegate GetCodeModelsGeneratorMethod;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string libname);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr moduleHandle, string name);

        /// <summary>
        /// Returns null instead of throwing when the file is absent, so the null-conditional chains
        /// below simply leave their members null.
        /// </summary>
        private static Assembly LoadAssemblyIfPresent(string path)
        {
            return System.IO.File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }

        static Imports()
        {
            // A missing file leaves the assembly null, since an exception here would make the
            // whole type unusable for the rest of the process.
            DocumentViewsExportFunctionsType = LoadAssemblyIfPresent(DXP.Utils.MelnotroSystemPath + @"DocumentViews\BrivoMex.Common.DocumentViews.dll")?.GetType("BrivoMex.Common.DocumentViews.ExportFunctions");
            // This delegate wraps a managed method, so it has no UnmanagedFunctionPointer
            // attribute, and CreateDelegate needs that method's signature to match the delegate.
            GetSignalFrequencyPtr = (GetSignalFrequencyDelegate)DocumentViewsExportFunctionsType?.GetMethod("GetSignalFrequency")?.CreateDelegate(typeof(GetSignalFrequencyDelegate));

            SimModelAssembly = LoadAssemblyIfPresent(DXP.Utils.MelnotroSystemPath + @"SimModel.dll");
            SimModelExportFunctionsType = SimModelAssembly?.GetType("SimModel.ExportFunctions");
            GetModelFileLocationMethod = SimModelExportFunctionsType?.GetMethod("GetModelFileLocation");

            SimModelCacheAssembly = LoadAssemblyIfPresent(DXP.Utils.MelnotroSystemPath + @"SimModelCache.dll");
            DM_DocumentCacheType = SimModelCacheAssembly?.GetType("SimModelCache.DM_DocumentCache");
            GetCachedModelsMethod = DM_DocumentCacheType?.GetMethod("GetCachedModels");

            // The file-exists export is looked up in the host's own executable image, whose base
            // address serves as its module handle, so no library has to be loaded for it.
            IntPtr modulePtr = Process.GetCurrentProcess().MainModule?.BaseAddress ?? IntPtr.Zero;
            IntPtr procAddress = GetProcAddress(modulePtr, "VFSAPI_VFS_FileExists");
            if (procAddress != IntPtr.Zero)
            {
                VfsFileExistsMethod = Marshal.GetDelegateForFunctionPointer<VfsFileExistsDelegate>(procAddress);
            }
            // Each native library is loaded by full path under the system folder. A lookup that
            // yields a zero address leaves the matching field null.
            IntPtr moduleGetModelResultPtr = LoadLibrary(DXP.Utils.MelnotroSystemPath + @"SimSupport.dll");
            IntPtr procGetModelResultPtr = GetProcAddress(moduleGetModelResultPtr, "GetModelFileText");
            if (procGetModelResultPtr != IntPtr.Zero)
            {
                GetModelFileTextMethod = Marshal.GetDelegateForFunctionPointer<GetModelFileTextDelegate>(procGetModelResultPtr);
            }
            IntPtr simDataEnginePtr = LoadLibrary(DXP.Utils.MelnotroSystemPath + @"SimDataEngine.dll");
            IntPtr procPtr = GetProcAddress(simDataEnginePtr, "ExtractModelWithDependenciesToVectors");
            if (procPtr != IntPtr.Zero)
            {
                ExtractModelWithDependenciesMethod = Marshal.GetDelegateForFunctionPointer<ExtractModelWithDependenciesDelegate>(procPtr);
            }
            // Both constant-list exports come from the same engine library handle loaded above.
            IntPtr procDoubleConstsPtr = GetProcAddress(simDataEnginePtr, "GetDoubleConstantsList");
            if (procDoubleConstsPtr != IntPtr.Zero)
            {
                GetDoubleConstantsListMethod = Marshal.GetDelegateForFunctionPointer<GetDoubleConstantsListDelegate>(procDoubleConstsPtr);
            }
            IntPtr procComplexConstsPtr = GetProcAddress(simDataEnginePtr, "GetComplexConstantsList");
            if (procComplexConstsPtr != IntPtr.Zero)
            {
                GetComplexConstantsListMethod = Marshal.GetDelegateForFunctionPointer<GetComplexConstantsListDelegate>(procComplexConstsPtr);
            }
            IntPtr moduleSimViewPtr = LoadLibrary(DXP.Utils.MelnotroSystemPath + @"SimView.dll");
            IntPtr procDoubleToStringPtr = GetProcAddress(moduleSimViewPtr, "DoubleToString");
            if (procDoubleToStringPtr != IntPtr.Zero)
            {
                DoubleToStringMethod = Marshal.GetDelegateForFunctionPointer<DoubleToStringDelegate>(procDoubleToStringPtr);
            }
            // The folder that holds the code-models export is named in the product's feature
            // information, so the path depends on which simulation extension is configured.
            GlobalVars.Client.ProductInfo().TryGetValue("Features", "MixedSimExtensionName", out var simulationExtensionName);
            IntPtr moduleGetCodeModelsGeneratorPtr = LoadLibrary(GlobalVars.Client.GetClientAPI().SpecialFolder_MelnotroExtensions() + simulationExtensionName + @"\OUT_AdvSim.dll");
            IntPtr procGetCodeModelsGeneratorPtr = GetProcAddress(moduleGetCodeModelsGeneratorPtr, "GetCodeModelsGenerator");
            if (procGetCodeModelsGeneratorPtr != IntPtr.Zero)
            {
                GetCodeModelsGeneratorMethod = Marshal.GetDelegateForFunctionPointer<GetCodeModelsGeneratorDelegate>(procGetCodeModelsGeneratorPtr);
            }
        }

        public static bool VfsFileExists(string path)
        {
            // Returns false both when the file is absent and when the export was not found.
            return VfsFileExistsMethod?.Invoke(path) == true;
        }

        public static string GetFileText(string path)
        {
            string result = null;
            // The result stays null when the export is unavailable.
            GetModelFileTextMethod?.Invoke(path, out result);
            return result;
        }

        /// <summary>
        /// Asks the native engine which models, subcircuits, parameters and functions the named
        /// model depends on, then copies the four returned arrays into lists.
        /// </summary>
        public static void ExtractModelWithDependencies(string text, string modelName, out List<string> models, out List<string> subckts, out List<string> parameters, out List<string> functions)
        {
            // Without the export, all four outputs are empty lists and never null, so callers can
            // iterate them directly.
            if (ExtractModelWithDependenciesMethod == null)
            {
                models = new List<string>();
                subckts = new List<string>();
                parameters = new List<string>();
                functions = new List<string>();
                return;
            }
            // Null inputs become empty strings before they are marshaled as BSTRs.
            ExtractModelWithDependenciesMethod(
                text ?? string.Empty,
                modelName ?? string.Empty,
                -1,
                out var modelsPtr,
                out var subcktsPtr,
                out var paramsPtr,
                out var funcsPtr,
                out var modelsNumber,
                out var subcktsNumber,
                out var paramsNumber,
                out var funcsNumber);
            models = GetUniStringsFromPointer(modelsPtr, modelsNumber);
            subckts = GetUniStringsFromPointer(subcktsPtr, subcktsNumber);
            parameters = GetUniStringsFromPointer(paramsPtr, paramsNumber);
            functions = GetUniStringsFromPointer(funcsPtr, funcsNumber);
        }

        public static List<string> GetSimulationConstants()
        {
            // Frequency and time are always present, even when neither native constant list is
            // available.
            var simulationConstants = new List<string>
            {
                "frequency",
                "time"
            };
            if (GetDoubleConstantsListMethod != null)
            {
                var result = GetDoubleConstantsListMethod(out var numParams);
                simulationConstants.AddRange(GetAnsiStringsFromPointer(result, numParams));
            }

            if (GetComplexConstantsListMethod != null)
            {
                var result = GetComplexConstantsListMethod(out var numParams);
                simulationConstants.AddRange(GetAnsiStringsFromPointer(result, numParams));
            }

            // Distinct drops repeats, so a native list that also contains time adds nothing for
            // it, and each first occurrence keeps its place.
            return simulationConstants.Distinct().ToList();
        }

        /// <summary>
        /// Reads count pointer-sized entries from the native array and decodes each one as a
        /// null-terminated UTF-16 string. A count of zero returns an empty list without reading the
        /// pointer.
        /// </summary>
        private static List<string> GetUniStringsFromPointer(IntPtr pointer, uint count)
        {
            var result = new List<string>();
            if (count == 0)
            {
                return result;
            }
            var pointers = new IntPtr[count];
            Marshal.Copy(pointer, pointers, 0, (int)count);
            for (var i = 0; i < count; ++i)
            {
                result.Add(Marshal.PtrToStringUni(pointers[i]));
            }
            return result;
        }

        /// <summary>
        /// Does the same walk as GetUniStringsFromPointer but decodes each entry as an ANSI string,
        /// which is what the constant-list exports are read as.
        /// </summary>
        private static List<string> GetAnsiStringsFromPointer(IntPtr pointer, uint count)
        {
            var result = new List<string>();
            if (count == 0)
            {
                return result;
            }
            var pointers = new IntPtr[count];
            Marshal.Copy(pointer, pointers, 0, (int)count);
            for (var i = 0; i < count; ++i)
            {
                result.Add(Marshal.PtrToStringAnsi(pointers[i]));
            }
            return result;
        }

        /// <summary>
        /// Formats the number with the native formatter when it is available and falls back to
        /// invariant-culture text otherwise. For example, 0.5 becomes "0.5" when the export is
        /// missing.
        /// </summary>
        public static string DoubleToSpiceString(this double value)
        {
            string result = null;
            DoubleToStringMethod?.Invoke(value, out result);
            if (string.IsNullOrEmpty(result))
            {
                result = value.ToString(CultureInfo.InvariantCulture);
            }
            // Any comma is replaced with a dot, so a native result such as "1,5" is returned as
            // "1.5".
            return result.Replace(',', '.');
        }

        public static ICodeModelsGenerator GetCodeModelsGenerator(IDocument document, string parameters)
        {
            ICodeModelsGenerator result = null;
            // Returns null when the export was not found.
            GetCodeModelsGeneratorMethod?.Invoke(document, parameters, out result);
            return result;
        }

        private static Type DocumentViewsExportFunctionsType { get; }
        private static GetSignalFrequencyDelegate GetSignalFrequencyPtr { get; }

        public static double GetSignalFrequency(this IComponent component)
        {
            // Zero also stands for an unavailable lookup, not only for a component with no
            // frequency.
            return GetSignalFrequencyPtr?.Invoke(component) ?? 0;
        }

        private static Assembly SimModelAssembly { get; }
        private static Type SimModelExportFunctionsType { get; }
        private static MethodInfo GetModelFileLocationMethod { get; }

        /// <summary>
        /// Calls the managed model-location method by reflection with the eight arguments in
        /// exactly this order. A missing method, a non-string result or any exception all give an
        /// empty string.
        /// </summary>
        public static string GetModelFileLocation(
            bool useComponentLibrary,
            TLibIdentifierKind libIdentifierKind,
            string libraryIdentifier,
            string designItemID,
            string modelName,
            string modelLocation,
            string cachedLocation,
            bool useIntAndDbLibrary)
        {
            try
            {
                return GetModelFileLocationMethod?.Invoke(
                    SimModelAssembly,
                    new object[]
                    {
                        useComponentLibrary,
                        libIdentifierKind,
                        libraryIdentifier,
                        designItemID,
                        modelName,
                        modelLocation,
                        cachedLocation,
                        useIntAndDbLibrary
                    }) as string ?? string.Empty;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        private static Assembly SimModelCacheAssembly { get; }
        private static Type DM_DocumentCacheType { get; }
        private static MethodInfo GetCachedModelsMethod { get; }

        /// <summary>
        /// Follows the same pattern as GetModelFileLocation: a reflection call with exceptions
        /// swallowed, and an empty string when nothing usable comes back.
        /// </summary>
        public static string GetCachedModels(IDocument doc, List<string> requestedModels)
        {
            try
            {
                return GetCachedModelsMethod?.Invoke(
                    SimModelCacheAssembly,
                    new object[] { doc, requestedModels}) as string ?? string.Empty;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// The native delegates use stdcall and pass strings as BSTRs. Out BSTR results are
        /// converted to managed strings by the marshaler.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void DoubleToStringDelegate(double value, [MarshalAs(UnmanagedType.BStr)] out string result);

        /// <summary>
        /// Returns four native arrays of string pointers together with their element counts, which
        /// GetUniStringsFromPointer consumes in pairs.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ExtractModelWithDependenciesDelegate(
            [MarshalAs(UnmanagedType.BStr)] string text,
            [MarshalAs(UnmanagedType.BStr)] string modelName,
            int modelType,
            out IntPtr modelsPtr,
            out IntPtr subcktsPtr,
            out IntPtr paramsPtr,
            out IntPtr funcsPtr,
            out uint modelsNumber,
            out uint subcktsNumber,
            out uint paramsNumber,
            out uint funcsNumber);

        /// <summary>
        /// The document crosses as a COM interface, and the generator comes back the same way.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void GetCodeModelsGeneratorDelegate(
            [MarshalAs(UnmanagedType.Interface)] IDocument document,
            [MarshalAs(UnmanagedType.BStr)] string parameters,
            [MarshalAs(UnmanagedType.Interface)] out ICodeModelsGenerator result);

        /// <summary>
        /// Each constant list is returned as a pointer to an array of string pointers, with its
        /// length in totalParams.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr GetComplexConstantsListDelegate(out uint totalParams);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr GetDoubleConstantsListDelegate(out uint totalParams);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void GetModelFileTextDelegate([MarshalAs(UnmanagedType.BStr)] string path, [MarshalAs(UnmanagedType.BStr)] out string result);

        private delegate double GetSignalFrequencyDelegate(object component);

        /// <summary>
        /// The bool return uses default marshaling, a four-byte Windows BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool VfsFileExistsDelegate([MarshalAs(UnmanagedType.BStr)] string path);
    }
}
