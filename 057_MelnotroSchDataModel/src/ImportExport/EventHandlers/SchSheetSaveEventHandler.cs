/*
 * Base for sheet save handlers. It supplies a helper that fills an event's vertex list with the
 * locations of the sheet's wire connections that qualify for an automatic junction.
 */
using Rt_Schematic;
using SCHInterfaces;
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
    public abstract class SchSheetSaveEventHandler : SchDataModelEventHandlerBase
    {
        protected SchSheetSaveEventHandler(bool provideStatus)
            : base(provideStatus)
        {
        }

        protected static bool HandleFillAutoJunctionListEvent( ISchDataFillAutoJunctionListEvent argEvent)
        {
            // Returns false unless the document object is owned by an ISheet and the event's list
            // exists. The list is only appended to, never cleared.
            ISchDataObject documentObject = argEvent?.GetDocumentObject();
            if (!(documentObject?.GetOwner() is ISheet owner))
                return false;
            ISchDataVertices list = argEvent.GetList();
            if (list == null)
                return false;
            IConnectionsArray wireConnections = owner.GetState_WireConnections();
            int connectionsCount = wireConnections.GetState_ConnectionsCount();
            for (int connectionIndex = 0; connectionIndex < connectionsCount; ++connectionIndex)
            {
                IConnection connection = wireConnections.GetState_Connection(connectionIndex);
                // A connection qualifies when its junction is not manual and more than two objects
                // meet there. For example, a connection with ObjectsCount 3 is added, and one with
                // 2 is not.
                if (!connection.GetState_IsManualJunction() && connection.GetState_ObjectsCount() > 2)
                    list.Add(connection.GetState_Location());
            }

            return true;
        }
    }
}
