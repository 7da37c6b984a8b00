/*
 * Lets a proxy report pending changes, send and then clear them, clear them with or without
 * cancellation, and mark when they are being applied.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
public interface IAccumulateChangesProxyDataObject : IDataObject
{
    bool HasAccumulatedChanges();

    void SendChangesAndClear();

    void ClearChanges(bool fromCancellation);

    void SetApplyingAccumulationChanges();
    void UnsetApplyingAccumulationChanges();
}
