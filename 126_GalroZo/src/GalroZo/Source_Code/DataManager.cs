/*
 * Thin accessors over the global workspace and client: the focused project and document, the main
 * window handle, and the focused document's bare file name.
 */
using System.IO;
using DXP;
using EDP;

namespace GalroZo.Source_Code
{
	static class DataManager
	{
		public static IProject GetCurrentProject()
		{
			return IDXPWorkSpaceHelper.DM_FocusedProject(GlobalVars.DXPWorkSpace) as IProject;
		}

		public static IDocument GetCurrentDocument()
		{
			return IDXPWorkSpaceHelper.DM_FocusedDocument(GlobalVars.DXPWorkSpace) as IDocument;
		}

		public static uint GetMainWindowHandle()
		{
			return (uint)GlobalVars.Client.GetRealMainWindowHandle();
		}

		public static string GetCurrentDocumentName()
		{
			IDocument document = DataManager.GetCurrentDocument();
		    // Null when no document is focused; otherwise only the file name is kept, without its
		    // directory.
		    return (document != null) ? Path.GetFileName(document.DM_FileName()) : null;
		}
	}
}
