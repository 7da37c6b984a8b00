/*
 * Holds the document-wide settings of a schematic data document as plain fields behind get/set
 * pairs, on top of the parametrized group it derives from, and reorders that group's child list.
 * Setters store values without checks. The one exception is that string setters turn null into an
 * empty string, so every string getter returns a non-null value from construction on. Two methods
 * act on other objects: MoveSpecialObjectsToTop reorders the children so template objects come
 * first, and UpdateHandle rewrites a child's handle after its unique id changes.
 * MarkFontEntryInFontTable flags the system font in the shared font manager before the base class
 * flags its own entries.
 */
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The data object of a whole document: a sheet, a library or a harness drawing. It holds the
	/// sheet's size, border and grid settings.
	/// </summary>
	public abstract class SchDataDocument : SchDataParametrizedGroup
	{
		/// <summary>
		/// The class is abstract and the constructor protected, so only derived document kinds are
		/// built; each passes its owner and object id through to the group base.
		/// </summary>
		protected SchDataDocument(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// The storage format the document was last written in.
		/// </summary>
		public string GetDataFormat() => dataFormat;

		/// <summary>
		/// Null becomes an empty string here and in every other string setter below, so callers
		/// reading the format never need a null check.
		/// </summary>
		public void SetDataFormat(string value) => dataFormat = value ?? string.Empty;

		/// <summary>
		/// Puts the template objects first among the children, in their order, so they lie under
		/// everything else.
		/// </summary>
		public void MoveSpecialObjectsToTop()
		{
			// position is the next slot for a template; it counts the templates already moved, so
			// it is never greater than i.
			int position = 0;
			// Count() is read on every pass, and moving a child does not change the number of
			// children. Example: children [A, T1, B, T2] give T1 moved to 0 at i = 1 and T2 moved
			// to 1 at i = 3, ending as [T1, T2, A, B].
			for (int i = 0; i < Count(); i++)
			{
				ISchDataObject child = GetAt(i);
				if (child.GetObjectID() == TObjectId.eTemplate)
				{
					// The post-increment gives this template the current slot and the next
					// template the slot after it, which keeps the templates in the order they were
					// found.
					MoveObjectToIndex(child, position++);
				}
			}
		}

		/// <summary>
		/// Starts empty, matching the null-to-empty rule of SetDataFormat.
		/// </summary>
		private string dataFormat = string.Empty;

		/// <summary>
		/// Grid sizes, unit, orientation, style and sheet sizes are stored as given; no setter here
		/// checks range, sign or consistency with the related on/off flags.
		/// </summary>
		public int GetHotSpotGridSize() => hotSpotGridSize;

		public void SetHotSpotGridSize(int value) => hotSpotGridSize = value;

		public TUnit GetDisplayUnit() => displayUnit;

		public void SetDisplayUnit(TUnit value) => displayUnit = value;

		public int GetSheetNumberSpaceSize() => sheetNumberSpaceSize;

		public void SetSheetNumberSpaceSize(int value) => sheetNumberSpaceSize = value;

		public void SetDocumentBorderStyle(TSheetDocumentBorderStyle value) => documentBorderStyle = value;

		public bool GetUseCustomSheet() => useCustomSheet;

		public void SetUseCustomSheet(bool value) => useCustomSheet = value;

		/// <summary>
		/// The custom sheet values are independent fields: setting them does not change
		/// useCustomSheet, and changing that flag keeps them.
		/// </summary>
		public int GetCustomX() => customX;

		public void SetCustomX(int value) => customX = value;

		public int GetCustomY() => customY;

		public void SetCustomY(int value) => customY = value;

		public int GetCustomXZones() => customXZones;

		public void SetCustomXZones(int value) => customXZones = value;

		public int GetCustomYZones() => customYZones;

		public void SetCustomYZones(int value) => customYZones = value;

		public int GetCustomMarginWidth() => customMarginWidth;

		public void SetCustomMarginWidth(int value) => customMarginWidth = value;

		public void SetShowTemplateGraphics(bool value) => showTemplateGraphics = value;

		public void SetTemplateFileName(string value) => templateFileName = value ?? string.Empty;

		public void SetBorderOn(bool value) => borderOn = value;

		public void SetReferenceZonesOn(bool value) => referenceZonesOn = value;

		public void SetTitleBlockOn(bool value) => titleBlockOn = value;

		public TSheetOrientation GetWorkspaceOrientation() => workspaceOrientation;

		public void SetWorkspaceOrientation(TSheetOrientation value) => workspaceOrientation = value;

		public void SetSystemFont(int value) => systemFont = value;

		public TSheetStyle GetSheetStyle() => sheetStyle;

		public void SetSheetStyle(TSheetStyle value) => sheetStyle = value;

		/// <summary>
		/// The model minor version the document was stored with; the migrations bring older ones up.
		/// </summary>
		public int GetMinorVersion() => minorVersion;

		/// <summary>
		/// Stored as given; nothing here compares it with the current model version or runs any
		/// migration.
		/// </summary>
		public void SetMinorVersion(int value) => minorVersion = value;

		public TSheetDocumentBorderStyle GetDocumentBorderStyle() => documentBorderStyle;

		public bool GetShowTemplateGraphics() => showTemplateGraphics;

		public string GetTemplateFileName() => templateFileName;

		public bool GetBorderOn() => borderOn;

		public bool GetReferenceZonesOn() => referenceZonesOn;

		public bool GetTitleBlockOn() => titleBlockOn;

		public int GetSystemFont() => systemFont;

		/// <summary>
		/// Marks the document's system font number as one to save, then lets the base class mark
		/// its own entries. The system font is marked on every call, whether or not any child uses
		/// it.
		/// </summary>
		public override void MarkFontEntryInFontTable()
		{
			FontManager.SchDataFontManager.Instance.SetSaveFlag(systemFont);
			base.MarkFontEntryInFontTable();
		}

		/// <summary>
		/// Objects of the document are named by their handle; a handle that was the object's old
		/// unique id follows it to the new one.
		/// </summary>
		public void UpdateHandle(ISchDataObject dataObject, string oldUniqueId)
		{
			// Only a handle still equal to the old id is replaced; any other handle is left as it
			// is. Example: with old id X, a handle X becomes the new unique id, while a handle Y
			// stays Y.
			if (dataObject.GetHandle() == oldUniqueId)
			{
				dataObject.SetHandle(dataObject.GetUniqueId());
			}
		}

		public bool GetHotSpotGridOn() => hotSpotGridOn;

		public void SetHotSpotGridOn(bool value) => hotSpotGridOn = value;

		public bool GetSnapGridOn() => snapGridOn;

		public void SetSnapGridOn(bool value) => snapGridOn = value;

		public int GetSnapGridSize() => snapGridSize;

		public void SetSnapGridSize(int value) => snapGridSize = value;

		public bool GetVisibleGridOn() => visibleGridOn;

		public void SetVisibleGridOn(bool value) => visibleGridOn = value;

		public int GetVisibleGridSize() => visibleGridSize;

		public void SetVisibleGridSize(int value) => visibleGridSize = value;

		public bool GetShowHiddenPins() => showHiddenPins;

		public void SetShowHiddenPins(bool value) => showHiddenPins = value;

		public TSheetReferenceZoneStyle GetReferenceZoneStyle() => referenceZoneStyle;

		public void SetReferenceZoneStyle(TSheetReferenceZoneStyle value) => referenceZoneStyle = value;

		/// <summary>
		/// The vault, item and revision identifiers below are opaque strings; they are kept as
		/// given and never parsed here.
		/// </summary>
		public string GetReleaseVaultGUID() => releaseVaultGUID;

		public void SetReleaseVaultGUID(string value) => releaseVaultGUID = value ?? string.Empty;

		public string GetReleaseItemGUID() => releaseItemGUID;

		public void SetReleaseItemGUID(string value) => releaseItemGUID = value ?? string.Empty;

		public string GetItemRevisionGUID() => itemRevisionGUID;

		public void SetItemRevisionGUID(string value) => itemRevisionGUID = value ?? string.Empty;

		public string GetTemplateVaultGUID() => templateVaultGUID;

		public void SetTemplateVaultGUID(string value) => templateVaultGUID = value ?? string.Empty;

		public string GetTemplateItemGUID() => templateItemGUID;

		public void SetTemplateItemGUID(string value) => templateItemGUID = value ?? string.Empty;

		public string GetTemplateRevisionGUID() => templateRevisionGUID;

		public void SetTemplateRevisionGUID(string value) => templateRevisionGUID = value ?? string.Empty;

		public string GetTemplateVaultHRID() => templateVaultHRID;

		public void SetTemplateVaultHRID(string value) => templateVaultHRID = value ?? string.Empty;

		public string GetTemplateRevisionHRID() => templateRevisionHRID;

		public void SetTemplateRevisionHRID(string value) => templateRevisionHRID = value ?? string.Empty;

		public string GetPropsVaultGUID() => propsVaultGUID;

		public void SetPropsVaultGUID(string value) => propsVaultGUID = value ?? string.Empty;

		public string GetPropsRevisionGUID() => propsRevisionGUID;

		public void SetPropsRevisionGUID(string value) => propsRevisionGUID = value ?? string.Empty;

		public string GetFileVersionInfo() => fileVersionInfo;

		public void SetFileVersionInfo(string value) => fileVersionInfo = value ?? string.Empty;

		/// <summary>
		/// Value-type fields start at their language defaults (0, false, the first enum value)
		/// until they are set.
		/// </summary>
		private int hotSpotGridSize;
		private TUnit displayUnit;
		private int sheetNumberSpaceSize;
		private TSheetDocumentBorderStyle documentBorderStyle;
		private bool useCustomSheet;
		private int customX;
		private int customY;
		private int customXZones;
		private int customYZones;
		private int customMarginWidth;
		private bool showTemplateGraphics;
		/// <summary>
		/// String fields start empty, in line with the setters' null-to-empty rule, so no getter
		/// returns null.
		/// </summary>
		private string templateFileName = string.Empty;
		private bool borderOn;
		private bool referenceZonesOn;
		private bool titleBlockOn;
		private TSheetOrientation workspaceOrientation;
		private int systemFont;
		private TSheetStyle sheetStyle;
		private int minorVersion;
		private bool hotSpotGridOn;
		private bool snapGridOn;
		private int snapGridSize;
		private bool visibleGridOn;
		private int visibleGridSize;
		private bool showHiddenPins;
		private TSheetReferenceZoneStyle referenceZoneStyle;
		private string releaseVaultGUID = string.Empty;
		private string releaseItemGUID = string.Empty;
		private string itemRevisionGUID = string.Empty;
		private string templateVaultGUID = string.Empty;
		private string templateItemGUID = string.Empty;
		private string templateRevisionGUID = string.Empty;
		private string templateVaultHRID = string.Empty;
		private string templateRevisionHRID = string.Empty;
		private string propsVaultGUID = string.Empty;
		private string propsRevisionGUID = string.Empty;
		private string fileVersionInfo = string.Empty;
	}
}
