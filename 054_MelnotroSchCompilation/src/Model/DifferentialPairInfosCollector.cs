/*
 * Groups signals that carry a differential-pair object into named pairs, sorting each one into a
 * positive, negative or ignored slot. DifferentialPairInfosCollector takes signals one at a time
 * through AssignToDifferentialPairInfo, derives a base name and a suffix pair for each, and files
 * it under a case-insensitive DifferentialPairKey. Each DifferentialPairInfo then decides through
 * AddSignal which slot the wrapped DifferentialPairInfoSignal takes. AnalyzeDifferentialPairs
 * prunes incomplete pairs filed under a custom suffix, and GetDifferentialPairInfos exposes
 * whatever pairs remain in the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Interfaces.WorkspaceManager;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Project = Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Compilation.Model
{
    /// <summary>
    /// Holds at most one positive and one negative signal of a pair, plus any surplus signals that
    /// could not be placed.
    /// </summary>
    public class DifferentialPairInfo
    {
        public string Name { get; }

        public DifferentialPairInfoSignal PositiveSignal { get; private set; }

        public DifferentialPairInfoSignal NegativeSignal { get; private set; }

        /// <summary>
        /// Signals displaced or rejected by AddSignal; nothing is ever moved back from here into a
        /// slot.
        /// </summary>
        private readonly List<DifferentialPairInfoSignal> ignoredSignals = new List<DifferentialPairInfoSignal>();

        public DifferentialPairInfo(string name)
        {
            Name = name;
        }

        public IReadOnlyList<DifferentialPairInfoSignal> GetIgnoredSignals() => ignoredSignals;

        /// <summary>
        /// A typed signal may replace a None-typed occupant of its own slot; the occupant then
        /// moves to the opposite slot if that is free, or is ignored otherwise. A None signal fills
        /// the positive slot first, then the negative. Example: adding None A, then Positive B,
        /// then Negative C leaves Positive B and Negative C, because B pushes A into the negative
        /// slot and C pushes A into the ignored list.
        /// </summary>
        public void AddSignal(DifferentialPairInfoSignal signal)
        {
            switch (signal.Type)
            {
                case TDiffPairNetType.Positive
                        when PositiveSignal == null || PositiveSignal.Type == TDiffPairNetType.None:

                    if (PositiveSignal != null)
                    {
                        if (NegativeSignal == null)
                        {
                            NegativeSignal = PositiveSignal;
                        }
                        else
                        {
                            ignoredSignals.Add(PositiveSignal);
                        }
                    }

                    PositiveSignal = signal;
                    break;
                case TDiffPairNetType.Negative
                        when NegativeSignal == null || NegativeSignal.Type == TDiffPairNetType.None:

                    if (NegativeSignal != null)
                    {
                        if (PositiveSignal == null)
                        {
                            PositiveSignal = NegativeSignal;
                        }
                        else
                        {
                            ignoredSignals.Add(NegativeSignal);
                        }
                    }

                    NegativeSignal = signal;
                    break;
                case TDiffPairNetType.None when PositiveSignal == null:
                    PositiveSignal = signal;
                    break;
                case TDiffPairNetType.None when NegativeSignal == null:
                    NegativeSignal = signal;
                    break;
                // Reached by a second positive or negative signal when that slot already holds a
                // typed signal, or by a None signal when both slots are filled.
                default:
                    ignoredSignals.Add(signal);
                    break;
            }
        }
    }

    public class DifferentialPairInfosCollector
    {
        /// <summary>
        /// Supplies suffix classification, the custom suffix pairs and the default suffix pair.
        /// </summary>
        private readonly DifferentialPairNameResolver differentialPairNameResolver;

        /// <summary>
        /// Filled by AssignToDifferentialPairInfo and pruned by AnalyzeDifferentialPairs.
        /// </summary>
        private readonly Dictionary<DifferentialPairKey, DifferentialPairInfo> differentialPairInfos =
            new Dictionary<DifferentialPairKey, DifferentialPairInfo>();

        public DifferentialPairInfosCollector(DifferentialPairNameResolver differentialPairNameResolver)
        {
            this.differentialPairNameResolver = differentialPairNameResolver;
        }

        /// <summary>
        /// A live view of the dictionary values, so later assignments or pruning show through it.
        /// </summary>
        public Dictionary<DifferentialPairKey, DifferentialPairInfo>.ValueCollection GetDifferentialPairInfos() =>
                differentialPairInfos.Values;

        public void AssignToDifferentialPairInfo(SignalInfo signal)
        {
            // Signals without any DifferentialPair object are skipped entirely.
            ObjectInfo diffPair = signal.Objects.FirstOrDefault(obj => obj.Value is DifferentialPair);

            if (diffPair != null)
            {
                string signalName;
                TDiffPairNetType signalType;
                string diffPairSuffix = signal.FullNameInfo.DiffPairSuffix;

                // With a suffix, the name is rebuilt through DefineFullName(false) and the suffix
                // decides the polarity; with an empty suffix, the full name becomes the pair name
                // and the signal is typed None.
                if (diffPairSuffix.Length != 0)
                {
                    signalName = signal.FullNameInfo.DefineFullName(false);
                    string signalDiffPairSuffix = signal.FullNameInfo.DiffPairSuffix;
                    signalType = differentialPairNameResolver.DefineSignalType(signalDiffPairSuffix);
                }
                else
                {
                    signalName = signal.FullNameInfo.FullName;
                    signalType = TDiffPairNetType.None;
                }

                // When no custom suffix pair matches, the default pair is used, so signals without
                // a suffix are keyed with the default suffix.
                Project.DifferentialPairSuffix signalDiffPairSuffix1 =
                        differentialPairNameResolver.FindCompatibleCustomSuffixPair(diffPairSuffix) ??
                        differentialPairNameResolver.DefaultDiffPairSuffix;

                var key = new DifferentialPairKey(signalName, signalDiffPairSuffix1);

                // The first signal under a key creates its DifferentialPairInfo, named after that
                // signal's base name.
                if (!differentialPairInfos.TryGetValue(key, out var differentialPairInfo))
                {
                    differentialPairInfo = new DifferentialPairInfo(signalName);
                    differentialPairInfos.Add(key, differentialPairInfo);
                }

                var signalInfoInDiffPair = new DifferentialPairInfoSignal(signal, signalType, diffPair);
                differentialPairInfo.AddSignal(signalInfoInDiffPair);
            }
        }

        public void AnalyzeDifferentialPairs()
        {
            // Pruning happens only under custom naming; otherwise every collected pair is kept.
            if (differentialPairNameResolver.CustomDiffPairNaming)
            {
                // Keys are gathered first and removed after the loop, because a Dictionary cannot
                // be changed while it is being enumerated.
                List<DifferentialPairKey> keysToDelete = new List<DifferentialPairKey>();

                foreach (KeyValuePair<DifferentialPairKey, DifferentialPairInfo> difPair in differentialPairInfos)
                {
                    // Pairs keyed with the default suffix are kept even when one of their slots is
                    // empty.
                    if (!difPair.Key.DiffPairSuffix.Equals(differentialPairNameResolver.DefaultDiffPairSuffix))
                    {
                        DifferentialPairInfoSignal positiveSignal = difPair.Value.PositiveSignal;
                        DifferentialPairInfoSignal negativeSignal = difPair.Value.NegativeSignal;

                        if (positiveSignal == null || negativeSignal == null)
                        {
                            keysToDelete.Add(difPair.Key);
                        }
                    }
                }

                keysToDelete.ForEach(dp => differentialPairInfos.Remove(dp));
            }
        }
    }

    /// <summary>
    /// Couples a signal with its polarity and the differential-pair object found on it.
    /// </summary>
    public class DifferentialPairInfoSignal
    {
        public readonly SignalInfo Info;
        public readonly TDiffPairNetType Type;
        public readonly ObjectInfo DiffPair;

        public DifferentialPairInfoSignal(SignalInfo info, TDiffPairNetType type, ObjectInfo diffPair)
        {
            Info = info;
            Type = type;
            DiffPair = diffPair;
        }
    }

    /// <summary>
    /// Compares the pair name and both suffix strings case-insensitively, so name "CLK" with
    /// suffixes "_P"/"_N" matches "clk" with "_p"/"_n".
    /// </summary>
    public class DifferentialPairKey : IEquatable<DifferentialPairKey>
    {
        public string DiffPairName { get; }
        public Project.DifferentialPairSuffix DiffPairSuffix { get; }

        public DifferentialPairKey(string diffPairName, Project.DifferentialPairSuffix diffPairSuffix)
        {
            DiffPairName = diffPairName;
            DiffPairSuffix = diffPairSuffix;
        }

        #region Implementation of IEquatable<DifferentialPairKey>

        public bool Equals(DifferentialPairKey other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(DiffPairName, other.DiffPairName, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(DiffPairSuffix.Positive, other.DiffPairSuffix.Positive,
                           StringComparison.OrdinalIgnoreCase)
                   && string.Equals(DiffPairSuffix.Negative, other.DiffPairSuffix.Negative,
                           StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DifferentialPairKey);
        }

        /// <summary>
        /// Uses the same OrdinalIgnoreCase comparer as Equals, so keys that differ only in case
        /// hash alike; overflow wraps under unchecked.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = StringComparer.OrdinalIgnoreCase.GetHashCode(DiffPairName);
                hashCode = (hashCode * 397) ^
                           StringComparer.OrdinalIgnoreCase.GetHashCode(DiffPairSuffix.Positive);
                hashCode = (hashCode * 397) ^
                           StringComparer.OrdinalIgnoreCase.GetHashCode(DiffPairSuffix.Negative);
                return hashCode;
            }
        }

        #endregion
    }
}
