/*
 * Event data for a removed document, identified by its name together with the managed GUID of the
 * project it belonged to.
 */
using System;

namespace Melnotro.Comments.Contracts.Events
{
	public class DocumentRemovedEventArgs : EventArgs
	{
		public DocumentRemovedEventArgs(string documentName, string managedProjectGuid)
		{
			this.DocumentName = documentName;
			this.ManagedProjectGuid = managedProjectGuid;
		}

		public string DocumentName { get; }
		public string ManagedProjectGuid { get; }
	}
}
