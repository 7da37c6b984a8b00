using System;
using System.Collections.Generic;
using RT_ClientServerInterface;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	/// <summary>
	/// Object-id tests for documents.
	/// </summary>
	public static class DocumentUtils
	{
		/// <summary>
		/// With graphically locked objects in the selection, the user confirms the delete or move;
		/// without them there is nothing to confirm.
		/// </summary>
		public static bool ConfirmUserSelectedLockedObjects(SCHInterfaces.ISchDocument document, bool moving)
		{
			var selectedObjects = document.GetState_SelectedObjects();
			for (int i = 0; i < selectedObjects.Count(); i++)
			{
				if (selectedObjects.At(i).GetState_GraphicallyLocked())
				{
					return DXP.Utils.ConfirmNoYes(moving ? "The selection holds locked objects. Move them anyway?" : "The selection holds locked objects. Delete them anyway?");
				}
			}
			return true;
		}

		public static bool IsDocumentObjectId(TObjectId objectId)
		{
			return objectId == TObjectId.eSheet || objectId == TObjectId.eSchDocument
				|| objectId == TObjectId.eHarnessWiringDiagram || objectId == TObjectId.eHarnessLayoutDrawing;
		}

		public static bool IsDocumentOrLibraryObjectId(TObjectId objectId)
		{
			return IsDocumentObjectId(objectId) || objectId == TObjectId.eSchLib;
		}

		/// <summary>
		/// The full paths of the documents of this kind in the project that holds the file, in the
		/// project's order; the kind of each is asked of the client. Empty when no project holds the
		/// file.
		/// </summary>
		public static IEnumerable<string> GetListOfDocumentInProject(string documentKind, string fileName, IWorkspace workspace, IClient client)
		{
			IProject project = workspace?.DM_GetDocumentFromPath(fileName)?.DM_Project();
			if (project == null || client == null)
			{
				yield break;
			}
			for (int i = 0; i < project.DM_LogicalDocumentCount(); i++)
			{
				string path = project.DM_LogicalDocuments(i)?.DM_FullPath();
				if (!string.IsNullOrEmpty(path) && string.Equals(client.GetDocumentKindFromDocumentPath(path), documentKind, StringComparison.OrdinalIgnoreCase))
				{
					yield return path;
				}
			}
		}
	}
}
