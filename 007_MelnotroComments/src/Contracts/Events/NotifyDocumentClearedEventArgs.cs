/*
 * A Remove notification covering every thread of one document: the base class gets no new threads
 * and the old ones, and Document names the cleared document.
 */
using Melnotro.Comments.Contracts.Model;
using System.Collections.Generic;

namespace Melnotro.Comments.Contracts.Events
{
	public class NotifyDocumentClearedEventArgs : NotifyThreadChangedEventArgs
	{
		public NotifyDocumentClearedEventArgs(DocumentIdentity document, CommentThread[] oldThreads)
			: base(NotifyThreadChangedAction.Remove, null, oldThreads)
		{
			this.Document = document;
		}

		public DocumentIdentity Document { get; }
	}
}
