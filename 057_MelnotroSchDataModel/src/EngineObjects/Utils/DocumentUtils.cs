using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	/// <summary>
	/// Object-id tests for documents.
	/// </summary>
	public static class DocumentUtils
	{
		public static bool IsDocumentObjectId(TObjectId objectId)
		{
			return objectId == TObjectId.eSheet || objectId == TObjectId.eSchDocument
				|| objectId == TObjectId.eHarnessWiringDiagram || objectId == TObjectId.eHarnessLayoutDrawing;
		}

		public static bool IsDocumentOrLibraryObjectId(TObjectId objectId)
		{
			return IsDocumentObjectId(objectId) || objectId == TObjectId.eSchLib;
		}
	}
}
