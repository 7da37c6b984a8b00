/*
 * Builds reuse-item models from two sources: vault item revisions and local snippets. Server items
 * copy identity, revision and authorship from the revision; a managed snippet carries one
 * ServerSnippet model, while a reuse block carries the supplied part models. A local item carries
 * one Snippet model with its data and preview file paths.
 */
using System.Collections.Generic;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.DesignReuse.Contracts.Models;
using RT_ClientServerInterface;
using Rt_EDMS;

namespace Melnotro.DesignReuse.DataProvider.DataProviders
{
    internal class ReuseItemFactory
    {
        internal static IReuseItem CreateReuseBlock(IULB_ItemRevision itemRevision, string vaultGuid,
            IEnumerable<ISnippet> reuseBlockParts)
        {
            var reuseBlock = ToServerReuseItem(itemRevision, vaultGuid);
            // Parts are appended in the order given; an empty sequence yields a block with no
            // models.
            reuseBlock.ModelList.AddRange(reuseBlockParts);
            return reuseBlock;
        }

        internal static IReuseItem CreateManagedSnippet(IULB_ItemRevision itemRevision, string vaultGuid)
        {
            var reuseSnippet = ToServerReuseItem(itemRevision, vaultGuid);
            var snippet = CreateServerSnippet(itemRevision, vaultGuid);
            reuseSnippet.ModelList.Add(snippet);
            return reuseSnippet;
        }

        internal static IReuseItem CreateLocalSnippet(ILocalSnippet snippet)
        {
            // ModelList uses a collection initializer, which adds one Snippet to the list the item
            // already owns instead of assigning a new list.
            return new LocalReuseItem(snippet.GetName(), snippet.GetDescription())
            {
                ModelList =
				{
					new Snippet(snippet.GetName(), snippet.GetDescription(), snippet.GetKind())
					{
						DataFullFileName = snippet.GetDataFullFileName(),
						PreviewFullFileName = snippet.GetPreviewFullFileName()						
					}
				}
            };
        }

        internal static ServerSnippet CreateServerSnippet(IULB_ItemRevision itemRevision, string vaultGuid)
        {
            // The snippet kind is derived from the revision's content type GUID.
            var snippetType = itemRevision.GetContentTypeGUID().GetSnippetKindByGuid();
            return new ServerSnippet(itemRevision.GetReuseItemName(), itemRevision.GetDescription(), snippetType,
                vaultGuid, itemRevision.GetItemGUID(), itemRevision.GetGUID(), itemRevision.GetRevisionId(),
                itemRevision.GetLastModifiedDate(), itemRevision.GetCreatedByName());
        }

		private static IReuseItem ToServerReuseItem(IULB_ItemRevision itemRevision, string vaultGuid)
		{
			return new ServerReuseItem(itemRevision.GetReuseItemName(), itemRevision.GetDescription(),
					vaultGuid, itemRevision.GetItemGUID(),
					itemRevision.GetGUID(),
					itemRevision.GetRevisionId(),
					itemRevision.GetLastModifiedDate(), itemRevision.GetCreatedByName());
		}
	}
}
