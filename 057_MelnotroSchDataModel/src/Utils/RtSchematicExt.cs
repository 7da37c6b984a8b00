using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Basic;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Utils
{
	/// <summary>
	/// Constants and set helpers of the schematic object model.
	/// </summary>
	public static class RtSchematicExt
	{
		/// <summary>
		/// The empty rectangle: every side at its far extreme, so enclosing it with any real
		/// rectangle gives that rectangle.
		/// </summary>
		public static readonly TCoordRect DefaultMaxMinRect = new TCoordRect
		{
			Left = int.MaxValue,
			Bottom = int.MaxValue,
			Right = int.MinValue,
			Top = int.MinValue
		};

		/// <summary>
		/// The name of each object id, indexed by the id's value.
		/// </summary>
		public static readonly string[] GetStateStringObjectId = Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>()
			.Aggregate(new string[(int)Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>().Max() + 1], (names, id) =>
			{
				names[(int)id] = names[(int)id] ?? id.ToString();
				return names;
			});

		/// <summary>
		/// The name shown for a port or sheet entry direction, as in "D0 (Input)".
		/// </summary>
		public static string GetStateStringPortIO(this TPortIO portIO)
		{
			switch (portIO)
			{
				case TPortIO.P_Input:
					return "Input";
				case TPortIO.P_Output:
					return "Output";
				case TPortIO.P_Bidirectional:
					return "Bidirectional";
				default:
					return "Unspecified";
			}
		}

		/// <summary>
		/// The kinds saved after all others, in the file's additional list: those stored under a
		/// record code above 225, which the save order puts last.
		/// </summary>
		public static readonly TObjectSet AdditionalObjectsSet = new TObjectSet(Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>()
			.Where(id => SchDataUtils.GetBinaryCodeForObjectId(id) > 225).Distinct());

		/// <summary>
		/// The wire kinds.
		/// </summary>
		public static readonly TObjectSet WireObjectsSet = new TObjectSet(TObjectId.eWire);

		/// <summary>
		/// The kinds that take part in electrical connections.
		/// </summary>
		public static readonly TObjectSet ConnectiveObjectsSet = new TObjectSet(TObjectId.eWire, TObjectId.eBus,
			TObjectId.eBusEntry, TObjectId.eNetLabel, TObjectId.ePort, TObjectId.ePowerObject, TObjectId.eSheetEntry,
			TObjectId.eJunction, TObjectId.ePin, TObjectId.eSignalHarness, TObjectId.eHarnessEntry,
			TObjectId.eHarnessConnector, TObjectId.eCrossSheetConnector);

		/// <summary>
		/// The entries on the sides of sheet symbols and harness connectors.
		/// </summary>
		public static readonly TObjectSet EntryObjectsSet = new TObjectSet(TObjectId.eSheetEntry, TObjectId.eHarnessEntry);

		/// <summary>
		/// Every object kind with a position on the sheet.
		/// </summary>
		public static readonly HashSet<TObjectId> SpatialObjectsSet = new HashSet<TObjectId>(SchDataConsts.SpatialObjectObjectIdSet);

		/// <summary>
		/// The kinds that name a net.
		/// </summary>
		public static readonly HashSet<TObjectId> NetIdentifierObjectsSet = new HashSet<TObjectId>
		{
			TObjectId.eNetLabel, TObjectId.ePort, TObjectId.ePowerObject, TObjectId.eSheetEntry, TObjectId.eHarnessEntry,
			TObjectId.eCrossSheetConnector
		};

		/// <summary>
		/// The drawn width of each line width, indexed by its value: smallest, small, medium, large.
		/// </summary>
		public static readonly int[] LineWidthArray = { 0, 100000, 300000, 500000 };

		// The IEEE symbols each pin symbol slot can hold, with no symbol in each.
		public static readonly HashSet<TIeeeSymbol> IeeeSymbolsInner = new HashSet<TIeeeSymbol>
		{
			TIeeeSymbol.eNoSymbol, TIeeeSymbol.ePostponedOutput, TIeeeSymbol.eOpenCollector, TIeeeSymbol.eHiZ,
			TIeeeSymbol.eHighCurrent, TIeeeSymbol.ePulse, TIeeeSymbol.eSchmitt, TIeeeSymbol.eOpenCollectorPullUp,
			TIeeeSymbol.eOpenEmitter, TIeeeSymbol.eOpenEmitterPullUp, TIeeeSymbol.eShiftLeft, TIeeeSymbol.eOpenCircuitOutput,
			TIeeeSymbol.eInternalPullUp, TIeeeSymbol.eInternalPullDown
		};

		public static readonly HashSet<TIeeeSymbol> IeeeSymbolsInnerEdge = new HashSet<TIeeeSymbol>
		{
			TIeeeSymbol.eNoSymbol, TIeeeSymbol.eClock
		};

		public static readonly HashSet<TIeeeSymbol> IeeeSymbolsOuter = new HashSet<TIeeeSymbol>
		{
			TIeeeSymbol.eNoSymbol, TIeeeSymbol.eRightLeftSignalFlow, TIeeeSymbol.eAnalogSignalIn, TIeeeSymbol.eNotLogicConnection,
			TIeeeSymbol.eDigitalSignalIn, TIeeeSymbol.eLeftRightSignalFlow, TIeeeSymbol.eBidirectionalSignalFlow
		};

		public static readonly HashSet<TIeeeSymbol> IeeeSymbolsOuterEdge = new HashSet<TIeeeSymbol>
		{
			TIeeeSymbol.eNoSymbol, TIeeeSymbol.eDot, TIeeeSymbol.eActiveLowInput, TIeeeSymbol.eActiveLowOutput
		};

		/// <summary>
		/// The unit system a display unit belongs to: metric for the metric units, else imperial.
		/// </summary>
		public static TUnitSystem ToUnitSystem(this TUnit unit)
		{
			switch (unit)
			{
				case TUnit.eMM:
				case TUnit.eUnitMM:
				case TUnit.eCM:
				case TUnit.eM:
				case TUnit.eAutoMetric:
				case TUnit.eMetric:
				case TUnit.Millimeters:
				case TUnit.Centimeters:
				case TUnit.Microns:
					return TUnitSystem.eUnitSystem_Metric;
				default:
					return TUnitSystem.eUnitSystem_Englsh;
			}
		}

		/// <summary>
		/// The ids of the first set that are not in the second.
		/// </summary>
		public static TObjectSet CreateExcept(this TObjectSet objectSet, TObjectSet except)
		{
			TObjectId[] excluded = except.Ids ?? new TObjectId[0];
			return new TObjectSet((objectSet.Ids ?? new TObjectId[0]).Where(id => !excluded.Contains(id)).ToArray());
		}

		/// <summary>
		/// The sheet symbol type written as its name without the "e" prefix, in any case; an
		/// unknown name gives the standard type.
		/// </summary>
		public static TSheetSymbolType GetSheetSymbolTypeFromString(this string value)
		{
			return Consts.cSheetSymbolTypeStrings.FirstOrDefault(pair => string.Equals(pair.Value, value, StringComparison.OrdinalIgnoreCase)).Key;
		}

		/// <summary>
		/// The full path of a device sheet: a rooted path stays as it is; a file name is looked up
		/// in the global device sheet folders (with their subfolders where set), the first match
		/// winning. Empty when no folder holds it.
		/// </summary>
		public static string ConvertSheetFileNameToFullPath_DeviceSheet(string sheetFileName)
		{
			if (string.IsNullOrEmpty(sheetFileName) || Path.IsPathRooted(sheetFileName))
			{
				return sheetFileName;
			}

			foreach (SheetFolderInfo folder in IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.DeviceSheetsFolders)
			{
				string found = Directory.Exists(folder.Path)
					? Directory.EnumerateFiles(folder.Path, sheetFileName, folder.SearchSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).FirstOrDefault()
					: null;
				if (found != null)
				{
					return found;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// The workspace project that holds the container's document; null when the document has no
		/// name or no open project holds it.
		/// </summary>
		public static RT_Workspace.IProject Sch_GetOwnerProject(this ISch_BasicContainer container)
		{
			string documentName = (container as SCHInterfaces.IBasicContainer)?.GetOwnerDocumentExt()?.GetState_DocumentName();
			if (string.IsNullOrEmpty(documentName))
			{
				return null;
			}
			return (DXP.GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace)?.DM_GetDocumentFromPath(documentName)?.DM_Project();
		}
		/// <summary>
		/// The project that holds the document at this path, or null.
		/// </summary>
		public static RT_Workspace.IProject GetProjectByDocumentPath(this string documentPath)
		{
			if (string.IsNullOrEmpty(documentPath))
			{
				return null;
			}
			return (DXP.GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace)?.DM_GetDocumentFromPath(documentPath)?.DM_Project();
		}

		/// <summary>
		/// The last-zoom rectangle before any view rectangle was saved.
		/// </summary>
		public static readonly TCoordRect EmptyLastZoomRectangle = new TCoordRect();

		/// <summary>
		/// The keyboard cursor shown over a hit part of a selected object: the move cursor over its
		/// body, a resize cursor over a corner or side handle, the handle cursor over other handles,
		/// the default cursor where nothing is hit.
		/// </summary>
		public static int HitTestResultToCursor(this SCHInterfaces.THitTestResult result)
		{
			switch (result)
			{
				case SCHInterfaces.THitTestResult.eHitTestResult_NoHit:
					return (int)TSchKeyboardCursorType.eSchCursor_Default;
				case SCHInterfaces.THitTestResult.THitTest_Moving:
					return (int)TSchKeyboardCursorType.eSchCursor_Move;
				case SCHInterfaces.THitTestResult.THitTest_ResizeLeftTop:
				case SCHInterfaces.THitTestResult.THitTest_ResizeRightBottom:
					return (int)TSchKeyboardCursorType.eSchCursor_SizeNWSE;
				case SCHInterfaces.THitTestResult.THitTest_ResizeLeftBottom:
				case SCHInterfaces.THitTestResult.THitTest_ResizeRightTop:
					return (int)TSchKeyboardCursorType.eSchCursor_SizeNESW;
				case SCHInterfaces.THitTestResult.THitTest_ResizeLeftMidY:
				case SCHInterfaces.THitTestResult.THitTest_ResizeRightMidY:
					return (int)TSchKeyboardCursorType.eSchCursor_SizeWE;
				case SCHInterfaces.THitTestResult.THitTest_ResizeMidXTop:
				case SCHInterfaces.THitTestResult.THitTest_ResizeMidXBottom:
					return (int)TSchKeyboardCursorType.eSchCursor_SizeNS;
				default:
					return (int)TSchKeyboardCursorType.eSchCursor_DragHandle;
			}
		}
		/// <summary>
		/// The signed horizontal extent, from the first corner to the second.
		/// </summary>
		public static int Width(this TCoordRect rect)
		{
			return rect.x2 - rect.x1;
		}

		/// <summary>
		/// The signed vertical extent, from the first corner to the second.
		/// </summary>
		public static int Height(this TCoordRect rect)
		{
			return rect.y2 - rect.y1;
		}

		/// <summary>
		/// The point halfway between the two corners.
		/// </summary>
		public static rt_basic.TLocation GetCenter(this TCoordRect rect)
		{
			return new rt_basic.TLocation { X = (rect.x1 + rect.x2) / 2, Y = (rect.y1 + rect.y2) / 2 };
		}
	}
}
