/*
 * Holds schematic editor preferences in a lazily created, process-wide instance. Each setting is a
 * private field with a plain getter and setter, and none of the setters validates its value except
 * SetDefaultUnit. Sheet style dimensions live in a table indexed by TSheetStyle, which is read by
 * the size getters and overwritten by SetSheetStyle. The no-GUI flag is fetched once from global
 * settings and then cached. Colors are not stored here but delegated to a separate preferences
 * singleton.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.DataModel.Migration;
using Melnotro.Sch.DataModel.Objects;
using RT_SchDataModel;
using RT_Workspace;
using Rt_Schematic;
using TSheetStyle = Rt_Schematic.TSheetStyle;

namespace Melnotro.Sch.DataModel.Preferences
{
	public class SchDataPreferences : ISchDataPreferences
	{
		private static SchDataPreferences preferences;

		/// <summary>
		/// The instance is built on first access, and later accesses return that same object.
		/// Building it does not call Initialize.
		/// </summary>
		public static SchDataPreferences Instance => preferences ?? (preferences = new SchDataPreferences());

		/// <summary>
		/// Indexed by the integer value of a TSheetStyle. A style whose value lies outside the
		/// array's bounds throws IndexOutOfRangeException in both the getters and SetSheetStyle.
		/// </summary>
		private readonly SheetStyle[] sheetStyles = DefaultSheetStyles.GetDefaults();
		private TSheetStyle defaultSheetStyle;
		private TUnit defaultUnit;
		private TUnitSystem defaultUnitSystem;
		private bool displayStringsAsRotated;
		private int pinNameMargin;
		private int pinNumberMargin;
		/// <summary>
		/// A null value means global settings have not been read yet; the first IsNoGUIMode call
		/// fills it.
		/// </summary>
		private bool? isNoGUIMode;
		private bool expandComponentDesignators;
		private bool expandNetLabelsText;
		private bool expandPortsName;
		private bool expandSheetNumber;
		private bool expandDocumentNumber;
		private bool replaceEmptyValueWithName;
		private bool allowDeviceSheetEditing;
		private bool displayCrossOvers;
		private TLibraryScope libraryScope;
		private bool netColorOverride;
		private TSuperscriptMode superscriptDesignator;
		private TSuperscriptMode superscriptNetLabel;
		private TSuperscriptMode superscriptSheetNumber;
		private TSuperscriptMode superscriptDocumentNumber;
		private TSize manualJunctionsSize;
		private TSize wireAutoJunctionsSize;
		private TSize busAutoJunctionsSize;
		private bool manualJunctionsDisplay;
		private bool wireAutoJunctionsDisplay;
		private bool busAutoJunctionsDisplay;
		private bool protectGraphicallyLockedObjects;
		private bool convertSpecialStrings;
		private int multiPartNamingMethod;
		private string multiPartSeparator;
		private int afThickenDelay;
		private bool useOrcadPortWidth;
		private bool defaultPrimOverridesLibraryComment;
		private bool defaultPrimOverridesLibraryDesignator;
		private bool alwaysDrag;
		private bool defaultPrimsPermanent;
		private bool clickClearsSelection;
		private TObjectSet holdShiftToSelectObjectSet;
		private bool mustHoldShiftToSelect;
		private bool runInplaceEditing;

		/// <summary>
		/// Only replaceEmptyValueWithName is set here. Every other field keeps its type default
		/// (false, zero, the zero enum value, or null) until its setter is called.
		/// </summary>
		public void Initialize()
		{
			replaceEmptyValueWithName = true;
		}

		/// <summary>
		/// Nothing is cached in this class; each call returns the color singleton.
		/// </summary>
		public ISchDataColorPreferences GetColors() => SchDataColorPreferences.Instance;

		public TSheetStyle GetDefaultSheetStyle() => defaultSheetStyle;

		public TUnit GetDefaultUnit() => defaultUnit;

		public TUnitSystem GetDefaultUnitSystem() => defaultUnitSystem;

		public bool GetDisplayStringsAsRotated() => displayStringsAsRotated;

		public int GetPinNameMargin() => pinNameMargin;

		public int GetPinNumberMargin() => pinNumberMargin;

		/// <summary>
		/// Global settings are resolved only when the cache is null, so later changes there are not
		/// seen. If Resolve throws, the field stays null and the next call tries again.
		/// </summary>
		public bool IsNoGUIMode() => (isNoGUIMode ??
		                                           (isNoGUIMode =
			                                           IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.IsNoGUIMode()))
		                                          .Value;

		public void SetDefaultSheetStyle(TSheetStyle value) => defaultSheetStyle = value;

		/// <summary>
		/// The stored unit is always folded to Mils or Millimeters. For example,
		/// SetDefaultUnit(Inches) stores Millimeters and SetDefaultUnit(Dots) stores Mils.
		/// </summary>
		public void SetDefaultUnit(TUnit value) => defaultUnit = MigrationMinorV2.MigrateTUnit(value);

		public void SetDefaultUnitSystem(TUnitSystem unitSystem) => defaultUnitSystem = unitSystem;

		public void SetDisplayStringsAsRotated(bool value) => displayStringsAsRotated = value;

		/// <summary>
		/// Margins are stored as given, including negative values.
		/// </summary>
		public void SetPinNameMargin(int value) => pinNameMargin = value;

		public void SetPinNumberMargin(int value) => pinNumberMargin = value;

		#region ISchDataPreferences

		/// <summary>
		/// The accessors in this region are plain field reads and writes with no range checks or
		/// change notification.
		/// </summary>
		public bool GetExpandComponentDesignators() => expandComponentDesignators;

		public void SetExpandComponentDesignators(bool value) => expandComponentDesignators = value;

		public bool GetExpandNetLabelsText() => expandNetLabelsText;

		public void SetExpandNetLabelsText(bool value) => expandNetLabelsText = value;

		public bool GetExpandPortsName() => expandPortsName;

		public void SetExpandPortsName(bool value) => expandPortsName = value;

		public bool GetExpandSheetNumber() => expandSheetNumber;

		public void SetExpandSheetNumber(bool value) => expandSheetNumber = value;

		public bool GetExpandDocumentNumber() => expandDocumentNumber;

		public void SetExpandDocumentNumber(bool value) => expandDocumentNumber = value;

		/// <summary>
		/// This is the only flag with a non-default value once Initialize has run (true).
		/// </summary>
		public bool GetReplaceEmptyValueWithName() => replaceEmptyValueWithName;

		public void SetReplaceEmptyValueWithName(bool value) => replaceEmptyValueWithName = value;

		public bool GetAllowDeviceSheetEditing() => allowDeviceSheetEditing;

		public void SetAllowDeviceSheetEditing(bool value) => allowDeviceSheetEditing = value;

		public bool GetDisplayCrossOvers() => displayCrossOvers;

		public void SetDisplayCrossOvers(bool value) => displayCrossOvers = value;

		public TLibraryScope GetLibraryScope() => libraryScope;

		public void SetLibraryScope(TLibraryScope value) => libraryScope = value;

		public bool GetNetColorOverride() => netColorOverride;

		public void SetNetColorOverride(bool value) => netColorOverride = value;

		public TSuperscriptMode GetSuperscriptDesignator() => superscriptDesignator;

		public void SetSuperscriptDesignator(TSuperscriptMode value) => superscriptDesignator = value;

		public TSuperscriptMode GetSuperscriptNetLabel() => superscriptNetLabel;

		public void SetSuperscriptNetLabel(TSuperscriptMode value) => superscriptNetLabel = value;

		public TSuperscriptMode GetSuperscriptSheetNumber() => superscriptSheetNumber;

		public void SetSuperscriptSheetNumber(TSuperscriptMode value) => superscriptSheetNumber = value;

		public TSuperscriptMode GetSuperscriptDocumentNumber() => superscriptDocumentNumber;

		public void SetSuperscriptDocumentNumber(TSuperscriptMode value) => superscriptDocumentNumber = value;

		public TSize GetManualJunctionsSize() => manualJunctionsSize;

		public void SetManualJunctionsSize(TSize value) => manualJunctionsSize = value;

		public TSize GetWireAutoJunctionsSize() => wireAutoJunctionsSize;

		public void SetWireAutoJunctionsSize(TSize value) => wireAutoJunctionsSize = value;

		public TSize GetBusAutoJunctionsSize() => busAutoJunctionsSize;

		public void SetBusAutoJunctionsSize(TSize argValue) => busAutoJunctionsSize = argValue;

		public bool GetManualJunctionsDisplay() => manualJunctionsDisplay;

		public void SetManualJunctionsDisplay(bool argValue) => manualJunctionsDisplay = argValue;

		public bool GetWireAutoJunctionsDisplay() => wireAutoJunctionsDisplay;

		public void SetWireAutoJunctionsDisplay(bool argValue) => wireAutoJunctionsDisplay = argValue;

		public bool GetBusAutoJunctionsDisplay() => busAutoJunctionsDisplay;

		public void SetBusAutoJunctionsDisplay(bool argValue) => busAutoJunctionsDisplay = argValue;

		public bool GetProtectGraphicallyLockedObjects() => protectGraphicallyLockedObjects;

		public void SetProtectGraphicallyLockedObjects(bool value) => protectGraphicallyLockedObjects = value;

		public bool GetConvertSpecialStrings() => convertSpecialStrings;

		public void SetConvertSpecialStrings(bool value) => convertSpecialStrings = value;

		/// <summary>
		/// The naming method is an unchecked int; any value passed is stored as is.
		/// </summary>
		public int GetMultiPartNamingMethod() => multiPartNamingMethod;

		public void SetMultiPartNamingMethod(int value) => multiPartNamingMethod = value;

		/// <summary>
		/// The result is null until SetMultiPartSeparator is called.
		/// </summary>
		public string GetMultiPartSeparator() => multiPartSeparator;

		public void SetMultiPartSeparator(string value) => multiPartSeparator = value;

		public int GetAFThickenDelay() => afThickenDelay;

		public void SetAFThickenDelay(int argValue) => afThickenDelay = argValue;

		public bool GetUseOrcadPortWidth() => useOrcadPortWidth;

		public void SetUseOrcadPortWidth(bool argValue) => useOrcadPortWidth = argValue;

		public bool GetDefaultPrimOverridesLibraryComment() => defaultPrimOverridesLibraryComment;

		public void SetDefaultPrimOverridesLibraryComment(bool argValue) =>
			defaultPrimOverridesLibraryComment = argValue;

		public bool GetDefaultPrimOverridesLibraryDesignator() => defaultPrimOverridesLibraryDesignator;

		public void SetDefaultPrimOverridesLibraryDesignator(bool argValue) =>
			defaultPrimOverridesLibraryDesignator = argValue;

		public bool GetDefaultPrimsPermanent() => defaultPrimsPermanent;

		public void SetDefaultPrimsPermanent(bool argValue) => defaultPrimsPermanent = argValue;

		/// <summary>
		/// All five sheet style getters read one entry of sheetStyles. They reflect any earlier
		/// SetSheetStyle call on this instance.
		/// </summary>
		public int GetSheetStyleXSize(TSheetStyle argFSheetStyle) => sheetStyles[(int) argFSheetStyle].XSize;

		public int GetSheetStyleYSize(TSheetStyle argFSheetStyle) => sheetStyles[(int) argFSheetStyle].YSize;

		public int GetSheetStyleXZone(TSheetStyle argFSheetStyle) => sheetStyles[(int) argFSheetStyle].XZones;

		public int GetSheetStyleYZone(TSheetStyle argFSheetStyle) => sheetStyles[(int) argFSheetStyle].YZones;

		public int GetSheetStyleMarginWidth(TSheetStyle argFSheetStyle) => sheetStyles[(int) argFSheetStyle].MarginWidth;

		public bool GetAlwaysDrag() => alwaysDrag;

		public void SetAlwaysDrag(bool value) => alwaysDrag = value;

		public bool GetClickClearsSelection() => clickClearsSelection;

		public void SetClickClearsSelection(bool value) => clickClearsSelection = value;

		public TObjectSet GetHoldShiftToSelectObjectSet() => holdShiftToSelectObjectSet;

		/// <summary>
		/// The value is taken by ref but only read; the field receives whatever the argument holds
		/// when the call is made.
		/// </summary>
		public void SetHoldShiftToSelectObjectSet(ref TObjectSet value) =>
			holdShiftToSelectObjectSet = value;

		public bool GetMustHoldShiftToSelect() => mustHoldShiftToSelect;

		public void SetMustHoldShiftToSelect(bool value) => mustHoldShiftToSelect = value;

		public bool GetRunInplaceEditing() => runInplaceEditing;

		public void SetRunInplaceEditing(bool value) => runInplaceEditing = value;

		/// <summary>
		/// Overwrites all five dimensions of one style entry in place. Callers going through
		/// Instance share this table, so the change is visible to all of them.
		/// </summary>
		public void SetSheetStyle(TSheetStyle argFSheetStyle, int argFXSize, int argFYSize, int argFXZones,
			int argFYZones, int argFMarginWidth)
		{
			sheetStyles[(int) argFSheetStyle].XSize = argFXSize;
			sheetStyles[(int) argFSheetStyle].YSize = argFYSize;
			sheetStyles[(int) argFSheetStyle].XZones = argFXZones;
			sheetStyles[(int) argFSheetStyle].YZones = argFYZones;
			sheetStyles[(int) argFSheetStyle].MarginWidth = argFMarginWidth;
		}

		#endregion ISchDataPreferences
	}
}
