/*
 * Adds an ordered list of graphical objects to the code-only notification. Callers fill it with
 * AddObject, read it back by count and index, and can empty it with Clear.
 */
using System.Collections.Generic;
using SCHInterfaces;

namespace Melnotro.Har.Base.AssistantNotifications
{
	public class EditObjectListAssistantNotification : AssistantNotification, IEditObjectListNotification
	{
		private readonly List<IGraphicalObject> objectsList = new List<IGraphicalObject>();

		public EditObjectListAssistantNotification(int code): base(code)
		{
		}

		public int GetState_ObjectsCount() => this.objectsList.Count;

		/// <summary>
		/// The List indexer throws ArgumentOutOfRangeException for an index outside 0 to count
		/// minus one.
		/// </summary>
		public IGraphicalObject GetState_Object(int index) => this.objectsList[index];

		public void AddObject(IGraphicalObject argObject) => this.objectsList.Add(argObject);

		public void Clear() => this.objectsList.Clear();
	}
}
