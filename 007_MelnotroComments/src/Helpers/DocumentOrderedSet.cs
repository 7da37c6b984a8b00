/*
 * Keeps project documents in insertion order, each with its order index, and finds the entry for a
 * comment thread's document. A lookup first tries a dictionary cache keyed by the thread's
 * DocumentIdentity. It then scans the list with DocumentIdentityRules.IsTheSameAs and caches the
 * first hit. Misses are not cached, so a repeated miss scans again.
 */
using Melnotro.Comments.Contracts.Model;
using RT_Workspace;
using System.Collections.Generic;

namespace Melnotro.Comments.Helpers
{
	public class DocumentOrderedSet
	{
		private readonly List<DocumentOrderInfo> documents = new List<DocumentOrderInfo>();
		private readonly Dictionary<DocumentIdentity, DocumentOrderInfo> documentsByIdentity = new Dictionary<DocumentIdentity, DocumentOrderInfo>();

		public int Count => documents.Count;

		internal void Add(IDocument document, int orderIndex)
		{
			DocumentOrderInfo documentInfo = new DocumentOrderInfo(document, orderIndex);
			this.documents.Add(documentInfo);
			// Clearing the cache on every add makes each later lookup resolve against the full
			// current list.
			this.documentsByIdentity.Clear();
		}

		public bool TryGetFor(CommentThread thread, out DocumentOrderInfo documentInfo)
		{
			var identity = thread.Document;
			if (documentsByIdentity.TryGetValue(identity, out documentInfo))
			{
				return true;
			}

			foreach (var info in documents)
			{
				if (DocumentIdentityRules.IsTheSameAs(identity, info.DocumentIdentity))
				{
					this.documentsByIdentity[identity] = info;
					documentInfo = info;
					return true;
				}
			}

			return false;
		}

		public class DocumentOrderInfo
		{
			public DocumentIdentity DocumentIdentity { get; }
			public IDocument Document { get; }
			/// <summary>
			/// A null document gives an empty name and path rather than null.
			/// </summary>
			public string FileName => Document?.DM_FileName() ?? string.Empty;
			public string FullPath => Document?.DM_FullPath() ?? string.Empty;
			public int DocumentOrder { get; }

			public DocumentOrderInfo(IDocument document, int documentOrder)
			{
				this.Document = document;
				this.DocumentOrder = documentOrder;

				this.DocumentIdentity = DocumentIdentityRules.GetIdentity(document);
			}
		}
	}
}
