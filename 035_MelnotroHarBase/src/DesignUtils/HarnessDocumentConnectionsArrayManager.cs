/*
 * Keeps a harness document's connection points, indexed both by location and by owning object, and
 * publishes per-location summaries to the owning data document. Changes happen inside a changing
 * process. InitChangingProcess creates ChangedConnectionsMap for subclasses to fill, and
 * RemoveConnectionsByOwnerObjectId drops an object's stored entries. FinishChangingProcess merges
 * the changes, publishes them and ends the process; outside a process, removal does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Har.Base.Design;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
using SCHInterfaces;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Har.Base.DesignUtils
{
	public abstract class HarnessDocumentConnectionsArrayManager : IHarnessDocumentConnectionsArrayManager
	{
		private HarnessDocument Document { get; }
		/// <summary>
		/// Non-null only between InitChangingProcess and FinishChangingProcess; InChangingProcess
		/// tests exactly this.
		/// </summary>
		protected MultiMap<Layer2Id, ConnectionInfo> ChangedConnectionsMap { get; private set; }
		private MultiMap<Point, ConnectionInfo> ConnectionsInLocationMap { get; } = new MultiMap<Point, ConnectionInfo>();

		private MultiMap<Layer2Id, ConnectionInfo> ObjectIdToOwnedConnectionsMap { get; } =
			new MultiMap<Layer2Id, ConnectionInfo>();

		protected HarnessDocumentConnectionsArrayManager(HarnessDocument document)
		{
			Document = document;
		}

		public void InitChangingProcess()
		{
			ChangedConnectionsMap = new MultiMap<Layer2Id, ConnectionInfo>();
		}

		public void RemoveConnectionsByOwnerObjectId(Layer2Id ownerObjectId)
		{
			// Ignored outside a changing process, or for an object with no stored connections.
			if (!InChangingProcess() ||
				!ObjectIdToOwnedConnectionsMap.TryRemove(ownerObjectId, out var connections)) return;

			foreach (var connection in connections)
			{
				// Removes only this connection from its location entry, so other connections at
				// the same point remain.
				ConnectionsInLocationMap.Remove(connection.Location, connection);
			}
		}

		public void FinishChangingProcess()
		{
			if (!InChangingProcess()) return;
			// The internal maps are merged before publishing, so the published counts already
			// include this process's changes.
			PopulateChangesInternally();
			PopulateChangesExternally();
			ChangedConnectionsMap = null;
		}

		protected bool InChangingProcess() => ChangedConnectionsMap != null;

		private void PopulateChangesInternally()
		{
			var changedConnections = ChangedConnectionsMap.Values.SelectMany(changedConnection => changedConnection);
			foreach (var changedConnection in changedConnections)
			{
				// A connection equal to one already stored at its location is skipped, so it is
				// also not added again to the owner index.
				if (!ConnectionsInLocationMap.AddIfNotExists(changedConnection.Location, changedConnection, out _)) continue;
				ObjectIdToOwnedConnectionsMap.Add(changedConnection.OwnerObjectId, changedConnection);
			}
		}

		private void PopulateChangesExternally()
		{
			// Nothing is published unless the data document's owner is an IUniversalDocument.
			if (!(((ISchDataObject)Document.DataObject).GetOwner() is IUniversalDocument schDocumentEx)) return;

			// Every stored location is published, not only changed ones: one entry per point with
			// its connection count and largest size, and ForceRender false. For example, two
			// connections at one point give count 2 and the greater of their two sizes.
			var connectionsInfos = new List<(TLocation Location, int Count, TSize Size, bool ForceRender)>();
			foreach (var connectionLocation in ConnectionsInLocationMap.Keys)
			{
				var location = connectionLocation.ToLocation();
				var connectionsInLocation = ConnectionsInLocationMap[connectionLocation];
				var numConnectionsInLocation = connectionsInLocation.Count;
				var maxSize = (TSize)0;
				foreach (var connection in connectionsInLocation)
				{
					if (connection.Size > maxSize) maxSize = connection.Size;
				}
				connectionsInfos.Add((location, numConnectionsInLocation, maxSize, false));
			}
			((IConnectionsArrayExt)schDocumentEx.GetState_HarnessWireConnections()).UpdateConnections(connectionsInfos);
		}

		public void ClearInternalArray()
		{
			// ChangedConnectionsMap is left as is, so an open changing process stays open.
			ConnectionsInLocationMap.Clear();
			ObjectIdToOwnedConnectionsMap.Clear();
		}
	}
}
