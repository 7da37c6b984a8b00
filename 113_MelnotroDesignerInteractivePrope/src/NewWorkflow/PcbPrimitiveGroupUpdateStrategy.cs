/*
 * Runs a property setter over a group of data objects inside an analytics measurement scope and a
 * group update scope. It also tracks which property IDs are being written, so callers can ask
 * whether an update is under way. A per-property counter lets the same property be updated in
 * nested or reentrant calls. Each call increments the counter before the work and decrements it in
 * a finally block, so the ID stays registered until the outermost call ends, even when a setter
 * throws.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal class PcbPrimitiveGroupUpdateStrategy(IAnalyticsService analyticsService) : IUpdateStrategy
{
    /// <summary>
    /// Passes null for the analytics service, which is then handed to every MeasureAnalyticsScope
    /// this instance creates.
    /// </summary>
    public PcbPrimitiveGroupUpdateStrategy() : this(null!)
    { }

    /// <summary>
    /// Maps a property ID to its current nesting depth; an entry exists only while its count is
    /// above zero.
    /// </summary>
    private readonly Dictionary<Guid, int> updatingProperties = [];

    public string? CurrentScope { get; set; }
    public event EventHandler? PropertyValueUpdated;
    
    public bool UpdateInProgress => updatingProperties.Any();

    public bool IsUpdatingProperty(Guid propId) => updatingProperties.ContainsKey(propId);

    public void ExecuteUpdate<TDataObject>(IReadOnlyList<TDataObject> dataObjects, Action<TDataObject> setter, Guid propertyId, string analyticsPropName = null, bool reportStartChanging = true, bool suspendModify = false)
        where TDataObject : IDataObject
    {
        ExecuteUpdateCore(dataObjects, setter, propertyId, suspendModify, analyticsPropName, reportStartChanging);
    }

    public void ExecuteUpdateWithSuspendModify<TDataObject>(IReadOnlyList<TDataObject> dataObjects, Action<TDataObject> setter, Guid propertyId, string analyticsPropName, bool reportStartChanging = true)
        where TDataObject : IDataObject
    {
        // Identical to ExecuteUpdate except that suspend is always passed as true.
        ExecuteUpdateCore(dataObjects, setter, propertyId, true, analyticsPropName, reportStartChanging);
    }

    private void EnterUpdatePropertyScope(Guid propId)
    {
        if (!updatingProperties.ContainsKey(propId))
            updatingProperties[propId] = 0;

        // For example, two nested updates of one property raise its count to 2, and the first exit
        // drops it to 1 while IsUpdatingProperty stays true.
        updatingProperties[propId]++;
    }

    private void ExitUpdatePropertyScope(Guid propId)
    {
        updatingProperties[propId]--;
        if (updatingProperties[propId] == 0)
        {
            // Removing the entry at zero keeps UpdateInProgress correct, since it only checks
            // whether any entry exists.
            updatingProperties.Remove(propId);
        }
    }

    private void ExecuteUpdateCore<TDataObject>(IReadOnlyList<TDataObject> dataObjects, Action<TDataObject> setter, Guid propertyId, bool suspend, string analyticsPropName, bool reportStartChanging)
        where TDataObject : IDataObject
    {
        EnterUpdatePropertyScope(propertyId);
        try
        {
            using (new MeasureAnalyticsScope(analyticsService, CurrentScope, analyticsPropName, reportStartChanging))
            using (var group = new GroupUpdateScope<TDataObject>(dataObjects, suspend))
            {
                foreach (var dataObj in group.DataObjects)
                {
                    setter(dataObj);
                }

                // Raised once per batch, with a null sender, after every setter has run but before
                // either scope is disposed.
                PropertyValueUpdated?.Invoke(null, EventArgs.Empty);
            }
        }
        finally
        {
            // Runs even if a setter or scope throws, so a failed update does not leave the
            // property marked as updating.
            ExitUpdatePropertyScope(propertyId);
        }
    }
}
