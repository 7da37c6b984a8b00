/*
 * Builds, once per process, the registry of file-format compatibility entries known to this build.
 * The static constructor calls Populate, which adds one fixed entry plus others gated by feature
 * flags. Add sorts each entry into a backward or forward list by its type. Backward entries are
 * serialized, joined and packed into ImplementedFileVersionInfo, while the forward list is exposed
 * as CompatibilityData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Base.Utils;
using RT_ProductFeatureInterfaces;

namespace Melnotro.Sch.Core.FileVersionInfo
{
    public static class FileVersionInfo
    {
        private static readonly List<CompatibilityData> ForwardCompatibility;
        private static readonly List<CompatibilityData> BackwardCompatibility;
        /// <summary>
        /// GUIDs must be unique across both lists, not just within one.
        /// </summary>
        private static readonly HashSet<Guid> Guids;
        private static string implementedFileVersionInfos;
        public static IReadOnlyList<CompatibilityData> CompatibilityData => ForwardCompatibility;

        public static string ImplementedFileVersionInfo => GetImplementedFileVersionInfo();

        static FileVersionInfo()
        {
            ForwardCompatibility = new List<CompatibilityData>();
            BackwardCompatibility = new List<CompatibilityData>();
            Guids = new HashSet<Guid>();
            Populate();
        }

        private static string GetImplementedFileVersionInfo()
        {
            // The packed string is cached after the first non-empty result; an empty result would
            // be rebuilt on every call.
            if (!string.IsNullOrEmpty(implementedFileVersionInfos))
            {
                return implementedFileVersionInfos;
            }

            // An entry's ToString must not contain the item separator, because
            // FileVersionInfoManager splits on it to rebuild entries.
            string[] data = BackwardCompatibility.Select(c => c.ToString()).ToArray();
            implementedFileVersionInfos = FileVersionInfoUtils.Pack(string.Join(FileVersionInfoUtils.ItemSeparator, data));
            return implementedFileVersionInfos;
        }

        private static void Add(string guid, int minorVersion, string releaseVersion, CompatibilityType compatibilityType, string message)
        {
            // Either exception escapes the static constructor, so a malformed or repeated GUID
            // makes the class fail with TypeInitializationException on first use.
            if (!Guid.TryParse(guid, out var internalGuid))
            {
                throw new System.IO.InvalidDataException($"Invalid GUID format [{guid}]");
            }

            if (Guids.Contains(internalGuid))
            {
                throw new System.IO.InvalidDataException($"Compatibility with duplicated GUID value [{guid}]");
            }

            Guids.Add(internalGuid);
            var data = new CompatibilityData(internalGuid, minorVersion, releaseVersion, compatibilityType, message);
            var compatibility = compatibilityType == CompatibilityType.BackwardCompatibility ? BackwardCompatibility : ForwardCompatibility;
            compatibility.Add(data);
        }

        private static void Populate()
        {
            // Feature flags are read once, when the class is first touched, so later flag changes
            // do not alter the registered entries.
            var featureFlags = IoCProvider.Resolve<ISchematicFeatures>();
            Add("{8EACD639-B9A5-4BA5-B569-98C751E249BC}", 3, "21.9.0", CompatibilityType.BackwardCompatibility,
                "Internal Pull Up/Down resistor in components are not supported in this version.");

            if (featureFlags.CustomNamesForMultifunctionalPins())
            {
                Add("{6D666AF1-A54D-421C-B54D-A686006B24A6}", 1, "21.9.0", CompatibilityType.BackwardCompatibility,
                    "Custom names for multifunctional pins are not supported in this version.");
            }

            if (featureFlags.CustomDiffPairNaming())
            {
                Add("{89808370-8831-11EC-A8A3-0242AC120002}", 4, "22.3.0", CompatibilityType.BackwardCompatibility,
                    "Custom diff pair suffixes are not supported in this version.");
            }
        }
    }
}
