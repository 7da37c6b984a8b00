/*
 * Event data naming the document that has just become active, given as its IDocumentInfo.
 */
using Melnotro.Comments.Contracts;
using RT_ClientServerInterface;
using System;

namespace Melnotro.Comments.Contracts.Events
{
	public class DocumentActivatedEventArgs : EventArgs
	{
		public DocumentActivatedEventArgs(IDocumentInfo document)
		{
			this.Document = document;
		}

		public IDocumentInfo Document { get; }
	}
}
