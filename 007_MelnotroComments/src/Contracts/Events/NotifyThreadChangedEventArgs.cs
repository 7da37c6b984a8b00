/*
 * Describes a change to a set of comment threads in the shape of a collection-changed
 * notification: an action, the threads added, and the threads replaced or removed. The static
 * factories fix which lists are filled for each action. Reset fills neither list, Add fills only
 * NewThreads, Remove fills only OldThreads, and Update fills both. The arrays passed in are
 * exposed through IList properties.
 */
using System;
using System.Collections.Generic;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.Contracts.Events
{
	public class NotifyThreadChangedEventArgs : EventArgs
	{
		public NotifyThreadChangedEventArgs(NotifyThreadChangedAction action, CommentThread[] newThreads, CommentThread[] oldThreads)
		{
			this.Action = action;
			this.NewThreads = newThreads;
			this.OldThreads = oldThreads;
		}

		/// <summary>
		/// Leaves both lists null whatever the action, so handlers of events built with this
		/// overload get no thread data.
		/// </summary>
		public NotifyThreadChangedEventArgs(NotifyThreadChangedAction action)
		{
			this.Action = action;
			this.NewThreads = null;
			this.OldThreads = null;
		}

		public NotifyThreadChangedAction Action { get; }
		public IList<CommentThread> NewThreads { get; }
		public IList<CommentThread> OldThreads { get; }

		public static NotifyThreadChangedEventArgs CreateResetChanged()
			=> new NotifyThreadChangedEventArgs(NotifyThreadChangedAction.Reset, null, null);

		public static NotifyThreadChangedEventArgs CreateAddChanged(CommentThread[] newThreads)
			=> new NotifyThreadChangedEventArgs(NotifyThreadChangedAction.Add, newThreads, null);

		public static NotifyThreadChangedEventArgs CreateRemoveChanged(CommentThread[] removeThreads)
			=> new NotifyThreadChangedEventArgs(NotifyThreadChangedAction.Remove, null, removeThreads);

		/// <summary>
		/// Returns the NotifyDocumentClearedEventArgs subtype, so a handler can test for that type
		/// to learn which document was cleared.
		/// </summary>
		public static NotifyThreadChangedEventArgs CreateDocumentClearedArgs(DocumentIdentity document, CommentThread[] removedThreads)
			=> new NotifyDocumentClearedEventArgs(document, removedThreads);

		public static NotifyThreadChangedEventArgs CreateUpdateChanged(CommentThread[] newThreads, CommentThread[] oldThreads)
			=> new NotifyThreadChangedEventArgs(NotifyThreadChangedAction.Update, newThreads, oldThreads);
	}
}
