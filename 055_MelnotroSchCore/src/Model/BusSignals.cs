using System;
using System.Collections.Generic;
using System.Globalization;

namespace Melnotro.Sch.Core.Model
{
    /// <summary>
    /// The signals a name stands for: a bus name such as "D[0..7]" stands for D0 to D7 in the
    /// written order; any other name stands for itself. Names compare without case.
    /// </summary>
    public sealed class BusSignals : IEquatable<BusSignals>
    {
        private const string RangeOperator = "..";

        private BusSignals(string rawText, string busPrefix, int firstSignalIdx, int lastSignalIdx, bool isBus)
        {
            RawText = rawText ?? string.Empty;
            BusPrefix = busPrefix ?? string.Empty;
            FirstSignalIdx = firstSignalIdx;
            LastSignalIdx = lastSignalIdx;
            isBusSignalsLabel = isBus;
        }

        private readonly bool isBusSignalsLabel;

        public string RawText { get; }

        /// <summary>
        /// The text before '[' of a bus name; empty for other names.
        /// </summary>
        public string BusPrefix { get; }

        public int FirstSignalIdx { get; }

        public int LastSignalIdx { get; }

        /// <summary>
        /// Parses the text; a text that is no valid bus name makes a single-signal name.
        /// </summary>
        public static BusSignals Create(string text)
        {
            TryParse(text, out BusSignals signals);
            return signals;
        }

        public static BusSignals CreateFromNonBusLabel(string text)
        {
            return new BusSignals(text, string.Empty, 0, 0, false);
        }

        public static BusSignalParseResult TryParse(string text, out BusSignals signals)
        {
            signals = CreateFromNonBusLabel(text);
            text = text ?? string.Empty;
            int left = text.IndexOf('[');
            int right = text.IndexOf(']');
            if (left < 0 && right < 0)
                return BusSignalParseResult.eFailureNotABusSignal;
            if (left < 0 || right < left)
                return BusSignalParseResult.eFailureLeftBracketMissing;
            if (right < 0)
                return BusSignalParseResult.eFailureRightBracketMissing;

            string range = text.Substring(left + 1, right - left - 1);
            int op = range.IndexOf(RangeOperator, StringComparison.Ordinal);
            if (op < 0)
                return BusSignalParseResult.eFailureRangeOperatorMissing;

            string first = range.Substring(0, op).Trim();
            string last = range.Substring(op + RangeOperator.Length).Trim();
            if (first.Length == 0)
                return BusSignalParseResult.eFailureEmptyLeftRangeString;
            if (!int.TryParse(first, NumberStyles.None, CultureInfo.InvariantCulture, out int firstIdx))
                return BusSignalParseResult.eFailureNegativeLeftRange;
            if (last.Length == 0)
                return BusSignalParseResult.eFailureEmptyRightRangeString;
            if (!int.TryParse(last, NumberStyles.None, CultureInfo.InvariantCulture, out int lastIdx))
                return BusSignalParseResult.eFailureNegativeRightRange;

            signals = new BusSignals(text, text.Substring(0, left), firstIdx, lastIdx, true);
            return right == text.Length - 1
                ? BusSignalParseResult.eSuccess
                : BusSignalParseResult.eSuccessRightBracketIsNotLastChar;
        }

        public bool IsBusSignalsLabel()
        {
            return isBusSignalsLabel;
        }

        public int Count() => isBusSignalsLabel ? Math.Abs(LastSignalIdx - FirstSignalIdx) + 1 : 1;

        /// <summary>
        /// Generic for a name that is no bus range; a range is forward when written low index first.
        /// </summary>
        public Rt_Util.TBusKind BusKind => !isBusSignalsLabel ? Rt_Util.TBusKind.Generic
            : FirstSignalIdx <= LastSignalIdx ? Rt_Util.TBusKind.Forward : Rt_Util.TBusKind.Reverse;

        /// <summary>
        /// The lower of the two range ends.
        /// </summary>
        public int GetOffset()
        {
            return Math.Min(FirstSignalIdx, LastSignalIdx);
        }

        public bool IsIndexInRange(int index)
        {
            return index >= GetOffset() && index <= Math.Max(FirstSignalIdx, LastSignalIdx);
        }

        /// <summary>
        /// Signal names in the written order: "D[2..0]" gives D2, D1, D0.
        /// </summary>
        public IEnumerable<string> GetSignals()
        {
            if (!isBusSignalsLabel)
            {
                yield return RawText;
                yield break;
            }

            int step = LastSignalIdx >= FirstSignalIdx ? 1 : -1;
            for (int i = FirstSignalIdx; ; i += step)
            {
                yield return GetSignalName(i);
                if (i == LastSignalIdx)
                    break;
            }
        }

        public string GetSignalName(int index)
        {
            return BusPrefix + index.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The bus index named by the signal (e.g. 3 for "D3" in "D[0..7]"), or -1 when it is no
        /// signal of this bus.
        /// </summary>
        public int GetSignalIdx(string signalName)
        {
            return CheckIfContains(signalName, out int index) == BusSignalsContentCheckResult.eIsBusSignal ? index : -1;
        }

        public BusSignalsContentCheckResult CheckIfContains(string signalName)
        {
            return CheckIfContains(signalName, out _);
        }

        private BusSignalsContentCheckResult CheckIfContains(string signalName, out int index)
        {
            index = -1;
            signalName = signalName ?? string.Empty;
            if (BusPrefix.Length == 0)
                return BusSignalsContentCheckResult.eEmptyPrefix;
            if (!signalName.StartsWith(BusPrefix, StringComparison.OrdinalIgnoreCase))
                return BusSignalsContentCheckResult.eBusPrefixDoesNotMatch;
            string indexText = signalName.Substring(BusPrefix.Length);
            if (indexText.Length == 0)
                return BusSignalsContentCheckResult.eEmptyIndex;
            if (!int.TryParse(indexText, NumberStyles.None, CultureInfo.InvariantCulture, out index))
                return BusSignalsContentCheckResult.eInvalidIndexFormat;
            return IsIndexInRange(index) ? BusSignalsContentCheckResult.eIsBusSignal : BusSignalsContentCheckResult.eIndexOutOfRange;
        }

        public bool Equals(BusSignals other)
        {
            return other != null && string.Equals(RawText, other.RawText, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is BusSignals other && Equals(other);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(RawText ?? string.Empty);
        }

        public override string ToString()
        {
            return RawText;
        }
    }
}
