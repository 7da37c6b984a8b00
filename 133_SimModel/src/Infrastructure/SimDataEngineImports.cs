/*
 * Managed wrappers over the native model engine DLL. Each public method forwards its arguments,
 * passing null text as empty strings, to a P/Invoke entry point and turns the native outputs into
 * managed strings or lists. A missing DLL or entry point is caught and gives an empty or failure
 * result instead of an exception. ExtractModelWithDependencies reads the native arrays of string
 * pointers it gets back through GetStrings. VerifyModel passes its raw error pointer and count
 * straight to the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SimModel.Infrastructure
{
    /// <summary>
    /// The host's native model engine (SimDataEngine.dll). Where the library can't be loaded each
    /// call gives an empty result: no model text, no map and no errors.
    /// </summary>
    public static class SimDataEngineImports
    {
        private const string SimDataEngineDll = "SimDataEngine.dll";

        /// <summary>
        /// There are four output arrays (models, subcircuits, parameters, functions), each with its
        /// count. Each array holds pointers to UTF-16 strings, which is how GetStrings reads them.
        /// </summary>
        [DllImport(SimDataEngineDll, EntryPoint = "ExtractModelWithDependenciesToVectors")]
        private static extern void ExtractModelWithDependenciesToVectors(
            [MarshalAs(UnmanagedType.BStr)] string text,
            [MarshalAs(UnmanagedType.BStr)] string modelName,
            int modelType,
            out IntPtr modelsPtr, out IntPtr subcktsPtr, out IntPtr paramsPtr, out IntPtr funcsPtr,
            out uint modelsNumber, out uint subcktsNumber, out uint paramsNumber, out uint funcsNumber);

        [DllImport(SimDataEngineDll, EntryPoint = "VerifyModel")]
        private static extern void VerifyModelNative([MarshalAs(UnmanagedType.BStr)] string modelText, out IntPtr errorsPtr, out uint errorsCount);

        /// <summary>
        /// The native side fills modelMap. SizeParamIndex 3 ties the array's length to schPinCount.
        /// </summary>
        [DllImport(SimDataEngineDll, EntryPoint = "TryMapSymbolWithModelText")]
        private static extern void TryMapSymbolWithModelTextNative(
            [MarshalAs(UnmanagedType.BStr)] string modelName,
            [MarshalAs(UnmanagedType.BStr)] string modelText,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.BStr)] string[] schPinNames,
            int schPinCount,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] int[] modelMap,
            out int spiceType);

        /// <summary>
        /// Here SizeParamIndex 1 ties modelMap's length to schPinCount, so the map has one slot per
        /// symbol pin.
        /// </summary>
        [DllImport(SimDataEngineDll, EntryPoint = "SmartPortMapping")]
        private static extern int SmartPortMappingNative(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.BStr)] string[] schPinNames,
            int schPinCount,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.BStr)] string[] modelPinNames,
            int modelPinCount,
            int spiceType,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] int[] modelMap);

        /// <summary>
        /// The named model with the models, subcircuits, parameters and functions it uses, one
        /// definition after another.
        /// </summary>
        public static string ExtractModelWithDependencies(string text, string modelName, int modelType)
        {
            try
            {
                ExtractModelWithDependenciesToVectors(text ?? string.Empty, modelName ?? string.Empty, modelType,
                    out var modelsPtr, out var subcktsPtr, out var paramsPtr, out var funcsPtr,
                    out var modelsNumber, out var subcktsNumber, out var paramsNumber, out var funcsNumber);
                // The parts are joined in a fixed order (models, subcircuits, parameters,
                // functions) with CRLF between them. One model and one subcircuit give
                // "model\r\nsubckt". No items give an empty string.
                var parts = new List<string>();
                parts.AddRange(GetStrings(modelsPtr, modelsNumber));
                parts.AddRange(GetStrings(subcktsPtr, subcktsNumber));
                parts.AddRange(GetStrings(paramsPtr, paramsNumber));
                parts.AddRange(GetStrings(funcsPtr, funcsNumber));
                return string.Join("\r\n", parts);
            }
            catch (DllNotFoundException)
            {
                return string.Empty;
            }
            catch (EntryPointNotFoundException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The outputs are preset, so when the engine can't be called the caller gets IntPtr.Zero
        /// and a count of zero. Reading the errors at the pointer is left to the caller.
        /// </summary>
        public static void VerifyModel(string modelText, out IntPtr errorsPtr, out uint errorsCount)
        {
            errorsPtr = IntPtr.Zero;
            errorsCount = 0;
            try
            {
                VerifyModelNative(modelText ?? string.Empty, out errorsPtr, out errorsCount);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        /// <summary>
        /// Maps the symbol pins to the pins of the model defined in the text: modelMap[i] is the
        /// model pin of symbol pin i. spiceType tells the kind of the model.
        /// </summary>
        public static void TryMapSymbolWithModelText(string modelName, string modelText, List<string> schPinNames, out List<int> modelMap, out int spiceType)
        {
            // These presets are what the caller gets when the engine can't be called: an empty map
            // and a spiceType of -1.
            modelMap = new List<int>();
            spiceType = -1;
            // The map has one slot per symbol pin and starts at zero.
            var map = new int[schPinNames.Count];
            try
            {
                TryMapSymbolWithModelTextNative(modelName ?? string.Empty, modelText ?? string.Empty, schPinNames.ToArray(), schPinNames.Count, map, out spiceType);
                // The native call returns no status, so whatever it wrote becomes the map, with
                // zero in any slot it left untouched.
                modelMap.AddRange(map);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        /// <summary>
        /// Maps the symbol pins to the model pins by their names; 0 means a map was made.
        /// </summary>
        public static int SmartPortMapping(List<string> schPinNames, List<string> modelPinNames, int spiceType, out List<int> modelMap)
        {
            modelMap = new List<int>();
            var map = new int[schPinNames.Count];
            try
            {
                var result = SmartPortMappingNative(schPinNames.ToArray(), schPinNames.Count, modelPinNames.ToArray(), modelPinNames.Count, spiceType, map);
                // The map is kept only when the result is 0. Any other result still comes back,
                // with modelMap left empty.
                if (result == 0)
                {
                    modelMap.AddRange(map);
                }
                return result;
            }
            catch (DllNotFoundException)
            {
                // -1 is returned when the engine can't be called, and modelMap stays empty.
                return -1;
            }
            catch (EntryPointNotFoundException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Copies count pointer-sized entries out of the native array, then reads each entry as a
        /// null-terminated UTF-16 string.
        /// </summary>
        private static IEnumerable<string> GetStrings(IntPtr pointer, uint count)
        {
            var result = new List<string>();
            // A count of zero returns before the pointer is touched, so a zero pointer with no
            // items is handled.
            if (count == 0)
            {
                return result;
            }
            var pointers = new IntPtr[count];
            Marshal.Copy(pointer, pointers, 0, (int)count);
            foreach (var item in pointers)
            {
                result.Add(Marshal.PtrToStringUni(item));
            }
            return result;
        }
    }
}
