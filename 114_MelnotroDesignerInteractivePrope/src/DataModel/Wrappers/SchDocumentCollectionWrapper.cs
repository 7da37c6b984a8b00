/*
 * Implements the schematic document collection interface over a plain list, in insertion order;
 * duplicates are allowed.
 */
using System.Collections.Generic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers
{
	public class SchDocumentCollectionWrapper : ISchDocumentCollection
	{
		private readonly List<ISchDocument> boards = new List<ISchDocument>();

		public SchDocumentCollectionWrapper()
		{
		}

		public SchDocumentCollectionWrapper(IEnumerable<ISchDocument> boards)
		{
			this.boards.AddRange(boards);
		}

		public int GetCount()
		{
			return boards.Count;
		}

		public ISchDocument GetDocument(int argIndex)
		{
			// An index outside 0 to count minus one throws ArgumentOutOfRangeException from the
			// list.
			return boards[argIndex];
		}

		public void AddDocument(ISchDocument argBoard)
		{
			boards.Add(argBoard);
		}

		public void RemoveDocument(ISchDocument argBoard)
		{
			// Removes only the first matching document; a document not in the list is ignored.
			boards.Remove(argBoard);
		}

		public void Clear()
		{
			boards.Clear();
		}
	}
}
