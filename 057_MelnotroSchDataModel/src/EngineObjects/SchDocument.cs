using System.Collections.Generic;
using System.IO;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using RT_ClientServerInterface;
using RT_SafeInterfaceList;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	/// <summary>
	/// Base for whole documents: sheets, libraries and harness drawings. The sheet, border and grid
	/// settings live on the data object; the server document that shows it, the selection and the
	/// view notifier live on this object.
	/// </summary>
	public abstract class SchDocument : SchParametrizedGroup, SCHInterfaces.ISchDocument, Rt_Schematic.ISch_Document
	{
		protected SchDocument(SchDataDocument dataObject) : base(dataObject)
		{
		}

		public new SchDataDocument DataObject => (SchDataDocument)GetDataObject();

		/// <summary>
		/// A document is a sheet unless it says otherwise, as libraries and harness documents do.
		/// </summary>
		public override TObjectId GetState_ObjectId()
		{
			return TObjectId.eSheet;
		}

		#region -- Server document and views

		/// <summary>
		/// The host's server document that shows this document; null while it is not open.
		/// </summary>
		public void SetOwner(IServerDocument owner)
		{
			this.owner = owner;
		}

		public IServerDocument ServerDocumentBasic()
		{
			return owner;
		}

		public ISCH_DocumentInterface ServerDocument()
		{
			return owner as ISCH_DocumentInterface;
		}

		/// <summary>
		/// The full file name of the server document, or an empty string while there is none.
		/// </summary>
		public string GetState_DocumentName()
		{
			return owner?.GetFileName() ?? documentName ?? string.Empty;
		}

		/// <summary>
		/// Made on first use; SchLib makes a library notifier.
		/// </summary>
		public IViewNotifier GetState_ViewNotifier()
		{
			return viewNotifier ?? (viewNotifier = GetViewNotifier());
		}

		/// <summary>
		/// The host makes the notifier of the document's views when the first notification is
		/// sent.
		/// </summary>
		protected virtual ViewNotifier GetViewNotifier()
		{
			return new ViewNotifier(() => SchDataModel.Instance.Helper.Document_CreateViewNotifier(this) as IViewNotifier);
		}

		/// <summary>
		/// Made on first use.
		/// </summary>
		public ISelectedObjects GetState_SelectedObjects()
		{
			return selectedObjects ?? (selectedObjects = new SelectedObjects(this));
		}

		public ISch_SelectionFilter GetState_SelectionFilter()
		{
			return selectionFilter ?? (selectionFilter = CreateSelectionFilter());
		}

		/// <summary>
		/// The host's filter of which objects may be selected; SchLib takes the library's.
		/// </summary>
		protected virtual ISch_SelectionFilter CreateSelectionFilter()
		{
			return SchDataModel.Instance.Helper.Document_CreateSelectionFilter() as ISch_SelectionFilter;
		}

		public override void GraphicallyInvalidate()
		{
			GetState_ViewNotifier().Notify_FullUpdate();
		}

		/// <summary>
		/// The file name used while the document has no server document to name it.
		/// </summary>
		public void SetState_DocumentName(string value)
		{
			documentName = value;
		}

		public bool GetState_InFileLoad() => inFileLoad;

		public void SetState_InFileLoad(bool value) => inFileLoad = value;

		public bool GetState_ModifiedInLoad() => modifiedInLoad;

		public void SetState_ModifiedInLoad(bool value) => modifiedInLoad = value;

		public bool GetState_SuccessfullyLoaded() => successfullyLoaded;

		public void SetState_SuccessfullyLoaded(bool value) => successfullyLoaded = value;

		/// <summary>
		/// The virtual world the views show: the sheet, from the origin to its size.
		/// </summary>
		public Basic.TCoordRect GetState_VirtualWorld() => virtualWorld;

		public void SetVirtualWorldToWorkspaceSize()
		{
			virtualWorld = new Basic.TCoordRect { x1 = 0, y1 = 0, x2 = GetState_SheetSizeX(), y2 = GetState_SheetSizeY() };
		}

		/// <summary>
		/// Removes and destroys the document's own objects of the kind.
		/// </summary>
		public void UnregisterAndFreeAllObjectsOfKind(TObjectId objectId)
		{
			FreeContainedObjects(new TObjectSet(objectId));
		}

		/// <summary>
		/// The template is drawn first, behind everything else.
		/// </summary>
		public void MoveTemplateToBeginning()
		{
			for (int i = 0; i < ObjectsCount(); i++)
			{
				if (GetObject(i) is SchBasicContainer template && template.GetState_ObjectId() == TObjectId.eTemplate)
				{
					MoveObjectToBeginning(template);
					return;
				}
			}
		}

		/// <summary>
		/// The views zoom onto everything the document shows.
		/// </summary>
		public void Zoom_All()
		{
			GetState_ViewNotifier().Notify_ZoomOnRectangle(GetState_BoundingRectangle((int)TBoundingRectangleType.brAllVisibleChildren));
		}

		/// <summary>
		/// The views zoom onto the whole sheet.
		/// </summary>
		public void Zoom_Document()
		{
			GetState_ViewNotifier().Notify_ZoomOnRectangle(new Basic.TCoordRect { x1 = 0, y1 = 0, x2 = GetState_SheetSizeX(), y2 = GetState_SheetSizeY() });
		}

		/// <summary>
		/// The views zoom onto the selection.
		/// </summary>
		public void Zoom_Selected()
		{
			GetState_ViewNotifier().Notify_ZoomOnRectangle(GetState_BoundingRectangle((int)TBoundingRectangleType.brAllSelectedChildren));
		}

		/// <summary>
		/// The filter selects what it finds, so the views zoom onto the selection.
		/// </summary>
		public void Zoom_Filter()
		{
			Zoom_Selected();
		}

		public void Notify_FullUpdate()
		{
			GetState_ViewNotifier().Notify_FullUpdate();
		}

		/// <summary>
		/// Called when the document's modified flag changes.
		/// </summary>
		public virtual void DocumentModifiedChanged(bool changed)
		{
		}

		/// <summary>
		/// Places a new object on the document: it joins the document's objects, taking a unique
		/// id there if it has none or one already in use.
		/// </summary>
		public virtual void I_RegisterInDocument(IBasicContainer container)
		{
			if (container != null && container.GetState_Container() != this)
			{
				AddContainedObject(container);
			}
		}

		/// <summary>
		/// Takes a registered object out of the document; an object held by another container is
		/// left alone.
		/// </summary>
		public virtual void I_UnRegisterFromDocument(IBasicContainer container)
		{
			if (container != null && container.GetState_Container() == this)
			{
				RemoveContainedObject(container);
			}
		}

		/// <summary>
		/// The object being placed interactively, from InitiatePlacementProcess until its
		/// FinalizePlacementProcess.
		/// </summary>
		public IGraphicalObject PlacedObject { get; private set; }

		public void InitiatePlacementProcess(IGraphicalObject graphicalObject)
		{
			PlacedObject = graphicalObject;
		}

		public void FinalizePlacementProcess(IGraphicalObject graphicalObject)
		{
			if (PlacedObject == graphicalObject)
			{
				PlacedObject = null;
			}
		}

		/// <summary>
		/// Removes and destroys every object the document holds.
		/// </summary>
		public void DeleteAll()
		{
			FreeAllContainedObjects();
		}

		/// <summary>
		/// Unlinks an object taken out of one of the document's own lists, so that it no longer
		/// points into this document.
		/// </summary>
		protected static void ResetOwnershipFields(SchContainedObject containedObject)
		{
			if (containedObject == null)
			{
				return;
			}
			containedObject.DataObject.SetOwnerContainer(null);
			containedObject.DataObject.SetInContainer(false);
		}

		public string GenerateUniqueID()
		{
			return DataObject.GenerateUniqueId();
		}

		public virtual uint Get_UnderlineColorForDrawing(IBasicContainer container)
		{
			return (container as IGraphicalObject)?.GetState_Color() ?? 0;
		}

		/// <summary>
		/// An object may be deleted while it can be edited.
		/// </summary>
		public bool CanDeleteObject(IGraphicalObject graphicalObject)
		{
			return graphicalObject != null && graphicalObject.GetState_IsEditable();
		}

		/// <summary>
		/// The first of the server document's views that is a graphical view, or null.
		/// </summary>
		public ISCH_GraphicalViewInterface GetGraphicalView()
		{
			int count = owner?.GetCount() ?? 0;
			for (int i = 0; i < count; i++)
			{
				if (owner.GetView(i) is ISCH_GraphicalViewInterface view)
				{
					return view;
				}
			}
			return null;
		}

		/// <summary>
		/// An object is editable in the current view when it is editable at all.
		/// </summary>
		public bool IsEditableInCurrentView(IGraphicalObject graphicalObject)
		{
			return (graphicalObject as IBasicContainer)?.GetState_IsEditable() ?? true;
		}

		public void UpdateDisplayForLogicalSheet()
		{
			currentRoomName = string.Empty;
			GetState_ViewNotifier().Notify_FullUpdate();
		}

		public void UpdateDisplayForChangedPhysicalSheet(string physicalName)
		{
			currentRoomName = physicalName ?? string.Empty;
			GetState_ViewNotifier().Notify_FullUpdate();
		}

		/// <summary>
		/// The room of the physical sheet the view shows; empty while it shows the logical sheet.
		/// </summary>
		public string GetCurrentRoomName()
		{
			return currentRoomName;
		}

		private string currentRoomName = string.Empty;

		/// <summary>
		/// The objects whose area reaches the location, topmost first; a coarse test widens the
		/// location by half the visible grid.
		/// </summary>
		public ISch_HitTest CreateHitTest(THitTestMode mode, rt_basic.TLocation location)
		{
			return new SchHitTest(HitObjects(mode, location));
		}

		private List<ISch_GraphicalObject> HitObjects(THitTestMode mode, rt_basic.TLocation location)
		{
			int tolerance = mode == THitTestMode.c_LocationCoarse ? GetState_VisibleGridSize() / 2 : 0;
			SchDataIterator iterator = new SchDataIterator(DataObject);
			iterator.AddAreaFilter(location.X - tolerance, location.Y - tolerance, location.X + tolerance, location.Y + tolerance);
			List<ISch_GraphicalObject> objects = new List<ISch_GraphicalObject>();
			foreach (ISchDataObject dataObject in iterator)
			{
				if (dataObject.GetOwner() is ISch_GraphicalObject graphicalObject)
				{
					objects.Insert(0, graphicalObject);
				}
			}
			return objects;
		}

		/// <summary>
		/// The hit objects whose kind is selectable or kept by the second set; an empty selectable
		/// set lets every kind through.
		/// </summary>
		public ISch_HitTest CreateFilteredHitTest(THitTestMode mode, rt_basic.TLocation location, ref TObjectSet selectableObjects, ref TObjectSet notIgnoredObjects, bool p1, bool p2)
		{
			TObjectSet selectable = selectableObjects;
			TObjectSet notIgnored = notIgnoredObjects;
			List<ISch_GraphicalObject> objects = new List<ISch_GraphicalObject>();
			foreach (ISch_GraphicalObject graphicalObject in HitObjects(mode, location))
			{
				TObjectId objectId = graphicalObject.GetState_ObjectId();
				if (selectable.GetValues().Length == 0 || selectable.ContainsValue(objectId) || notIgnored.ContainsValue(objectId))
				{
					objects.Add(graphicalObject);
				}
			}
			return new SchHitTest(objects);
		}

		/// <summary>
		/// The object itself when the location falls on it, else nothing.
		/// </summary>
		public ISch_HitTest CreateUseHandle(ISch_GraphicalObject graphicalObject, object view, rt_basic.TLocation location)
		{
			List<ISch_GraphicalObject> objects = HitObjects(THitTestMode.c_LocationCoarse, location);
			objects.RemoveAll(hitObject => hitObject != graphicalObject);
			return new SchHitTest(objects);
		}

		/// <summary>
		/// Polylines are kept as they were drawn, so there is nothing to join.
		/// </summary>
		public void OptimizeUseOfPolylines()
		{
		}

		public ISafeInterfaceList GetAllObjectsOfKind(TObjectId kind)
		{
			ISafeInterfaceList list = new SafeInterfaceList();
			SchDataIterator iterator = new SchDataIterator(DataObject);
			iterator.AddObjectIdFilter(new TObjectSet(new[] { kind }));
			foreach (ISchDataObject dataObject in iterator)
			{
				list.Add_ISafeInterfaceList(dataObject.GetOwner());
			}
			return list;
		}

		/// <summary>
		/// The host's expression manager, where the schematic server has registered one.
		/// </summary>
		public ISchExpressionManager GetExpressionManager()
		{
			return IoCProvider.ResolveOptional<ISchExpressionManager>();
		}

		/// <summary>
		/// After a load or a rename, the document's file parameters that the document holds take
		/// the values of its current file name.
		/// </summary>
		public void UpdateEnvironmentVariables()
		{
			string fullName = GetState_DocumentName();
			if (string.IsNullOrEmpty(fullName))
			{
				return;
			}
			SetSystemParameterText(RT_Workspace.TSystemParameterKind.eSystemParameter_DocumentFullName, fullName);
			SetSystemParameterText(RT_Workspace.TSystemParameterKind.eSystemParameter_DocumentName, Path.GetFileName(fullName));
			SetSystemParameterText(RT_Workspace.TSystemParameterKind.eSystemParameter_DocumentNameNoExt, Path.GetFileNameWithoutExtension(fullName));
			SetSystemParameterText(RT_Workspace.TSystemParameterKind.eSystemParameter_DocumentPath, Path.GetDirectoryName(fullName) ?? string.Empty);
		}

		private void SetSystemParameterText(RT_Workspace.TSystemParameterKind kind, string text)
		{
			GetState_ParameterByName(RT_Workspace.Consts.cSystemParameterNames[kind])?.SetState_Text(text);
		}

		public virtual string GetPopupMenuID()
		{
			return string.Empty;
		}

		/// <summary>
		/// Marks the fonts of the document and of every object in it, so that the font table
		/// saved with the document holds them.
		/// </summary>
		public virtual void MarkStyleEntryInStyleTable()
		{
			DataObject.MarkFontEntryInFontTable();
		}

		public virtual void PostProcess_Import_FromUser(IClient client)
		{
		}

		public virtual bool GetState_Layer1EngineImportActive()
		{
			return false;
		}

		public virtual void SetState_Layer1EngineImportActive(bool value)
		{
		}

		#endregion

		#region -- Units

		public TUnit GetState_Unit()
		{
			return DataObject.GetDisplayUnit();
		}

		public void SetState_Unit(TUnit value)
		{
			DataObject.SetDisplayUnit(value);
		}

		public TUnitSystem GetState_UnitSystem()
		{
			return GetState_Unit().ToUnitSystem();
		}

		#endregion

		#region -- Sheet

		/// <summary>
		/// Sets the sheet size, zones and margin from the custom settings or, without them, from
		/// the preferences' size for the sheet style. They can then be set one by one until the
		/// next refresh, which runs when the style or the custom settings change, on defaults and
		/// after a load.
		/// </summary>
		public void Update_SheetStyle()
		{
			if (DataObject.GetUseCustomSheet())
			{
				sheetSizeX = DataObject.GetCustomX();
				sheetSizeY = DataObject.GetCustomY();
				sheetZonesX = DataObject.GetCustomXZones();
				sheetZonesY = DataObject.GetCustomYZones();
				sheetMarginWidth = DataObject.GetCustomMarginWidth();
				return;
			}
			SchDataPreferences preferences = SchDataPreferences.Instance;
			TSheetStyle sheetStyle = DataObject.GetSheetStyle();
			sheetSizeX = preferences.GetSheetStyleXSize(sheetStyle);
			sheetSizeY = preferences.GetSheetStyleYSize(sheetStyle);
			sheetZonesX = preferences.GetSheetStyleXZone(sheetStyle);
			sheetZonesY = preferences.GetSheetStyleYZone(sheetStyle);
			sheetMarginWidth = preferences.GetSheetStyleMarginWidth(sheetStyle);
		}

		public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
		{
			base.SetState_Default(unit, isNewObject, byDataObject);
			Update_SheetStyle();
		}

		public override void HandleAfterImportEvent(TFileFormatVersion fileFormatVersion)
		{
			base.HandleAfterImportEvent(fileFormatVersion);
			Update_SheetStyle();
		}

		public int GetState_SheetSizeX() => sheetSizeX;

		public void SetState_SheetSizeX(int value) => sheetSizeX = value;

		public int GetState_SheetSizeY() => sheetSizeY;

		public void SetState_SheetSizeY(int value) => sheetSizeY = value;

		public int GetState_SheetZonesX() => sheetZonesX;

		public void SetState_SheetZonesX(int value) => sheetZonesX = value;

		public int GetState_SheetZonesY() => sheetZonesY;

		public void SetState_SheetZonesY(int value) => sheetZonesY = value;

		public int GetState_SheetMarginWidth() => sheetMarginWidth;

		public void SetState_SheetMarginWidth(int value) => sheetMarginWidth = value;

		public TSheetStyle GetState_SheetStyle() => DataObject.GetSheetStyle();

		public void SetState_SheetStyle(TSheetStyle value)
		{
			DataObject.SetSheetStyle(value);
			Update_SheetStyle();
		}

		public bool GetState_UseCustomSheet() => DataObject.GetUseCustomSheet();

		public void SetState_UseCustomSheet(bool value)
		{
			DataObject.SetUseCustomSheet(value);
			Update_SheetStyle();
		}

		public int GetState_CustomX() => DataObject.GetCustomX();

		public void SetState_CustomX(int value)
		{
			DataObject.SetCustomX(value);
			Update_SheetStyle();
		}

		public int GetState_CustomY() => DataObject.GetCustomY();

		public void SetState_CustomY(int value)
		{
			DataObject.SetCustomY(value);
			Update_SheetStyle();
		}

		public int GetState_CustomXZones() => DataObject.GetCustomXZones();

		public void SetState_CustomXZones(int value)
		{
			DataObject.SetCustomXZones(value);
			Update_SheetStyle();
		}

		public int GetState_CustomYZones() => DataObject.GetCustomYZones();

		public void SetState_CustomYZones(int value)
		{
			DataObject.SetCustomYZones(value);
			Update_SheetStyle();
		}

		public int GetState_CustomMarginWidth() => DataObject.GetCustomMarginWidth();

		public void SetState_CustomMarginWidth(int value)
		{
			DataObject.SetCustomMarginWidth(value);
			Update_SheetStyle();
		}

		public TSheetOrientation GetState_WorkspaceOrientation() => DataObject.GetWorkspaceOrientation();

		public void SetState_WorkspaceOrientation(TSheetOrientation value) => DataObject.SetWorkspaceOrientation(value);

		public TSheetDocumentBorderStyle GetState_DocumentBorderStyle() => DataObject.GetDocumentBorderStyle();

		public void SetState_DocumentBorderStyle(TSheetDocumentBorderStyle value) => DataObject.SetDocumentBorderStyle(value);

		public int GetState_SheetNumberSpaceSize() => DataObject.GetSheetNumberSpaceSize();

		public void SetState_SheetNumberSpaceSize(int value) => DataObject.SetSheetNumberSpaceSize(value);

		public bool GetState_BorderOn() => DataObject.GetBorderOn();

		public void SetState_BorderOn(bool value) => DataObject.SetBorderOn(value);

		public bool GetState_TitleBlockOn() => DataObject.GetTitleBlockOn();

		public void SetState_TitleBlockOn(bool value) => DataObject.SetTitleBlockOn(value);

		public bool GetState_ReferenceZonesOn() => DataObject.GetReferenceZonesOn();

		public void SetState_ReferenceZonesOn(bool value) => DataObject.SetReferenceZonesOn(value);

		public TSheetReferenceZoneStyle GetState_ReferenceZoneStyle() => DataObject.GetReferenceZoneStyle();

		public void SetState_ReferenceZoneStyle(TSheetReferenceZoneStyle value) => DataObject.SetReferenceZoneStyle(value);

		public bool GetState_ShowTemplateGraphics() => DataObject.GetShowTemplateGraphics();

		public void SetState_ShowTemplateGraphics(bool value) => DataObject.SetShowTemplateGraphics(value);

		public string GetState_TemplateFileName() => DataObject.GetTemplateFileName();

		public void SetState_TemplateFileName(string value) => DataObject.SetTemplateFileName(value);

		public int GetState_SystemFont() => DataObject.GetSystemFont();

		public void SetState_SystemFont(int value) => DataObject.SetSystemFont(value);

		#endregion

		#region -- Grids

		public bool GetState_SnapGridOn() => DataObject.GetSnapGridOn();

		public void SetState_SnapGridOn(bool value) => DataObject.SetSnapGridOn(value);

		public int GetState_SnapGridSize() => DataObject.GetSnapGridSize();

		public void SetState_SnapGridSize(int value) => DataObject.SetSnapGridSize(value);

		/// <summary>
		/// The value rounded up to the next multiple of the snap grid; unchanged without a grid.
		/// </summary>
		public int GridCoordinateUp(int value)
		{
			int gridSize = GetState_SnapGridSize();
			return gridSize > 0 ? (int)System.Math.Ceiling((double)value / gridSize) * gridSize : value;
		}

		public bool GetState_VisibleGridOn() => DataObject.GetVisibleGridOn();

		public void SetState_VisibleGridOn(bool value) => DataObject.SetVisibleGridOn(value);

		public int GetState_VisibleGridSize() => DataObject.GetVisibleGridSize();

		public void SetState_VisibleGridSize(int value) => DataObject.SetVisibleGridSize(value);

		public virtual bool GetState_HotspotGridOn() => DataObject.GetHotSpotGridOn();

		public virtual void SetState_HotSpotGridOn(bool value) => DataObject.SetHotSpotGridOn(value);

		public int GetState_HotspotGridSize() => DataObject.GetHotSpotGridSize();

		public void SetState_HotSpotGridSize(int value) => DataObject.SetHotSpotGridSize(value);

		void ISch_Document.SetState_HotspotGridOn(bool value) => SetState_HotSpotGridOn(value);

		void ISch_Document.SetState_HotspotGridSize(int value) => SetState_HotSpotGridSize(value);

		#endregion

		#region -- Vault

		public string GetState_ReleaseVaultGUID() => DataObject.GetReleaseVaultGUID();

		public virtual void SetState_ReleaseVaultGUID(string value) => DataObject.SetReleaseVaultGUID(value);

		public string GetState_ReleaseItemGUID() => DataObject.GetReleaseItemGUID();

		public string GetState_ItemRevisionGUID() => DataObject.GetItemRevisionGUID();

		public string GetTemplateVaultGUID() => DataObject.GetTemplateVaultGUID();

		public string GetTemplateItemGUID() => DataObject.GetTemplateItemGUID();

		public string GetTemplateRevisionGUID() => DataObject.GetTemplateRevisionGUID();

		public string GetTemplateVaultHRID() => DataObject.GetTemplateVaultHRID();

		public string GetTemplateRevisionHRID() => DataObject.GetTemplateRevisionHRID();

		#endregion

		private string documentName;

		private bool inFileLoad;

		private bool modifiedInLoad;

		private bool successfullyLoaded;

		private Basic.TCoordRect virtualWorld;

		private IServerDocument owner;

		private ViewNotifier viewNotifier;

		private ISch_SelectionFilter selectionFilter;

		private SelectedObjects selectedObjects;

		private int sheetSizeX;

		private int sheetSizeY;

		private int sheetZonesX;

		private int sheetZonesY;

		private int sheetMarginWidth;
	}
}
