/*
 * Enumerates bus signal parsing outcomes: two success forms, one of them marking text after the
 * right bracket, and a failure for each missing or invalid part.
 */
namespace Melnotro.Sch.Core.Model
{
    public enum BusSignalParseResult
    {
        eSuccess,
        eSuccessRightBracketIsNotLastChar,
        eFailureNotABusSignal,
        eFailureLeftBracketMissing,
        eFailureRightBracketMissing,
        eFailureRangeOperatorMissing,
        eFailureEmptyLeftRangeString,
        eFailureNegativeLeftRange,
        eFailureEmptyRightRangeString,
        eFailureNegativeRightRange
    }
}
