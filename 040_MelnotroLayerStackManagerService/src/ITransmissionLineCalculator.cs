/*
 * Declares per-line operations keyed by TransmissionLineId: two boolean suitability queries, a
 * void Recalculate, and a hook that receives the transaction context of a stackup data change.
 */
using Melnotro.LayerStackManager.Abstractions;
using Melnotro.LayerStackManager.Implementation;
using Melnotro.LayerStackManager.Implementation.DataModel;

namespace Melnotro.LayerStackManager.Services
{
    public interface ITransmissionLineCalculator
    {
        bool CanUseForSignal(TransmissionLineId transmissionLineId);
        bool CanUseForSignalPlating(TransmissionLineId transmissionLineId);
        void Recalculate(TransmissionLineId transmissionLineId);
        void PostProcessDataChanges(IStackupDataTransactionContext transactionContext);
    }
}
