using System;
using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.Contracts;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    /// <summary>
    /// Configurable update strategy.
    /// </summary>
    internal interface IUpdateStrategy
    {
        /// <summary>Gets a value indicating whether there are an update operation ongoing.</summary>
        bool UpdateInProgress { get; }

        /// <summary>Gets or sets current scope name. Under current scope name - data include update transactions..</summary>
        string CurrentScope { get; set; }

        /// <summary>Occurs when property value was updated.</summary>
        event EventHandler PropertyValueUpdated;

        /// <summary>Returns true if update is running by specified property.</summary>
        /// <param name="propId">Property id.</param>
        /// <returns>True if update is running by specified property.</returns>
        bool IsUpdatingProperty(Guid propId);

        /// <summary>Executes property update action.</summary>
        /// <typeparam name="TDataObject">IDataObject as type.</typeparam>
        /// <param name="dataObjects">Data objects list.</param>
        /// <param name="setter">Property setter.</param>
        /// <param name="propertyId">Property id.</param>
        /// <param name="analyticsPropName">Property name to use in analytics.</param>
        /// <param name="reportStartChanging">Indicates whether start modify should be reported after property value was updated.
        /// true means reporting modify start after property updated
        /// false means passed delegate will be executed in between start/finish modify activities.</param>
        void ExecuteUpdate<TDataObject>(IReadOnlyList<TDataObject> dataObjects, Action<TDataObject> setter, Guid propertyId, string analyticsPropName = null, bool reportStartChanging = true, bool suspendModify = false)
            where TDataObject : IDataObject;

        /// <summary>Executes property update action with suspend modify.</summary>
        /// <typeparam name="TDataObject">IDataObject as type.</typeparam>
        /// <param name="dataObjects">Data objects list.</param>
        /// <param name="setter">Property setter.</param>
        /// <param name="propertyId">Property id.</param>
        /// <param name="analyticsPropName">Property name to use in analytics.</param>
        /// <param name="reportStartChanging">Indicates whether start modify should be reported after property value was updated.
        /// true means reporting modify start after property updated
        /// false means passed delegate will be executed in between start/finish modify activities.</param>
        void ExecuteUpdateWithSuspendModify<TDataObject>(IReadOnlyList<TDataObject> dataObjects, Action<TDataObject> setter, Guid propertyId, string analyticsPropName, bool reportStartChanging = true)
            where TDataObject : IDataObject;
    }
}
