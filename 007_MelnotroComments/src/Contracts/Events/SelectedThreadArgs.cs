/*
 * Event data carrying the comment thread that has been selected.
 */
using System;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.Contracts.Events
{
	public class SelectedThreadArgs : EventArgs
	{
		public SelectedThreadArgs(CommentThread thread)
		{
			this.Thread = thread;
		}

		public CommentThread Thread { get; }
	}
}
