/*
 * Recognises differential pair signal names by their suffix and classifies a suffix as the
 * positive or negative side. The built-in _P/_N pair is recognised whatever the settings. The
 * configured custom pairs count only when the schematic feature flag, read once when the instance
 * is created, is on. The custom suffixes are copied into two case-insensitive sets lazily, on the
 * first lookup that needs them, and reused afterwards.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Model;
using RT_ProductFeatureInterfaces;
using System;
using System.Collections.Generic;
using Melnotro.Edp.Interfaces.WorkspaceManager;

namespace Melnotro.Sch.SignalCreator.ProjectUtils
{
    public class DifferentialPairNameResolver
    {
        private readonly IReadOnlyList<DifferentialPairSuffix> diffPairSuffixes;
        /// <summary>
        /// Filled by Init from the Positive and Negative members of diffPairSuffixes; duplicates
        /// collapse and matching ignores case.
        /// </summary>
        private readonly HashSet<string> positiveSuffixes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> negativeSuffixes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool initialized;

        public DifferentialPairSuffix DefaultDiffPairSuffix { get; } = new DifferentialPairSuffix("_P", "_N");
        public bool CustomDiffPairNaming { get; } = IoCProvider.Resolve<ISchematicFeatures>().CustomDiffPairNaming();

        public DifferentialPairNameResolver(IReadOnlyList<DifferentialPairSuffix> diffPairSuffixes)
        {
            this.diffPairSuffixes = diffPairSuffixes;
        }

        public bool TryParseSignalNameAsDiffPair(string signalName, out DifferentialPairNameInfo diffPairNameInfo)
        {
            // Only the text from the last underscore onward is treated as the suffix. For example,
            // CLK_P gives base CLK and suffix _P, while DATA_P_0 gives suffix _0 and fails unless
            // _0 is configured. A name with no underscore fails.
            var foundSuffixPosition = signalName.LastIndexOf('_');

            if (foundSuffixPosition > -1)
            {
                var foundSuffix = signalName.Substring(foundSuffixPosition);

                if (IsDefaultSuffix(foundSuffix) || IsCustomSuffix(foundSuffix))
                {
                    var assumedBaseName = signalName.Substring(0, signalName.Length - foundSuffix.Length);
                    diffPairNameInfo = new DifferentialPairNameInfo(assumedBaseName, foundSuffix);
                    return true;
                }
            }

            diffPairNameInfo = DifferentialPairNameInfo.Empty;
            return false;
        }

        public DifferentialPairSuffix FindCompatibleCustomSuffixPair(string suffix)
        {
            if (CustomDiffPairNaming)
            {
                // Scans the configured list directly, without Init; the first pair with either
                // side matching (ignoring case) wins. Null means the flag is off or nothing
                // matched.
                foreach (var diffPairSuffix in diffPairSuffixes)
                {
                    if (diffPairSuffix.Positive.Equals(suffix, StringComparison.OrdinalIgnoreCase) ||
                        diffPairSuffix.Negative.Equals(suffix, StringComparison.OrdinalIgnoreCase))
                    {
                        return diffPairSuffix;
                    }
                }
            }

            return null;
        }

        public TDiffPairNetType DefineSignalType(string suffix)
        {
            if (CustomDiffPairNaming)
            {
                Init();

                // Custom sets are checked before the defaults, so a custom pair that reuses _P or
                // _N decides which side that suffix is.
                if (positiveSuffixes.Contains(suffix))
                {
                    return TDiffPairNetType.NetTypeP;
                }

                if (negativeSuffixes.Contains(suffix))
                {
                    return TDiffPairNetType.NetTypeN;
                }
            }

            if ("_P".Equals(suffix, StringComparison.OrdinalIgnoreCase))
            {
                return TDiffPairNetType.NetTypeP;
            }

            if ("_N".Equals(suffix, StringComparison.OrdinalIgnoreCase))
            {
                return TDiffPairNetType.NetTypeN;
            }

            return TDiffPairNetType.NetTypeNone;
        }

        private bool IsDefaultSuffix(string suffix)
        {
            return "_P".Equals(suffix, StringComparison.OrdinalIgnoreCase) ||
                   "_N".Equals(suffix, StringComparison.OrdinalIgnoreCase);
        }

        private bool IsCustomSuffix(string suffix)
        {
            if (CustomDiffPairNaming)
            {
                Init();
                return positiveSuffixes.Contains(suffix) || negativeSuffixes.Contains(suffix);
            }

            return false;
        }

        private void Init()
        {
            // The initialized flag makes the set-building run only once; later changes to the list
            // are not picked up.
            if (!initialized)
            {
                foreach (var diffPairSuffix in diffPairSuffixes)
                {
                    positiveSuffixes.Add(diffPairSuffix.Positive);
                    negativeSuffixes.Add(diffPairSuffix.Negative);
                }

                initialized = true;
            }
        }
    }
}
