/*
 * Parses REPEAT(...) sheet-symbol names and refreshes a placed sheet symbol from a reference
 * symbol. The refresh copies everything from the reference but keeps the placed symbol's sheet
 * name text. It sits between a pre-process step and a post-process step. Each step invalidates the
 * symbol's graphics and broadcasts message 2 before the copy and 3 after it to a robot manager, if
 * one is registered.
 */
using System;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class SheetSymbolUtils
	{
		private const ushort PreProcessMessageId = 2;
		private const ushort PostProcessMessageId = 3;

		public static bool IsRepeatName(string name)
		{
			int beginIdx;
			int endIdx;
			string designator;
			return SheetSymbolUtils.IsRepeatName(name, out beginIdx, out endIdx, out designator);
		}

		/// <summary>
		/// Accepts a name such as "REPEAT(S, 1, 4)", giving designator "S", begin 1 and end 4. The
		/// word before the bracket is matched ignoring case, and surrounding spaces are trimmed.
		/// Exactly three comma-separated parts are required, begin must be at least 0 and end at
		/// least begin, so "REPEAT(S,3,1)" fails. On failure the outputs are 0, 0 and empty.
		/// </summary>
		public static bool IsRepeatName(string name, out int beginIdx, out int endIdx, out string designator)
		{
			int openIndex = name.IndexOf('(');
			if (openIndex != -1 && name.Substring(0, openIndex).Trim().Equals("REPEAT", StringComparison.OrdinalIgnoreCase))
			{
				int closeIndex = name.IndexOf(')', openIndex + 1);
				if (closeIndex != -1)
				{
					string[] array = name.Substring(openIndex + 1, closeIndex - openIndex - 1).Split(new char[] { ',' });
					if (((array.Length == 3) && int.TryParse(array[1], out beginIdx)) && ((beginIdx >= 0) && (int.TryParse(array[2], out endIdx) && ((endIdx - beginIdx) >= 0))))
					{
						designator = array[0].Trim();
						return true;
					}
				}
			}
			beginIdx = 0;
			endIdx = 0;
			designator = string.Empty;
			return false;
		}

		public static void UpdateSheetSymbolFromReference_Full(SchSheetSymbol sheetSymbolToChange, SchSheetSymbol referenceSheetSymbol)
		{
			SheetSymbolUtils.UpdateSheetSymbol_PreProcess(sheetSymbolToChange);
			// The sheet name is saved before the full copy and written back after it, so the
			// placed symbol keeps its own name.
			string textName = sheetSymbolToChange.GetState_SheetName().GetState_Text();
			referenceSheetSymbol.I_CopyTo_ForgetOriginal(sheetSymbolToChange);
			sheetSymbolToChange.GetState_SheetName().SetState_Text(textName);
			sheetSymbolToChange.SetState_SymbolType(referenceSheetSymbol.GetState_SymbolType());
			sheetSymbolToChange.SetState_DesignItemId(referenceSheetSymbol.GetState_DesignItemId());
			sheetSymbolToChange.SetState_SourceLibraryName(referenceSheetSymbol.GetState_SourceLibraryName());
			sheetSymbolToChange.SetState_VaultGUID(referenceSheetSymbol.GetState_VaultGUID());
			sheetSymbolToChange.SetState_ItemGUID(referenceSheetSymbol.GetState_ItemGUID());
			sheetSymbolToChange.SetState_RevisionGUID(referenceSheetSymbol.GetState_RevisionGUID());
			sheetSymbolToChange.GetState_SheetFileName().SetState_Text(referenceSheetSymbol.GetState_SheetFileName().GetState_Text());
			SheetSymbolUtils.UpdateSheetSymbol_PostProcess(sheetSymbolToChange);
		}

		private static void UpdateSheetSymbol_PreProcess(SchSheetSymbol sheetSymbolToChange)
		{
			sheetSymbolToChange.GraphicallyInvalidate();
			Base.Utils.IoCProvider.ResolveOptional<IRobotManager>()?.SendMessage(
                sheetSymbolToChange, Rt_Schematic.Consts.c_BroadCast, PreProcessMessageId, Rt_Schematic.Consts.c_NoEventData);
		}

		private static void UpdateSheetSymbol_PostProcess(SchSheetSymbol sheetSymbolToChange)
		{
			Base.Utils.IoCProvider.ResolveOptional<IRobotManager>()?.SendMessage(
                sheetSymbolToChange, Rt_Schematic.Consts.c_BroadCast, PostProcessMessageId, Rt_Schematic.Consts.c_NoEventData);
			sheetSymbolToChange.GraphicallyInvalidate();
		}
	}
}
