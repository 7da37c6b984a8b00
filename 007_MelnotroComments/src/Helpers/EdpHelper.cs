/*
 * Finds open projects and their commentable documents through the workspace, and maps documents to
 * their commentable server form. A project is looked up by managed or offline GUID among all open
 * projects. Its logical documents are then filtered to the kinds in DocumentsSupportComments.
 * GetProjectDocumentsOrdered packs those documents into a DocumentOrderedSet, using each
 * document's position as its order index.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Edp.Classes;
using Rt_Comments.Interfaces;
using RT_ClientServerInterface;
using RT_Workspace;
using Rt_EDMS;
using RT_VcsInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Comments.Helpers
{
	public static class EdpHelper
	{
		public static IProject GetProjectFromPath(string fullPath)
		{
			return EdpExtenstions.GetProjectFromPath(fullPath);
		}

		/// <summary>
		/// Document kinds that accept comments, compared without regard to case.
		/// </summary>
		private static HashSet<string> DocumentsSupportComments { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"PCB",
			"SCH",
			"HarnessWiringDiagram",
			"HarnessLayoutDrawing",
			"PcbDrawing",
			"BOM"
		};

		/// <summary>
		/// Null when no open project matches the GUID; otherwise a lazy sequence of that project's
		/// commentable documents.
		/// </summary>
		public static IEnumerable<IDocument> GetProjectDocuments(string managedProjectGuid)
		{
			var project = GetProjectByManagedProjectGuid(managedProjectGuid);

			if (project == null)
			{
				return null;
			}

			return project.GetDocuments(document => CanBeCommented(document));
		}

		public static DocumentOrderedSet GetProjectDocumentsOrdered(string managedProjectGuid)
		{
			var project = GetProjectByManagedProjectGuid(managedProjectGuid);

			if (project == null)
			{
				return null;
			}

			var documentList = project.GetDocuments(document => CanBeCommented(document))
				.ToList();

			var added = new HashSet<string>();
			var result = new DocumentOrderedSet();
			// The order index is the position in the filtered list, so skipped duplicates leave
			// gaps: for A, B, A again and C, the entries are A at 0, B at 1 and C at 3.
			for (int i = 0; i < documentList.Count; i++)
			{
				
				var document = documentList[i];

				//avoid adding the same document twice in some cases the DM_LogicalDocuments will return duplicates
				string uniqueId = GetDocumentUniqueId(document);
				// A document with an empty ID is never treated as a duplicate.
				if (!string.IsNullOrEmpty(uniqueId) && added.Contains(uniqueId))
				{
					continue;
				}

				result.Add(document, i);
				added.Add(uniqueId);
			}

			return result;
		}

		public static IEDMS_Vault GetInstalledVaultByGUID(string vaultGuid)
		{
			return EDP.Utils.GetVaultManager().GetInstalledVaultByGUID(vaultGuid);
		}

		public static IDocument GetFocusedDocument()
		{
			return EDP.GlobalVars.EDPWorkspace.DM_FocusedDocument();
		}

		public static IProject GetFocusedProject()
		{
			return EDP.GlobalVars.EDPWorkspace.DM_FocusedProject();
		}

		public static IDocument FindDocument(this string managedProjectGuid, DocumentIdentity documentRef)
		{
			var project = GetProjectByManagedProjectGuid(managedProjectGuid);

			if (project == null)
			{
				return null;
			}

			return DocumentIdentityRules.FindDocument(project, documentRef);
		}

		public static ICommentedDocument2 FindCommentedDocument(string managedProjectGuid, DocumentIdentity documentRef)
		{
			var document = FindDocument(managedProjectGuid, documentRef);
			if (document == null)
			{
				return null;
			}

			return document.GetCommentedDocument();
		}

		public static IProject GetProjectByManagedProjectGuid(this string managedProjectGuid)
		{
			// Matches either the managed or the offline project GUID, ignoring case, and returns
			// the first open project that matches, or null.
			return GetOpenedProjects().FirstOrDefault(p => managedProjectGuid.SameText(p.DM_ManagedProjectGUID()) ||
														   managedProjectGuid.SameText(p.DM_OfflineProjectGUID()));
		}

		private static IEnumerable<IProject> GetOpenedProjects()
		{
			var ws = EDP.GlobalVars.EDPWorkspace;
			// The project count is read once, when enumeration begins.
			var count = ws.DM_ProjectCount();

			for (var i = 0; i < count; i++)
			{
				yield return ws.DM_Projects(i);
			}
		}

		public static IEnumerable<IDocument> GetDocuments(this IProject project, Func<IDocument, bool> predicate = null)
		{
			// Lazy: the logical document count is read once when enumeration begins, and a null
			// predicate keeps every document.
			var count = project.DM_LogicalDocumentCount();
			for (var i = 0; i < count; i++)
			{
				var document = project.DM_LogicalDocuments(i);

				if (predicate == null || predicate(document))
				{
					yield return document;
				}
			}
		}

		public static string GetDocumentUniqueId(this IDocument document)
		{
			return document.DM_DocumentID();
		}

		public static string GetDocumentUniqueId(this IServerDocument serverDocument)
		{
			return ((IDocument)serverDocument.GetSourceDocument()).GetDocumentUniqueId();
		}

		public static ICommentedDocument2 GetCommentedDocument(this IDocument document)
		{
			// Uses the document's own server document when present, otherwise asks the client for
			// one by full path; the result is null when that object does not implement
			// ICommentedDocument2.
			var serverDocument = document.DM_ServerDocument() ?? DXP.GlobalVars.Client.GetDocumentByPath(document.DM_FullPath());
			return serverDocument as ICommentedDocument2;
		}

		public static bool CanBeCommented(this IDocument document)
		{
			// A document is rejected here only when both its ID and its file name are empty;
			// otherwise its document kind decides.
			if (string.IsNullOrEmpty(document.GetDocumentUniqueId()) && string.IsNullOrEmpty(document.DM_FileName()))
			{
				return false;
			}
			return DocumentsSupportComments.Contains(document.DM_DocumentKind());
		}

		public static bool ConnectionProvidesCommenting(this ConnectionState connectionState)
		{
			// Both a live connection and offline mode allow commenting.
			return connectionState == ConnectionState.Connected ||
				   connectionState == ConnectionState.OfflineMode;
		}
	}
}
