/*
 * Event data for a document rename, carrying both the old and the new full name of the document.
 */
using Melnotro.Comments.Contracts.Model;
using System;

namespace Melnotro.Comments.Contracts.Events
{
	public class DocumentNameChangedEventArgs : EventArgs
	{
		public DocumentNameChangedEventArgs(string oldFullName, string newFullName)
		{
			this.OldFullName = oldFullName;
			this.NewFullName = newFullName;
		}

		public string OldFullName { get; }

		public string NewFullName { get; }
	}
}
