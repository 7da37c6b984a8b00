using System;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Buses;

using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Buses
{
    /// <summary>
    /// Checks for bus range syntax errors on connection items.
    /// </summary>
    // Corresponds to RT_Erc.MF_ErcCheckFields.
    public class BusRangeSyntaxCheck : MultipleNetViolationCheckBase
    {
        // Corresponds to RT_Erc.MF_ErcInit for TYPE_TEST_BUS_RANGE_SYNTAX.
        // Corresponds to RT_Erc.MF_ErcCheckFields where return value is used by its caller MF_ErcCheckBusFields.

        public BusRangeSyntaxCheck(
            Action<BaseViolation, NoErcsCollectiveInfo> violationReporter) : base(violationReporter)
        {
        }

        // Corresponds to MO_CanContainBusRange.
        private bool IsOfAllowedNetItemType() => true;

        /// <summary>
        /// Every connection item is parsed, because a name with no range is legal.
        /// </summary>
        public override void CheckNetItem<T>(
            T connectionItem,
            SuppressionProvider suppressionProvider)
        {
            switch (BusSignals.TryParse(connectionItem.GetName(), out BusSignals _))
            {
                // A clean parse, or a name with no range at all, needs no report.
                case BusSignalParseResult.eSuccess:
                case BusSignalParseResult.eFailureNotABusSignal:
                    // Passed.
                    return;
                // Structural parse failures are reported as range syntax errors.
                case BusSignalParseResult.eFailureLeftBracketMissing:
                case BusSignalParseResult.eFailureRightBracketMissing:
                case BusSignalParseResult.eFailureRangeOperatorMissing:
                case BusSignalParseResult.eFailureEmptyLeftRangeString:
                case BusSignalParseResult.eFailureEmptyRightRangeString:
                case BusSignalParseResult.eSuccessRightBracketIsNotLastChar:
                    AddViolation(
                        new RangeSyntaxError<T>(TErrorKind.TYPE_TEST_BUS_RANGE_SYNTAX, connectionItem),
                        suppressionProvider.GetNoErcsCollectiveInfo(connectionItem));
                    break;
                // A range end that is no index (negative or not a number) is reported as an
                // illegal value instead of a syntax error.
                case BusSignalParseResult.eFailureNegativeLeftRange:
                case BusSignalParseResult.eFailureNegativeRightRange:
                    AddViolation(
                        new IllegalBusRangeValue<T>(TErrorKind.TYPE_TEST_ILLEGAL_BUS_RANGE_VALUE, connectionItem),
                        suppressionProvider.GetNoErcsCollectiveInfo(connectionItem));
                    break;
            }

            // IsOfAllowedNetItemType always returns true, so this branch never reports.
            if (!IsOfAllowedNetItemType())
            {
                AddViolation(
                    new IllegalBusDefinition<T>(TErrorKind.TYPE_TEST_ILLEGAL_BUS_DEFINITION, connectionItem),
                    suppressionProvider.GetNoErcsCollectiveInfo(connectionItem));
            }
        }
    }
}
