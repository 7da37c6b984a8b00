using System.Collections.Generic;
using RT_ClientServerInterface;

namespace Melnotro.Sch.DataModel.Utils
{
	/// <summary>
	/// Queries on the schematic server module.
	/// </summary>
	public static class ServerModuleExt
	{
		/// <summary>
		/// The file paths of the documents the module has open, in the module's order.
		/// </summary>
		public static IEnumerable<string> GetOpenSchDocumentsFilePaths(this IServerModule server)
		{
			for (int i = 0; i < server.GetDocumentCount(); i++)
			{
				string fileName = server.GetDocuments(i)?.GetFileName();
				if (!string.IsNullOrEmpty(fileName))
				{
					yield return fileName;
				}
			}
		}
	}
}
