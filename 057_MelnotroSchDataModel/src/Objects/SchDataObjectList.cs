/*
 * Keeps data objects in insertion order behind the list interface, with each member passing
 * straight to a List, so indexes are zero-based and an index out of range throws
 * ArgumentOutOfRangeException.
 */
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An ordered list of data objects.
	/// </summary>
	public class SchDataObjectList : ISchDataObjectList
	{
		private readonly List<ISchDataObject> items = new List<ISchDataObject>();

		public void Add(ISchDataObject argObject) => items.Add(argObject);

		public void Insert(int argIndex, ISchDataObject argObject) => items.Insert(argIndex, argObject);

		public void Update(int argIndex, ISchDataObject argObject) => items[argIndex] = argObject;

		public void Clear() => items.Clear();

		/// <summary>
		/// Gives -1 when the object is absent. The list allows duplicates, so the first match wins.
		/// </summary>
		public int IndexOf(ISchDataObject argObject) => items.IndexOf(argObject);

		public void Delete(int argIndex) => items.RemoveAt(argIndex);

		public int Count() => items.Count;

		public ISchDataObject Get(int argIndex) => items[argIndex];
	}
}
