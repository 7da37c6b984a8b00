/*
 * Builds the multi-line hover text for harness objects in a schematic. GetHarnessObjectPopupString
 * checks that the object is a harness-flagged connective object in a signal-harness project and
 * names it. It then finds the object's harness type and appends the text from
 * GetHarnessDefinitionPopupString for the matching definition, followed by any compilation-mask
 * note and any displayed error. Both methods return an empty string when a required piece is
 * missing.
 */
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using System;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class HarnessUtils
	{
		/// <summary>
		/// Puts each definition entry on its own indented line under a "Harness Type" header;
		/// string concatenation turns a null harnessTypeName into a header with no name after it.
		/// </summary>
		public static string GetHarnessDefinitionPopupString(IHarnessDefinition harnessDefinition, string? harnessTypeName)
		{
			if (harnessDefinition == null)
			{
				return string.Empty;
			}
			string result = "Harness Type  " + harnessTypeName;
			int entryCount = harnessDefinition.DM_GetState_EntryCount();
			for (int i = 0; i < entryCount; i++)
			{
				string entry = harnessDefinition.DM_GetState_Entry(i);
				// Entries recognised as harness id strings are split and shown as the instance
				// name followed by the id in braces; any other entry is shown as-is.
				if (entry.IsHarnessIdString())
				{
					entry.ExtractHarnessIdAndInstanceName(out var uniqueId, out var instanceName);
					result = result + "\n                     -  " + instanceName + " {" + uniqueId + "}";
				}
				else
				{
					result = result + "\n                     -  " + entry;
				}
			}
			return result;
		}

		public static string GetHarnessObjectPopupString(IGraphicalObject obj, string objectName)
		{
			// Each guard either rejects the object or binds a typed view of it (the type holder,
			// the owning signal-harness project) that the code below needs.
			if (obj == null || !RtSchematicExt.ConnectiveObjectsSet.Contains(obj.GetState_ObjectId()) || !(obj is IHarnessTypeHolder harnessTypeHolder) || !harnessTypeHolder.GetState_IsHarnessObject() || !(((ISch_BasicContainer)obj).Sch_GetOwnerProject() is ISignalHarnessProject signalHarnessProject))
			{
				return string.Empty;
			}
			IHarnessDefinitionList iHarnessDefinitionList = signalHarnessProject.DM_GetHarnessDefinitionList();
			if (iHarnessDefinitionList == null)
			{
				return string.Empty;
			}
			// The header starts with the display text for the object's kind, looked up by its
			// object id, followed by the caller's name for it.
			string result = RtSchematicExt.GetStateStringObjectId[(int)obj.GetState_ObjectId()] + " " + objectName;
			string harnessType = harnessTypeHolder.GetState_HarnessType();
			// When the object itself carries no harness type, the harness type of its net is used,
			// as found by the helper.
			if (string.IsNullOrEmpty(harnessType) && SchDataModel.Instance.Helper.GetHarnessNetFromHarnessNetObject(obj as ISch_GraphicalObject) is INet net)
			{
				harnessType = net.DM_HarnessType();
			}
			if (!string.IsNullOrEmpty(harnessType))
			{
				// Definitions are loaded before the lookup by type; a type with no matching
				// definition adds nothing to the text.
				iHarnessDefinitionList.DM_LoadHarnessDefinitions();
				if (iHarnessDefinitionList.DM_GetState_HarnessDefinition_ByType(harnessType) is IHarnessDefinition harnessDefinition)
				{
					result = result + "\n" + GetHarnessDefinitionPopupString(harnessDefinition, harnessType);
				}
			}
			if (obj.GetState_CompilationMasked())
			{
				result += "\nRemoved by Compilation Mask";
			}
			// The error text is appended only when all three hold: the error kind is not NoError,
			// error display is on, and the error string is non-empty.
			if (obj.GetState_ErrorKind() == TErrorKind.NoError || !obj.GetState_DisplayError() || string.IsNullOrEmpty(obj.GetState_ErrorString()))
			{
				return result;
			}
			return result + "\n" + obj.GetState_ErrorString();
		}
	}
}
