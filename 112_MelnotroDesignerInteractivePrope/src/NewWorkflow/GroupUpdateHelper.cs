using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;

/// <summary>
/// Provides helper methods for managing group updates on data objects.
/// </summary>
public static class GroupUpdateHelper
{
	/// <summary>
	/// Begins an update operation for the specified data objects.
	/// </summary>
	/// <typeparam name="TDataObject"> Type of the data object, which must implement IDataObject. </typeparam>
	/// <param name="dataObjects"> List of data objects to begin updating. </param>
	/// <param name="suspend"> If true, suspends modifications on PcbDataObjects during groupUpdate </param>
	public static void BeginUpdate<TDataObject>(IReadOnlyList<TDataObject> dataObjects, bool suspend)
		where TDataObject : IDataObject
	{
		// First step - call BeginGroupUpdate() on the first data object
		dataObjects.First().BeginGroupUpdate();

		// Continue group update for polygon pour data object - required for polygon pours only
		dataObjects.OfType<PcbPolygonPourDataObject>().FirstOrDefault()?.PolygonPourBeginGroupUpdate();

		// Second step - call BeginUpdate() on all data objects
		foreach (var dataObject in dataObjects)
		{
			// Runs only after BeginGroupUpdate on the first object, and EndUpdate mirrors this
			// order in reverse; an empty list throws from First() before any object is touched.
			dataObject.BeginUpdate();

			// Only BasePcbDataObject instances are suspended; other data objects are skipped
			// without error.
			if (suspend)
				(dataObject as BasePcbDataObject)?.BeginSuspendModify();
		}
	}

	/// <summary>
	/// Ends an update operation for the specified data objects.
	/// </summary>
	/// <typeparam name="TDataObject"> Type of the data object, which must implement IDataObject. </typeparam>
	/// <param name="dataObjects"> List of data objects to end updating. </param>
	/// <param name="suspend"> Enables "EndSuspendModify()" on PcbDataObjects after groupUpdate </param>
	public static void EndUpdate<TDataObject>(IReadOnlyList<TDataObject> dataObjects, bool suspend)
		where TDataObject : IDataObject
	{
		// First step - call EndUpdate() on all data objects
		foreach (var dataObject in dataObjects)
		{
			// Every object ends its own update before the group update closes on the first object,
			// the reverse of BeginUpdate.
			dataObject.EndUpdate();

			// Must receive the same suspend value given to BeginUpdate, or suspend calls on the
			// objects will not pair up.
			if (suspend)
				(dataObject as BasePcbDataObject)?.EndSuspendModify();
		}

		// Second step - call EndGroupUpdate() on the first data object
		dataObjects.First().EndGroupUpdate();

		// Continue group update for polygon pour data object - required for polygon pours only
		dataObjects.OfType<PcbPolygonPourDataObject>().FirstOrDefault()?.PolygonPourEndGroupUpdate();
	}
}

/// <summary>
/// Implements IDisposable pattern for BeginUpdate() and EndUpdate() methods of data objects and calls them in appropriate moments on performing "using" scope.
/// </summary>
/// <typeparam name="TDataObject"> Type of the data object, which must implement IDataObject. </typeparam>
public class GroupUpdateScope<TDataObject> : IDisposable
	where TDataObject : IDataObject
{
	/// <summary>
	/// Kept so Dispose resumes modifications only if the constructor suspended them.
	/// </summary>
	private readonly bool _suspend;
	/// <summary>
	/// Gets the list of data objects associated with the group update scope.
	/// </summary>
	public IReadOnlyList<TDataObject> DataObjects { get; }

	public GroupUpdateScope(IEnumerable<TDataObject> dataObjects, bool suspend)
	{
		_suspend = suspend;
		// A snapshot is taken so that Dispose ends the update on exactly the objects begun here,
		// even if the source sequence changes later.
		DataObjects = dataObjects.ToArray();

		GroupUpdateHelper.BeginUpdate(DataObjects, suspend);
	}

	public void Dispose()
	{
		GroupUpdateHelper.EndUpdate(DataObjects, _suspend);
	}
}
