/*
 * Binds a managed netlist generator (loaded by reflection) and four exports of native simulation
 * libraries, once per process, all by file name under DXP.Utils.MelnotroSystemPath. The static
 * constructor fills the readonly method and delegate fields before any member runs. Each public
 * wrapper checks its field and returns an empty string or list when the binding is null. Native
 * results come back as a pointer to an array of ANSI string pointers plus a count, which
 * GetAnsiStrings turns into managed strings. The class also reads top-level .param lines from the
 * document's NSX text frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Verification;
using RT_Workspace;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    /// <summary>
    /// The netlist generator and the native simulation libraries, bound once by path as the host
    /// installs them. A binding that fails stays null and its wrapper gives an empty result.
    /// </summary>
    public static class ExternalDllsHelper
    {
        /// <summary>
        /// The netlist goes in as an ANSI string. Errors and digital nodes come back as pointers to
        /// arrays of errorCount and digitalNodeCount string pointers.
        /// </summary>
        private delegate int VerifyNetlistTextWithDigitalNodesDelegate([MarshalAs(UnmanagedType.LPStr)] string netlistText, out IntPtr errors, out uint errorCount, out IntPtr digitalNodes, out uint digitalNodeCount);
        private delegate IntPtr GetConstantsListDelegate(out uint count);
        /// <summary>
        /// The formatted text comes back as a BSTR, which the marshaller turns into a managed
        /// string.
        /// </summary>
        private delegate void DoubleToStringDelegate(double value, [MarshalAs(UnmanagedType.BStr)] out string result);

        /// <summary>
        /// Assigned only in the static constructor. Each stays null when its library, type or
        /// export is not found, and the wrappers test for that.
        /// </summary>
        private static readonly MethodInfo GenerateNetlistMethod;
        private static readonly MethodInfo GetComponentsWithUnfoundModelsMethod;
        private static readonly VerifyNetlistTextWithDigitalNodesDelegate VerifyNetlistTextWithDigitalNodesMethod;
        private static readonly GetConstantsListDelegate GetDoubleConstantsListMethod;
        private static readonly GetConstantsListDelegate GetComplexConstantsListMethod;
        private static readonly DoubleToStringDelegate DoubleToStringMethod;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string libname);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr moduleHandle, string name);

        static ExternalDllsHelper()
        {
            try
            {
                // GetType returns null when the type is missing, so the null-conditional calls
                // leave both methods null instead of throwing. Load failures go to the catch
                // below.
                var exportFunctions = Assembly.LoadFrom(DXP.Utils.MelnotroSystemPath + @"NetlistGenerator.dll").GetType("NetlistGenerator.ExportFunctions");
                GenerateNetlistMethod = exportFunctions?.GetMethod("GenerateNetlist");
                GetComponentsWithUnfoundModelsMethod = exportFunctions?.GetMethod("GetComponentsWithUnfoundModels");
            }
            catch (Exception)
            {
                // Without the generator no netlist is made, and verification reports it.
            }

            // Each native binding is independent, so one missing library leaves only its own
            // wrapper empty.
            VerifyNetlistTextWithDigitalNodesMethod = Bind<VerifyNetlistTextWithDigitalNodesDelegate>("SimSupport.dll", "VerifyNetlistTextWithDigitalNodes");
            GetDoubleConstantsListMethod = Bind<GetConstantsListDelegate>("SimDataEngine.dll", "GetDoubleConstantsList");
            GetComplexConstantsListMethod = Bind<GetConstantsListDelegate>("SimDataEngine.dll", "GetComplexConstantsList");
            DoubleToStringMethod = Bind<DoubleToStringDelegate>("SimView.dll", "DoubleToString");
        }

        private static T Bind<T>(string library, string export) where T : class
        {
            try
            {
                // GetProcAddress yields IntPtr.Zero when the export is absent, which becomes a
                // null delegate rather than an exception.
                IntPtr procAddress = GetProcAddress(LoadLibrary(DXP.Utils.MelnotroSystemPath + library), export);
                return procAddress == IntPtr.Zero ? null : Marshal.GetDelegateForFunctionPointer<T>(procAddress);
            }
            catch (Exception)
            {
                // No kernel32 (not Windows): the native library is not there either.
                return null;
            }
        }

        /// <summary>
        /// The SPICE netlist of the document with the given config; empty when none is made.
        /// </summary>
        public static string GenerateNetlist(IDocument document, string config)
        {
            if (document == null || GenerateNetlistMethod == null)
            {
                return string.Empty;
            }
            try
            {
                // A static call with the document's full path and the config. A null or non-string
                // result becomes an empty string.
                return GenerateNetlistMethod.Invoke(null, new object[] { document.DM_FullPath(), config }) as string ?? string.Empty;
            }
            catch (TargetInvocationException)
            {
                // A generator that can't start its own libraries makes no netlist, which the
                // verification reports.
                return string.Empty;
            }
        }

        /// <summary>
        /// The components of the last netlist whose model description was not found.
        /// </summary>
        public static IEnumerable<IComponent> GetComponentsWithUnfoundModels()
        {
            // The generator's result is taken as a sequence of objects and filtered to IComponent,
            // so other items are dropped. A null method, or a result of another type, gives an
            // empty list.
            var components = GetComponentsWithUnfoundModelsMethod?.Invoke(null, null) as IEnumerable<object>;
            return components?.OfType<IComponent>().ToList() ?? new List<IComponent>();
        }

        /// <summary>
        /// Runs the native netlist check. errors points to count ANSI strings (see
        /// SimulationModelUpdater.GetNetlistErrors); the digital nodes are returned.
        /// </summary>
        public static IEnumerable<DigitalNode> VerifyNetlistTextWithDigitalNodes(string netlistText, out IntPtr errors, out uint count)
        {
            // The out values are set first because the early return must assign them too. With no
            // binding, the caller sees a zero pointer and a zero count.
            errors = IntPtr.Zero;
            count = 0;
            if (VerifyNetlistTextWithDigitalNodesMethod == null)
            {
                return new List<DigitalNode>();
            }

            // A null netlist is passed as empty text. The error pointer is handed back unread for
            // the caller, while the node pointer is read here.
            VerifyNetlistTextWithDigitalNodesMethod(netlistText ?? string.Empty, out errors, out count, out IntPtr nodes, out uint nodeCount);
            return GetAnsiStrings(nodes, nodeCount).Select(x => new DigitalNode(x)).ToList();
        }

        public static List<string> GetDoubleConstantsList() => GetConstants(GetDoubleConstantsListMethod);

        public static List<string> GetComplexConstantsList() => GetConstants(GetComplexConstantsListMethod);

        private static List<string> GetConstants(GetConstantsListDelegate method)
        {
            if (method == null)
            {
                return new List<string>();
            }
            IntPtr list = method(out uint count);
            return GetAnsiStrings(list, count);
        }

        /// <summary>
        /// Reads count pointers from the native array, then one ANSI string from each. For count 2
        /// it copies two IntPtr values and returns two strings. A count of zero returns before the
        /// pointer is read, so the pointer is never touched when the list is empty.
        /// </summary>
        private static List<string> GetAnsiStrings(IntPtr pointer, uint count)
        {
            var result = new List<string>();
            if (count == 0)
            {
                return result;
            }
            var pointers = new IntPtr[count];
            // Marshal.Copy takes an int length, hence the cast from uint.
            Marshal.Copy(pointer, pointers, 0, (int)count);
            result.AddRange(pointers.Select(x => Marshal.PtrToStringAnsi(x)));
            return result;
        }

        /// <summary>
        /// Falls back to invariant formatting without the native formatter; a decimal comma becomes
        /// a dot, as netlists need.
        /// </summary>
        public static string DoubleToSpiceString(double value)
        {
            string result = null;
            // With no delegate, result stays null and the invariant fallback below is used. An
            // empty native result falls back too.
            DoubleToStringMethod?.Invoke(value, out result);
            if (string.IsNullOrEmpty(result))
            {
                result = value.ToString(CultureInfo.InvariantCulture);
            }
            // For example "1,5e-3" becomes "1.5e-3".
            return result.Replace(',', '.');
        }

        /// <summary>
        /// Each call gives a new, empty set of groups.
        /// </summary>
        public static WaveGroups GetWaveGroups() => new WaveGroups();

        /// <summary>
        /// The ".param name=value" lines of the document's NSX text frames, outside subcircuits.
        /// </summary>
        public static List<GlobalParameter> GetNsxGlobalParameters(IDocument document)
        {
            var result = new List<GlobalParameter>();
            // A null document gives a count of 0 and an empty list.
            int count = document?.DM_TextFrameCount() ?? 0;
            for (int i = 0; i < count; i++)
            {
                string text = document.DM_TextFrames(i)?.DM_Text();
                if (!NsxUtils.IsNsxBlock(text))
                {
                    continue;
                }

                // Subcircuit depth, reset for each frame. A .param line counts only at depth 0.
                int subckt = 0;
                foreach (var rawLine in NsxUtils.GetNsxText(text).Split(new[] { Environment.NewLine }, StringSplitOptions.None))
                {
                    var line = rawLine.Trim();
                    if (line.StartsWith(".subckt", StringComparison.OrdinalIgnoreCase))
                    {
                        subckt++;
                    }
                    else if (line.StartsWith(".ends", StringComparison.OrdinalIgnoreCase))
                    {
                        // Clamped so a stray .ends cannot drive the depth below zero and hide
                        // later top-level .param lines.
                        subckt = Math.Max(0, subckt - 1);
                    }
                    else if (subckt == 0 && line.StartsWith(".param", StringComparison.OrdinalIgnoreCase))
                    {
                        // Tokens split on spaces, tabs and commas, so ".param a=1, b=2k" gives a=1
                        // and b=2k.
                        foreach (var assignment in line.Substring(".param".Length).Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            var parts = assignment.Split('=');
                            // A token is kept only when it holds exactly one '=' and a non-empty
                            // name. The value may be empty, so "a=" adds a with an empty value.
                            if (parts.Length == 2 && parts[0].Length > 0)
                            {
                                result.Add(new GlobalParameter(parts[0], parts[1]));
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
