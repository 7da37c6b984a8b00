/*
 * Wraps a schematic sheet's data object and adds sheet-level behaviour on top of the shared
 * document base: system parameters, junction popups, open-end detection, reuse-block bookkeeping,
 * parameter import and editability. Most state lives in the SchDataSheet held in DataObject, which
 * the constructor and SetDataObject keep in step with the base container. The wire, bus and
 * harness connection arrays are owned here, and GetState_OpenEndLocations and
 * ConnectionPopupString both read the wire and bus ones. Open-end results are cached in
 * openEndLocations. DocumentModifiedChanged marks that cache stale, and the next call to
 * GetState_OpenEndLocations rebuilds it when the window and scrap compile allow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.DotNetSupport;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Interfaces.Objects;
using Basic;
using RT_ClientServerInterface;
using RT_SafeInterfaceList;
using Rt_Schematic;
using RT_SchDataModel;
using RT_Workspace;
using rt_basic;
using SCHInterfaces;
using Consts = RT_Workspace.Consts;
using SchIterator = Melnotro.Sch.DataModel.EngineObjects.Iterator.SchIterator;
using SchLocation = rt_basic.TLocation;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	public class SchSheet : SchDocument, ISheet, ISchDocument, IParametrizedGroup, IGraphicalObject, IBasicContainer, ISch_Sheet, ISch_Document, ISch_ParametrizedGroup, ISch_GraphicalObject, ISch_BasicContainer, IUniversalDocument
	{
		/// <summary>
		/// One hot spot found during open-end detection. SchObj is set only for pin hot spots and
		/// is null for every other kind, so only pins take part in the per-pin filtering.
		/// </summary>
		private struct LocationRec
		{
			public SchLocation Location;

			public IGraphicalObject SchObj;
		}

		/// <summary>
		/// Result array handed out by GetState_OpenEndLocations. The same instance is refilled on
		/// each rebuild and returned unchanged when no rebuild happens.
		/// </summary>
		private readonly BaseObjects.LocationArray openEndLocations;

		private readonly BaseObjects.ConnectionsArray busConnections;

		private readonly BaseObjects.ConnectionsArray wireConnections;

		private readonly BaseObjects.ConnectionsArray harnessWireConnections;

		private bool isDeviceSheet;

		/// <summary>
		/// Starts true so the first call rebuilds. DocumentModifiedChanged sets it again whenever
		/// the document becomes modified.
		/// </summary>
		private bool openEndLocationsNeedRefresh;

		private bool layer1EngineImportActive;

		private SchDataSheet DataObject { get; set; }

		protected SchSheet(SchDataSheet dataObject)
			: base(dataObject)
		{
			openEndLocations = new BaseObjects.LocationArray();
			// If no data object is passed, falls back to the one the base container holds, cast to
			// SchDataSheet.
			DataObject = dataObject ?? (((SchContainer)this).DataObject as SchDataSheet);
			busConnections = new BaseObjects.ConnectionsArray(this);
			wireConnections = new BaseObjects.ConnectionsArray(this);
			harnessWireConnections = new BaseObjects.ConnectionsArray(this);
			openEndLocationsNeedRefresh = true;
		}

		/// <summary>
		/// The constructor is protected, so instances come from here and Init runs only after every
		/// field has been set up.
		/// </summary>
		public static SchSheet Create(SchDataSheet dataObject)
		{
			SchSheet schSheet = new SchSheet(dataObject);
			schSheet.Init();
			return schSheet;
		}

		protected override SchBasicContainer CreateInstance(object dataObject)
		{
			// A data object that is not a SchDataSheet becomes null here, which sends the
			// constructor down its fallback path.
			return Create(dataObject as SchDataSheet);
		}

		public void SetDataObject(SchDataSheet dataObject)
		{
			base.SetDataObject(dataObject);
			// Keeps the typed DataObject pointing at the same object as the base container,
			// because the rest of this class reads only DataObject.
			DataObject = dataObject;
		}

		/// <summary>
		/// Pushes the flag to every component found in the data model first, then records it on the
		/// sheet data, which is what the getter reads.
		/// </summary>
		public void SetState_ShowHiddenPins(bool value)
		{
			foreach (ISchComponent component in SchIterator.GetObjects<ISchComponent>(DataObject, TLookupDepth.eLookupDataModel, TObjectId.eSchComponent))
			{
				component.SetState_ShowHiddenPins(value);
			}
			DataObject.SetShowHiddenPins(value);
		}

		public void SetState_IsDeviceSheet(bool value)
		{
			isDeviceSheet = value;
		}

		public bool GetState_ShowHiddenPins()
		{
			return DataObject.GetShowHiddenPins();
		}

		public IConnectionsArray GetState_HarnessWireConnections()
		{
			return harnessWireConnections;
		}

		public IConnectionsArray GetState_BusConnections()
		{
			return busConnections;
		}

		public IConnectionsArray GetState_WireConnections()
		{
			return wireConnections;
		}

		public bool GetState_IsDeviceSheet()
		{
			return isDeviceSheet;
		}

		/// <summary>
		/// Removes duplicates first, so the name lookup below finds at most one parameter per name.
		/// Each document system parameter kind except None is then looked up by name and created if
		/// missing. Every one of them, new or old, ends up hidden.
		/// </summary>
		public virtual void RegisterSystemParameters()
		{
			RemoveDuplicatedSystemParameters();
			IEnumerable<TSystemParameterKind> documentSystemParameters = RtWorkspaceExt.DocumentSystemParameters;
			foreach (TSystemParameterKind tSystemParameterKind in documentSystemParameters)
			{
				if (tSystemParameterKind == TSystemParameterKind.eSystemParameterNone)
				{
					continue;
				}
				string parameterName = Consts.cSystemParameterNames[tSystemParameterKind];
				ISchParameter schParameter = GetState_ParameterByName(parameterName);
				if (schParameter == null)
				{
					schParameter = SchParameter.Create();
					// The parameter is added to the sheet before its name and read-only state are
					// set. Created parameters are rule read-only (not rule editable).
					AddContainedObject(schParameter);
					schParameter.SetState_Name(parameterName);
					schParameter.SetState_ReadOnlyState(TParameter_ReadOnlyState.eParameter_ReadOnlyState_NotRuleEditable);
				}
				schParameter.SetState_IsHidden(value: true);
			}
		}

		/// <summary>
		/// Only system parameters that are not rules are considered, and fewer than two means
		/// nothing can clash. After sorting, equal-named neighbours are compared. If the later text
		/// matches, is empty or is "*", the later one is queued for removal. Otherwise the later
		/// one is renamed with a numeric suffix. Example: two "Title" parameters with texts "B" and
		/// "A" sort as B, A, and the second is renamed "Title_1". With texts "B" and "" the empty
		/// one is removed.
		/// </summary>
		private void RemoveDuplicatedSystemParameters()
		{
			List<ISchParameter> systemParameters = SchIterator.GetObjects<ISchParameter>(DataObject, TLookupDepth.eLookupDataModel, TObjectId.eSchParameter).Where((ISchParameter p) => p.GetState_IsSystemParameter() && !p.GetState_IsRule()).ToList();
			if (systemParameters.Count < 2)
			{
				return;
			}
			systemParameters.Sort(ParameterSort);
			int nameSuffix = 1;
			List<ISchParameter> duplicates = new List<ISchParameter>();
			for (int i = 0; i < systemParameters.Count - 1; i++)
			{
				ISchParameter parameter = systemParameters[i];
				ISchParameter nextParameter = systemParameters[i + 1];
				if (string.Equals(parameter.GetState_Name(), nextParameter.GetState_Name(), StringComparison.OrdinalIgnoreCase))
				{
					string parameterText = parameter.GetState_Text();
					string nextText = nextParameter.GetState_Text();
					if (string.Equals(parameterText, nextText, StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(nextText) || nextText == "*")
					{
						duplicates.Add(nextParameter);
						continue;
					}
					nextParameter.SetState_Name($"{nextParameter.GetState_Name()}_{nameSuffix}");
					nameSuffix++;
				}
				else
				{
					nameSuffix = 1;
				}
			}
			// Removal waits until the scan is finished so the indices used above stay valid.
			foreach (ISchParameter duplicate in duplicates)
			{
				RemoveParameter(duplicate);
			}
		}

		/// <summary>
		/// Sorts by name ascending and, for equal names, by text descending, both ignoring case.
		/// This puts empty texts after non-empty ones in a group, so the value that is kept comes
		/// first.
		/// </summary>
		private int ParameterSort(ISchParameter p1, ISchParameter p2)
		{
			int order = string.Compare(p1.GetState_Name(), p2.GetState_Name(), StringComparison.OrdinalIgnoreCase);
			if (order == 0)
			{
				order = string.Compare(p2.GetState_Text(), p1.GetState_Text(), StringComparison.OrdinalIgnoreCase);
			}
			return order;
		}

		/// <summary>
		/// Wire connections are tested before bus ones, so a location covered by both gets the wire
		/// message. When neither matches, the result is an empty string, never null.
		/// </summary>
		public string ConnectionPopupString(TLocation location)
		{
			SchDataPreferences instance = SchDataPreferences.Instance;
			string popupString = ConnectionPopupString(GetState_WireConnections(), location, isWire: true, instance);
			if (popupString == null)
			{
				popupString = ConnectionPopupString(GetState_BusConnections(), location, isWire: false, instance);
			}
			return popupString ?? string.Empty;
		}

		private string ConnectionPopupString(IConnectionsArray connections, TLocation location, bool isWire, SchDataPreferences settings)
		{
			foreach (IConnection connection in ListUtils.GetObjects<IConnection>(connections.GetState_ConnectionsCount(), connections.GetState_Connection))
			{
				// Only connections joining three or more objects are treated as junctions worth a
				// popup.
				if (connection.GetState_ObjectsCount() >= 3 && IsLocationInsideConnectionRect(location, connection, isWire, settings))
				{
					return PopupString(connection, isWire, settings);
				}
			}
			return null;
		}

		/// <summary>
		/// Hidden junctions are reported first, with the manual display setting for manual
		/// junctions and the wire or bus auto setting otherwise. Example: an automatic wire
		/// junction with wire auto-junction display off yields "Wire connection - Junction not
		/// displayed". Displayed junctions report whether they are compiler generated or manual.
		/// </summary>
		private string PopupString(IConnection connection, bool isWire, SchDataPreferences settings)
		{
			bool isManualJunction = connection.GetState_IsManualJunction();
			if (isManualJunction && !settings.GetManualJunctionsDisplay())
			{
				return "Manual Junction - Connection status not displayed";
			}
			if (!isManualJunction && isWire && !settings.GetWireAutoJunctionsDisplay())
			{
				return "Wire connection - Junction not displayed";
			}
			if (!isManualJunction && !isWire && !settings.GetBusAutoJunctionsDisplay())
			{
				return "Bus connection - Junction not displayed";
			}
			if (!isManualJunction)
			{
				return "Compiler Generated Junction";
			}
			return "Manual Junction";
		}

		/// <summary>
		/// Builds a square centred on the connection with half-side taken from the junction size
		/// table. The table is indexed by the size preference that matches the junction type.
		/// Example: half size 30 at (100, 200) covers X 70..130 and Y 170..230. On buses the bus
		/// auto size is used whether or not the junction is manual.
		/// </summary>
		private bool IsLocationInsideConnectionRect(TLocation location, IConnection connection, bool isWire, SchDataPreferences settings)
		{
			int halfJunctionSize;
			if (isWire)
			{
				halfJunctionSize = (connection.GetState_IsManualJunction() ? Rt_Schematic.Consts.cHalfJunctionSizeArray[settings.GetManualJunctionsSize()] : Rt_Schematic.Consts.cHalfJunctionSizeArray[settings.GetWireAutoJunctionsSize()]);
			}
			else
			{
				halfJunctionSize = Rt_Schematic.Consts.cHalfJunctionSizeArray[settings.GetBusAutoJunctionsSize()];
			}
			TLocation state_Location = connection.GetState_Location();
			TCoordRect rect = new TCoordRect
			{
				Left = state_Location.X - halfJunctionSize,
				Bottom = state_Location.Y - halfJunctionSize,
				Right = state_Location.X + halfJunctionSize,
				Top = state_Location.Y + halfJunctionSize
			};
			return GeometryUtils.LocationInsideRect(location, rect);
		}

		public bool LinkToVault()
		{
			return false;
		}

		public void RemoveUnlockedJunctions()
		{
			// Only unlocked junctions are removed from the sheet; locked ones stay.
			foreach (IJunction junction in SchIterator.GetObjects<IJunction>(DataObject, TLookupDepth.eLookupDataModel, TObjectId.eJunction))
			{
				if (!junction.GetState_Locked())
				{
					RemoveContainedObject(junction);
				}
			}
		}

		/// <summary>
		/// Rebuilds only when the cache is stale, the sheet is shown in a document window, it has
		/// an owner project, and that project's scrap document exists and needs no scrap compile.
		/// In every other case the previous contents are returned. A rebuild collects the hot spots
		/// of drawable primitives and drops locations shared by several hot spots or lying on live
		/// connections. It also drops endpoints that touch outline shapes and pins left with a
		/// single open end.
		/// </summary>
		public ILocationArray GetState_OpenEndLocations()
		{
			BaseObjects.LocationArray locationArray = openEndLocations;
			if (!openEndLocationsNeedRefresh || (RT_WindowKind)ServerDocument().GetLocalWindowKind() != RT_WindowKind.eDocumentWindow)
			{
				return locationArray;
			}
			IProject project = RtSchematicExt.Sch_GetOwnerProject(this);
			if (project == null)
			{
				return locationArray;
			}
			using (ComWrapperExt<IDocument> comWrapperExt = new ComWrapperExt<IDocument>(project.DM_GetScrapDocument(ServerDocumentBasic().GetFileName()), project, false))
			{
				if (comWrapperExt.Value == null || comWrapperExt.Value.DM_NeedsScrapCompile())
				{
					return locationArray;
				}
			}
			// Only these object kinds are visited, and the filters below restrict them further to
			// the current part and display mode.
			TObjectId[] primitivesIds = new TObjectId[16]
			{
				TObjectId.ePort, TObjectId.ePin, TObjectId.eWire, TObjectId.eBusEntry, TObjectId.eNote, TObjectId.eBus, TObjectId.eNoERC, TObjectId.eSymbol, TObjectId.eSignalHarness, TObjectId.eHarnessEntry,
				TObjectId.ePowerObject, TObjectId.eImage, TObjectId.ePolyline, TObjectId.eParameterSet, TObjectId.eBlanket, TObjectId.eCollapsedHarnessEntriesFolder
			};
			LocationRec entry = default(LocationRec);
			List<LocationRec> openEnds = new List<LocationRec>();
			List<SchLocation> endpointLocations = new List<SchLocation>();
			List<IPolygon> outlines = new List<IPolygon>();
			IHotSpotArray hotSpotArray = HotSpotArrayFactory.Instance.CreateHotSpotArray();
			SchIterator schIterator = new SchIterator(DataObject, TLookupDepth.eLookupSubstructures, new TObjectSet(primitivesIds));
			schIterator.AddFilter_CurrentPartPrimitives();
			schIterator.AddFilter_CurrentDisplayModePrimitives();
			foreach (IGraphicalObject graphicalObject in schIterator.GetObjects<IGraphicalObject>())
			{
				bool state_EnableDraw = graphicalObject.GetState_EnableDraw();
				bool trackObject = false;
				bool checkAgainstOutlines = false;
				switch (graphicalObject.GetState_ObjectId())
				{
				case TObjectId.ePin:
					trackObject = true;
					checkAgainstOutlines = true;
					break;
				case TObjectId.ePowerObject:
				case TObjectId.eWire:
				case TObjectId.ePort:
				case TObjectId.eSignalHarness:
				case TObjectId.eHarnessEntry:
					checkAgainstOutlines = true;
					break;
				// Outline-like objects contribute no hot spots of their own. They are kept only as
				// polygons to test endpoints against later.
				case TObjectId.ePolyline:
				case TObjectId.eParameterSet:
				case TObjectId.eBlanket:
				case TObjectId.eCollapsedHarnessEntriesFolder:
					outlines.Add(graphicalObject as IPolygon);
					state_EnableDraw = false;
					break;
				}
				// Hidden objects and objects masked from compilation add nothing.
				if (!state_EnableDraw || graphicalObject.GetState_CompilationMasked())
				{
					continue;
				}
				hotSpotArray.Reset();
				hotSpotArray.AddObjectHotSpots(graphicalObject);
				foreach (SchLocation hotSpot in ListUtils.GetObjects<SchLocation>(hotSpotArray.GetState_Count(), hotSpotArray.GetState_HotSpot))
				{
					entry.Location = hotSpot;
					// The owning object is recorded only for pins, so the per-pin step later can
					// count their open ends.
					entry.SchObj = (trackObject ? graphicalObject : null);
					openEnds.Add(entry);
					if (checkAgainstOutlines)
					{
						endpointLocations.Add(hotSpot);
					}
				}
			}
			// Orders by Y, then X. The same comparer is reused for BinarySearch below, which
			// relies on this exact order.
			Comparer<LocationRec> comparer = Comparer<LocationRec>.Create(delegate(LocationRec a, LocationRec b)
			{
				int difference = a.Location.Y - b.Location.Y;
				if (difference == 0)
				{
					difference = a.Location.X - b.Location.X;
				}
				return difference;
			});
			openEnds.Sort(comparer);
			bool inDuplicateGroup = false;
			// Walking backwards, a location shared by two or more hot spots is treated as
			// connected. The repeated copies are dropped as they match, and inDuplicateGroup then drops the
			// remaining copy of the group on the next step.
			for (int index = openEnds.Count - 1; index > 0; index--)
			{
				SchLocation previousLocation = openEnds[index - 1].Location;
				SchLocation currentLocation = openEnds[index].Location;
				if (previousLocation.X == currentLocation.X && previousLocation.Y == currentLocation.Y)
				{
					openEnds.RemoveAt(index);
					inDuplicateGroup = true;
				}
				else if (inDuplicateGroup)
				{
					openEnds.RemoveAt(index);
					inDuplicateGroup = false;
				}
			}
			// Drops an open end that sits on a wire or bus connection holding more than one
			// object. The wire array is checked first.
			for (int index = openEnds.Count - 1; index >= 0; index--)
			{
				SchLocation location = openEnds[index].Location;
				IConnection connection = wireConnections.GetConnectionAt(location);
				connection = connection ?? busConnections.GetConnectionAt(location);
				if (connection != null && connection.GetState_ObjectsCount() > 1)
				{
					openEnds.RemoveAt(index);
				}
			}
			// The unit-dependent tolerance decides how close an endpoint must be to an outline
			// segment. For each endpoint, only the first outline it touches counts, and at most
			// one matching entry is removed from openEnds. If that location is already gone, the
			// search fails and nothing is removed.
			if (endpointLocations.Count > 0 && outlines.Count > 0)
			{
				int tolerance = Rt_Schematic.Consts.cSchInternalTolerance[GetState_UnitSystem()];
				foreach (SchLocation endpoint in endpointLocations)
				{
					// Only Location matters to the comparer, so the SchObj left in entry from
					// earlier does not affect the search.
					entry.Location = endpoint;
					foreach (IPolygon outline in outlines)
					{
						if (outline.GetState_HitSegment(endpoint, tolerance) > 0)
						{
							int foundIndex = openEnds.BinarySearch(entry, comparer);
							if (foundIndex < 0)
							{
								break;
							}
							openEnds.RemoveAt(foundIndex);
							break;
						}
					}
				}
			}
			// The first open end of a pin stores false and any later one stores true. A value of
			// true therefore means the pin still has two or more open ends.
			Dictionary<IGraphicalObject, bool> pinHasSeveralOpenEnds = new Dictionary<IGraphicalObject, bool>();
			foreach (LocationRec openEnd in openEnds)
			{
				IGraphicalObject schObj = openEnd.SchObj;
				if (schObj != null)
				{
					pinHasSeveralOpenEnds[schObj] = pinHasSeveralOpenEnds.ContainsKey(schObj);
				}
			}
			// Open ends of pins that kept only one remaining open end are dropped. Pins with
			// several open ends are kept.
			for (int index = openEnds.Count - 1; index >= 0; index--)
			{
				IGraphicalObject pinObject = openEnds[index].SchObj;
				if (pinObject != null && pinHasSeveralOpenEnds.TryGetValue(pinObject, out var hasSeveralOpenEnds) && !hasSeveralOpenEnds)
				{
					openEnds.RemoveAt(index);
				}
			}
			locationArray.SetState_Default(false);
			{
				foreach (LocationRec openEnd in openEnds)
				{
					locationArray.AddLocation(openEnd.Location);
				}
				return locationArray;
			}
		}

		/// <summary>
		/// Every argument must be non-null and non-empty, otherwise ArgumentNullException is
		/// thrown. Block info is matched on all seven block and snippet identifiers, ignoring case,
		/// and is created and appended when missing. Inside it a part is matched by uniqueId. If
		/// its uniqueIdInReuseBlock is the same, nothing changes. If it differs, the old entry is
		/// removed and a new one is added. If no part matches, a new one is added.
		/// </summary>
		public void AddReuseBlockPartInfo(string blockId, string blockVaultGUID, string blockItemGUID, string blockItemRevisionGUID, string schSnippetVaultGUID, string schSnippetItemGUID, string schSnippetItemRevisionGUID, string uniqueId, string uniqueIdInReuseBlock)
		{
			if (string.IsNullOrEmpty(blockId))
			{
				throw new ArgumentNullException("blockId");
			}
			if (string.IsNullOrEmpty(blockVaultGUID))
			{
				throw new ArgumentNullException("blockVaultGUID");
			}
			if (string.IsNullOrEmpty(blockItemGUID))
			{
				throw new ArgumentNullException("blockItemGUID");
			}
			if (string.IsNullOrEmpty(blockItemRevisionGUID))
			{
				throw new ArgumentNullException("blockItemRevisionGUID");
			}
			if (string.IsNullOrEmpty(schSnippetVaultGUID))
			{
				throw new ArgumentNullException("schSnippetVaultGUID");
			}
			if (string.IsNullOrEmpty(schSnippetItemGUID))
			{
				throw new ArgumentNullException("schSnippetItemGUID");
			}
			if (string.IsNullOrEmpty(schSnippetItemRevisionGUID))
			{
				throw new ArgumentNullException("schSnippetItemRevisionGUID");
			}
			if (string.IsNullOrEmpty(uniqueId))
			{
				throw new ArgumentNullException("uniqueId");
			}
			if (string.IsNullOrEmpty(uniqueIdInReuseBlock))
			{
				throw new ArgumentNullException("uniqueIdInReuseBlock");
			}
			List<ISchDataReuseBlockInfo> reuseBlockInfoList = DataObject.GetReuseBlockInfoList();
			ISchDataReuseBlockInfo schDataReuseBlockInfo = reuseBlockInfoList.FirstOrDefault((ISchDataReuseBlockInfo i) => i.GetId().Equals(blockId, StringComparison.OrdinalIgnoreCase) && i.GetBlockVaultGuid().Equals(blockVaultGUID, StringComparison.OrdinalIgnoreCase) && i.GetBlockItemGuid().Equals(blockItemGUID, StringComparison.OrdinalIgnoreCase) && i.GetBlockItemRevisionGuid().Equals(blockItemRevisionGUID, StringComparison.OrdinalIgnoreCase) && i.GetSchSnippetVaultGuid().Equals(schSnippetVaultGUID, StringComparison.OrdinalIgnoreCase) && i.GetSchSnippetItemGuid().Equals(schSnippetItemGUID, StringComparison.OrdinalIgnoreCase) && i.GetSchSnippetItemRevisionGuid().Equals(schSnippetItemRevisionGUID, StringComparison.OrdinalIgnoreCase));
			ISchDataReuseBlockPartInfo iSchDataReuseBlockPartInfo;
			if (schDataReuseBlockInfo != null)
			{
				iSchDataReuseBlockPartInfo = schDataReuseBlockInfo.GetPartInfoList().FirstOrDefault((ISchDataReuseBlockPartInfo i) => i.GetUniqueId().Equals(uniqueId, StringComparison.OrdinalIgnoreCase));
				if (iSchDataReuseBlockPartInfo != null)
				{
					if (!iSchDataReuseBlockPartInfo.GetUniqueIdInReuseBlock().Equals(uniqueIdInReuseBlock, StringComparison.OrdinalIgnoreCase))
					{
						schDataReuseBlockInfo.GetPartInfoList().Remove(iSchDataReuseBlockPartInfo);
					}
					else
					{
						return;
					}
				}
			}
			else
			{
				schDataReuseBlockInfo = new SchDataReuseBlockInfo(blockId, blockVaultGUID, blockItemGUID, blockItemRevisionGUID, schSnippetVaultGUID, schSnippetItemGUID, schSnippetItemRevisionGUID);
				reuseBlockInfoList.Add(schDataReuseBlockInfo);
			}
			iSchDataReuseBlockPartInfo = new SchDataReuseBlockPartInfo(uniqueId, uniqueIdInReuseBlock);
			schDataReuseBlockInfo.GetPartInfoList().Add(iSchDataReuseBlockPartInfo);
		}

		/// <summary>
		/// After the base adds its objects, finds this sheet's position in oldObjectsList to use as
		/// owner index. It then appends an unlocked junction object for every automatic wire
		/// connection joining more than three objects.
		/// </summary>
		public override void AddAllToListForSave(ISafeInterfaceList oldObjectsList, ISafeInterfaceList newObjectsList)
		{
			base.AddAllToListForSave(oldObjectsList, newObjectsList);
			int ownerIndex = -1;
			int index = 0;
			while (ownerIndex == -1)
			{
				if (oldObjectsList.Get_ISafeInterfaceList(index) == this)
				{
					ownerIndex = index;
				}
				index++;
			}
			if (ownerIndex == -1)
			{
				return;
			}
			IConnectionsArray state_WireConnections = GetState_WireConnections();
			foreach (IConnection connection in ListUtils.GetObjects<IConnection>(state_WireConnections.GetState_ConnectionsCount(), state_WireConnections.GetState_Connection))
			{
				if (!connection.GetState_IsManualJunction() && connection.GetState_ObjectsCount() > 3)
				{
					SchJunction schJunction = SchJunction.Create(null);
					schJunction.SetState_Location(connection.GetState_Location());
					schJunction.SetState_OwnerIndexForSave(ownerIndex);
					schJunction.SetState_Locked(value: false);
					oldObjectsList.Add_ISafeInterfaceList(schJunction);
				}
			}
		}

		protected override bool SetFromParameters(Dictionary<string, string> parameters)
		{
			bool changed = base.SetFromParameters(parameters);
			Action<string> action = delegate(string val)
			{
				int fontIdFromDescription = SchDataFontManager.Instance.GetFontIdFromDescription(val);
				if (fontIdFromDescription > 0)
				{
					SetState_SystemFont(fontIdFromDescription);
				}
			};
			// The non-short-circuit | makes every property setter run even after an earlier one
			// reports a change. The result is true if any of them changed something, including the
			// base call. SystemFont is given as a font description and applied only when it
			// resolves to a positive font id.
			return changed | ParameterUtils.ProcessEnum<TSheetDocumentBorderStyle>(parameters, "DocumentBorderStyle", SetState_DocumentBorderStyle) | ParameterUtils.ProcessEnum<TSheetStyle>(parameters, "SheetStyle", SetState_SheetStyle) | ParameterUtils.ProcessEnum<TSheetOrientation>(parameters, "WorkspaceOrientation", SetState_WorkspaceOrientation) | ParameterUtils.Process(parameters, "UseCustomSheet", SetState_UseCustomSheet, GetState_UseCustomSheet) | ParameterUtils.Process(parameters, "CustomX", SetState_CustomX) | ParameterUtils.Process(parameters, "CustomY", SetState_CustomY) | ParameterUtils.Process(parameters, "CustomXZones", SetState_CustomXZones) | ParameterUtils.Process(parameters, "CustomYZones", SetState_CustomYZones) | ParameterUtils.Process(parameters, "CustomMarginWidth", SetState_CustomMarginWidth) | ParameterUtils.Process(parameters, "ShowTemplateGraphics", SetState_ShowTemplateGraphics, GetState_ShowTemplateGraphics) | ParameterUtils.Process(parameters, "TemplateFileName", SetState_TemplateFileName) | ParameterUtils.Process(parameters, "BorderOn", SetState_BorderOn, GetState_BorderOn) | ParameterUtils.Process(parameters, "ReferenceZonesOn", SetState_ReferenceZonesOn, GetState_ReferenceZonesOn) | ParameterUtils.Process(parameters, "TitleBlockOn", SetState_TitleBlockOn, GetState_TitleBlockOn) | ParameterUtils.Process(parameters, "SheetNumberSpaceSize", SetState_SheetNumberSpaceSize) | ParameterUtils.Process(parameters, "Color", SetState_Color) | ParameterUtils.Process(parameters, "AreaColor", SetState_AreaColor) | ParameterUtils.Process(parameters, "SnapGridOn", SetState_SnapGridOn, GetState_SnapGridOn) | ParameterUtils.Process(parameters, "SnapGridSize", SetState_SnapGridSize) | ParameterUtils.Process(parameters, "VisibleGridOn", SetState_VisibleGridOn, GetState_VisibleGridOn) | ParameterUtils.Process(parameters, "VisibleGridSize", SetState_VisibleGridSize) | ParameterUtils.Process(parameters, "HotSpotGridOn", SetState_HotSpotGridOn, GetState_HotspotGridOn) | ParameterUtils.Process(parameters, "HotSpotGridSize", SetState_HotSpotGridSize) | ParameterUtils.Process(parameters, "SystemFont", action);
		}

		public override void PostProcess_Import_FromUser(IClient client)
		{
			base.PostProcess_Import_FromUser(client);
			PostProcess_Import_FromUser_Internal();
		}

		public override void PostProcess_Import_FromUser()
		{
			base.PostProcess_Import_FromUser();
			PostProcess_Import_FromUser_Internal();
		}

		/// <summary>
		/// Clamps the custom sheet width and height to the range 1,000,000 to 650,000,000. Example:
		/// a CustomX of 500,000 becomes 1,000,000, and 700,000,000 becomes 650,000,000. Both import
		/// post-process overloads run this after their base call.
		/// </summary>
		private void PostProcess_Import_FromUser_Internal()
		{
			int maxCustomSize = 650000000;
			int minCustomSize = 1000000;
			if (GetState_CustomX() > maxCustomSize)
			{
				SetState_CustomX(maxCustomSize);
			}
			if (GetState_CustomX() < minCustomSize)
			{
				SetState_CustomX(minCustomSize);
			}
			if (GetState_CustomY() > maxCustomSize)
			{
				SetState_CustomY(maxCustomSize);
			}
			if (GetState_CustomY() < minCustomSize)
			{
				SetState_CustomY(minCustomSize);
			}
		}

		public override uint Get_UnderlineColorForDrawing(IBasicContainer container)
		{
			// With the net colour override preference on, a cached net colour for the container's
			// unique id takes priority. If there is no cache or no entry, the base colour is used.
			if (SchDataPreferences.Instance.GetNetColorOverride())
			{
				INetColorsCache netColorsCache = DataObject.GetNetColorsCache();
				if (netColorsCache != null && netColorsCache.TryGetNetColor(container.GetState_UniqueId(), out uint result))
				{
					return result;
				}
			}
			return base.Get_UnderlineColorForDrawing(container);
		}

		public override bool GetState_IsEditable()
		{
			// Device sheets are editable only when the preference allows device sheet editing, and
			// only if the base also allows editing.
			return base.GetState_IsEditable() && (!isDeviceSheet || SchDataPreferences.Instance.GetAllowDeviceSheetEditing());
		}

		public override void HandleAfterImportEvent(TFileFormatVersion fileFormatVersion)
		{
			base.HandleAfterImportEvent(fileFormatVersion);
			DataObject.FixPropertiesAfterImport();
		}

		public override void DocumentModifiedChanged(bool changed)
		{
			base.DocumentModifiedChanged(changed);
			// Only a change to modified invalidates the open-end cache. Becoming unmodified leaves
			// it as it was.
			if (changed)
			{
				openEndLocationsNeedRefresh = true;
			}
		}

		public void HandleBeforeExportV5()
		{
			// File version info is stamped only on schematic documents, and only when an
			// IImplementedFileVersionInfo is registered. Otherwise nothing happens.
			if (FileExtensionsHelper.IsSchematicDocument(GetState_DocumentName()))
			{
				IImplementedFileVersionInfo iImplementedFileVersionInfo = IoCProvider.ResolveOptional<IImplementedFileVersionInfo>();
				if (iImplementedFileVersionInfo != null)
				{
					DataObject.SetFileVersionInfo(iImplementedFileVersionInfo.ImplementedFileVersionInfo);
				}
			}
		}

		/// <summary>
		/// Plain flag on this instance; the setter and getter just store and return it.
		/// </summary>
		public override void SetState_Layer1EngineImportActive(bool value)
		{
			layer1EngineImportActive = value;
		}

		public override bool GetState_Layer1EngineImportActive()
		{
			return layer1EngineImportActive;
		}
	}
}
