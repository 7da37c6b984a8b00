/*
 * Event data reporting the status of a drawing-item placement, tied by ID to the comment thread it
 * belongs to.
 */
using Melnotro.Comments.Contracts.Model;
using System;

namespace Melnotro.Comments.Contracts.Events
{
	public class DrawingItemPlaceProcessEventArgs : EventArgs
	{
		public DrawingItemPlaceProcessEventArgs(string commentThreadId, DrawingItemPlaceProcessStatus status)
		{
			this.CommentThreadId = commentThreadId;
			this.Status = status;
		}

		public string CommentThreadId { get; }
		public DrawingItemPlaceProcessStatus Status { get; }
	}
}
