/*
 * Merges the no-ERC markers attached to design objects into a single suppression rule and answers
 * whether a given violation falls under it. Create folds markers into either suppress-all or
 * deduplicated lists of error kinds and normalized connection-code pairs. And intersects two rules
 * and Or unites them. Empty stands for no markers at all and never suppresses, while Full
 * suppresses everything. Fields are readonly and the lists are not changed after construction, so
 * the shared Empty and Full instances and returned operands can be reused.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Verification;
using Workspace = RT_Workspace;

namespace Melnotro.Sch.Validation.CheckEngine
{
    public class NoErcsCollectiveInfo
    {
        /// <summary>
        /// This is the only instance built by the parameterless constructor, which is the only
        /// place that sets isFreeFromNoErcs to true.
        /// </summary>
        public static NoErcsCollectiveInfo Empty { get; } = new NoErcsCollectiveInfo();
        /// <summary>
        /// Full's empty lists are never read, because shouldSuppressAll is tested before them
        /// everywhere.
        /// </summary>
        public static NoErcsCollectiveInfo Full { get; } = new NoErcsCollectiveInfo(
            true,
            new List<Workspace.TErrorKind>(),
            new List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>>()
            );

        /// <summary>
        /// True only for Empty. Having no marker differs from having a marker that suppresses
        /// nothing: And treats it as absorbing, and Or treats it as neutral.
        /// </summary>
        private readonly bool isFreeFromNoErcs;
        private readonly bool shouldSuppressAll;
        private readonly List<Workspace.TErrorKind> errorKindsToSuppress;
        private readonly List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>> connectionPairsToSuppress;

        private NoErcsCollectiveInfo()
        {
            isFreeFromNoErcs = true;
            errorKindsToSuppress = new List<Workspace.TErrorKind>();
            connectionPairsToSuppress = new List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>>();
        }

        private NoErcsCollectiveInfo(
            bool shouldSuppressAll,
            List<Workspace.TErrorKind> errorKindsToSuppress,
            List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>> connectionPairsToSuppress
            )
        {
            this.shouldSuppressAll = shouldSuppressAll;
            this.errorKindsToSuppress = errorKindsToSuppress;
            this.connectionPairsToSuppress = connectionPairsToSuppress;
        }

        /// <summary>
        /// With no markers this returns Empty. The lists are created on the first marker, so a
        /// non-null list means at least one marker was seen.
        /// </summary>
        public static NoErcsCollectiveInfo Create(IEnumerable<NoErc> noErcs)
        {
            bool shouldSuppressAll = false;
            List<Workspace.TErrorKind> errorKindsToSuppress = null;
            List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>> connectionPairsToSuppress = null;

            foreach (NoErc noErc in noErcs)
            {
                if (errorKindsToSuppress == null)
                {
                    errorKindsToSuppress = new List<Workspace.TErrorKind>();
                    connectionPairsToSuppress = new List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>>();
                }

                // A suppress-all marker ends the loop and discards the lists gathered so far,
                // since they no longer matter.
                if (noErc.GetSuppressAll())
                {
                    shouldSuppressAll = true;
                    errorKindsToSuppress.Clear();
                    connectionPairsToSuppress.Clear();
                    break;
                }

                foreach (Workspace.TErrorKind errorKind in noErc.GetErrorKindSetToSuppress())
                {
                    if (!errorKindsToSuppress.Contains(errorKind))
                    {
                        errorKindsToSuppress.Add(errorKind);
                    }
                }

                // Pairs arrive as comma-separated entries of two codes joined by '_'. Entries
                // without exactly two parts, or with a code that does not parse, are ignored
                // without error.
                foreach (string connectionPairString in noErc.GetConnectionPairsToSuppress().Split(','))
                {
                    string[] pair = connectionPairString.Split('_');
                    if (pair.Length == 2
                        && BasicTypes.TryGetConnectionCode(pair[0], out Workspace.TConnectionCode connectionCode1)
                        && BasicTypes.TryGetConnectionCode(pair[1], out Workspace.TConnectionCode connectionCode2))
                    {
                        // Stores the smaller code first, so "A_B" and "B_A" collapse to one entry
                        // and match the normalized lookup in ShouldBeSuppressed.
                        var tuple = connectionCode1 <= connectionCode2 ?
                            Tuple.Create(connectionCode1, connectionCode2) :
                            Tuple.Create(connectionCode2, connectionCode1);
                        if (!connectionPairsToSuppress.Contains(tuple))
                        {
                            connectionPairsToSuppress.Add(tuple);
                        }
                    }
                }
            }

            return errorKindsToSuppress != null ?
                new NoErcsCollectiveInfo(shouldSuppressAll, errorKindsToSuppress, connectionPairsToSuppress) :
                Empty;
        }

        public static NoErcsCollectiveInfo And(NoErcsCollectiveInfo noErcsCollectiveInfo1, NoErcsCollectiveInfo noErcsCollectiveInfo2)
        {
            // If either side has no markers, the result has none and Empty is returned.
            if (noErcsCollectiveInfo1.isFreeFromNoErcs || noErcsCollectiveInfo2.isFreeFromNoErcs)
            {
                return Empty;
            }

            // Suppress-all on only one side leaves exactly the other side's suppressions.
            if (noErcsCollectiveInfo1.shouldSuppressAll && noErcsCollectiveInfo2.shouldSuppressAll)
            {
                return Full;
            }

            if (noErcsCollectiveInfo1.shouldSuppressAll)
            {
                // Returns the other operand instance itself, not a copy.
                return noErcsCollectiveInfo2;
            }

            if (noErcsCollectiveInfo2.shouldSuppressAll)
            {
                return noErcsCollectiveInfo1;
            }

            // The intersection keeps the order of the second operand's list; for example, kinds
            // {K1, K2} and {K2, K3} give {K2}.
            List<Workspace.TErrorKind> errorKindsToSuppress = new List<Workspace.TErrorKind>();
            foreach (Workspace.TErrorKind errorKind in noErcsCollectiveInfo2.errorKindsToSuppress)
            {
                if (noErcsCollectiveInfo1.errorKindsToSuppress.Contains(errorKind))
                {
                    errorKindsToSuppress.Add(errorKind);
                }
            }

            List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>> connectionPairsToSuppress = new List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>>();
            foreach (var pair in noErcsCollectiveInfo2.connectionPairsToSuppress)
            {
                if (noErcsCollectiveInfo1.connectionPairsToSuppress.Contains(pair))
                {
                    connectionPairsToSuppress.Add(pair);
                }
            }

            return new NoErcsCollectiveInfo(false, errorKindsToSuppress, connectionPairsToSuppress);
        }

        public static NoErcsCollectiveInfo Or(NoErcsCollectiveInfo noErcsCollectiveInfo1, NoErcsCollectiveInfo noErcsCollectiveInfo2)
        {
            // The result is Empty only when both sides lack markers. An Empty operand otherwise
            // adds empty lists, leaving the other side's suppressions.
            if (noErcsCollectiveInfo1.isFreeFromNoErcs && noErcsCollectiveInfo2.isFreeFromNoErcs)
            {
                return Empty;
            }

            // A suppress-all on either side makes the union suppress everything.
            if (noErcsCollectiveInfo1.shouldSuppressAll || noErcsCollectiveInfo2.shouldSuppressAll)
            {
                return Full;
            }

            // The union keeps the first list's order and appends the second list's new items.
            List<Workspace.TErrorKind> errorKindsToSuppress = new List<Workspace.TErrorKind>(noErcsCollectiveInfo1.errorKindsToSuppress);
            foreach (var errorKind in noErcsCollectiveInfo2.errorKindsToSuppress)
            {
                if (!errorKindsToSuppress.Contains(errorKind))
                {
                    errorKindsToSuppress.Add(errorKind);
                }
            }

            List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>> connectionPairsToSuppress = new List<Tuple<Workspace.TConnectionCode, Workspace.TConnectionCode>>(noErcsCollectiveInfo1.connectionPairsToSuppress);
            foreach (var pair in noErcsCollectiveInfo2.connectionPairsToSuppress)
            {
                if (!connectionPairsToSuppress.Contains(pair))
                {
                    connectionPairsToSuppress.Add(pair);
                }
            }

            return new NoErcsCollectiveInfo(false, errorKindsToSuppress, connectionPairsToSuppress);
        }

        public bool ShouldBeSuppressed(ISchViolation violation)
        {
            if (isFreeFromNoErcs)
            {
                return false;
            }

            if (shouldSuppressAll)
            {
                return true;
            }

            // Connection-matrix kinds are matched only by their normalized code pair, never by the
            // error-kind list, and all other kinds only by the error-kind list. If Code1 is
            // greater than Code2, the lookup uses (Code2, Code1).
            var errorKind = violation.ErrorKind;
            if (errorKind.OneOf(Workspace.Consts.cErrorKindSetUseConnectionMatrix))
            {
                var code1 = violation.Code1;
                var code2 = violation.Code2;
                var pair = code1 <= code2 ? Tuple.Create(code1, code2) : Tuple.Create(code2, code1);
                return connectionPairsToSuppress.Contains(pair);
            }
            else
            {
                return errorKindsToSuppress.Contains(errorKind);
            }
        }
    }
}
