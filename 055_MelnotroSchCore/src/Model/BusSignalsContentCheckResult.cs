/*
 * Enumerates outcomes of checking a bus signal's prefix and index; IndexDoesNotExist shares
 * eIndexOutOfRange's value.
 */
namespace Melnotro.Sch.Core.Model
{
    public enum BusSignalsContentCheckResult
    {
        eIsBusSignal,
        eEmptyPrefix,
        eEmptyIndex,
        eInvalidIndexFormat,
        eBusPrefixDoesNotMatch,
        eIndexOutOfRange,
        IndexDoesNotExist = eIndexOutOfRange
    }
}
