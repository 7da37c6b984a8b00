/*
 * Holds a pin's electrical and drawing settings as plain fields behind get/set pairs, plus two
 * pin-function collections that the pin owns and exposes by reference. Setters store values
 * without checks, except that the string setters turn null into an empty string. CopyFieldsTo runs
 * the base copy first, then copies every pin field and fills the target's own function collections
 * rather than handing over these ones. SetDefault resets only the visibility, electrical type,
 * name, designator, hidden net name and the four text modes after the base defaults.
 * MarkFontEntryInFontTable flags the two custom font ids before the base call.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A pin of a component: its name and designator (number), electrical type, length, IEEE
	/// symbols, swap ids, how its name and designator are placed and drawn, and its alternate
	/// functions.
	/// </summary>
	public class SchDataPin : SchDataParametrizedGroup, ISchDataPin
	{
		/// <summary>
		/// The owner container and object id go straight to the base and no field is set here, so
		/// values come from the field initialisers until SetDefault runs.
		/// </summary>
		public SchDataPin(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public bool GetIsHidden() => isHidden;

		public void SetIsHidden(bool value) => isHidden = value;

		public int GetPinLength() => pinLength;

		/// <summary>
		/// There is no range check: zero or negative lengths are stored as given, and the same
		/// holds for the package length below.
		/// </summary>
		public void SetPinLength(int value) => pinLength = value;

		public int GetPinPackageLength() => pinPackageLength;

		public void SetPinPackageLength(int value) => pinPackageLength = value;

		public TRotationBy90 GetOrientation() => orientation;

		public void SetOrientation(TRotationBy90 value) => orientation = value;

		public string GetName() => name;

		/// <summary>
		/// Name and designator, like every string field here, are never null, because a null
		/// argument becomes an empty string.
		/// </summary>
		public void SetName(string value) => name = value ?? string.Empty;

		public string GetDesignator() => designator;

		public void SetDesignator(string value) => designator = value ?? string.Empty;

		public TPinElectrical GetElectrical() => electrical;

		public void SetElectrical(TPinElectrical value) => electrical = value;

		public TStdLogicState GetFormalType() => formalType;

		public void SetFormalType(TStdLogicState value) => formalType = value;

		public string GetDefaultValue() => defaultValue;

		public void SetDefaultValue(string value) => defaultValue = value ?? string.Empty;

		public string GetDescription() => description;

		public void SetDescription(string value) => description = value ?? string.Empty;

		public bool GetShowName() => showName;

		public void SetShowName(bool value) => showName = value;

		public bool GetShowDesignator() => showDesignator;

		public void SetShowDesignator(bool value) => showDesignator = value;

		public string GetHiddenNetName() => hiddenNetName;

		public void SetHiddenNetName(string value) => hiddenNetName = value ?? string.Empty;

		/// <summary>
		/// The four IEEE symbol slots are independent: each is stored and copied on its own, and
		/// SetDefault leaves all of them untouched.
		/// </summary>
		public TIeeeSymbol GetSymbolInner() => symbolInner;

		public void SetSymbolInner(TIeeeSymbol value) => symbolInner = value;

		public TIeeeSymbol GetSymbolOuter() => symbolOuter;

		public void SetSymbolOuter(TIeeeSymbol value) => symbolOuter = value;

		public TIeeeSymbol GetSymbolInnerEdge() => symbolInnerEdge;

		public void SetSymbolInnerEdge(TIeeeSymbol value) => symbolInnerEdge = value;

		public TIeeeSymbol GetSymbolOuterEdge() => symbolOuterEdge;

		public void SetSymbolOuterEdge(TIeeeSymbol value) => symbolOuterEdge = value;

		public TSize GetSymbolLineWidth() => symbolLineWidth;

		public void SetSymbolLineWidth(TSize value) => symbolLineWidth = value;

		/// <summary>
		/// The three swap ids are free text. Null becomes empty, and nothing here checks them
		/// against other pins.
		/// </summary>
		public string GetSwapIdPartAndPartPin() => swapIdPartAndPartPin;

		public void SetSwapIdPartAndPartPin(string value) => swapIdPartAndPartPin = value ?? string.Empty;

		public string GetSwapIdPin() => swapIdPin;

		public void SetSwapIdPin(string value) => swapIdPin = value ?? string.Empty;

		public string GetSwapIdPair() => swapIdPair;

		public void SetSwapIdPair(string value) => swapIdPair = value ?? string.Empty;

		/// <summary>
		/// The name's custom anchor, rotation, margins, font id and colour are stored whatever this
		/// mode holds, and no setter here changes one field because of another.
		/// </summary>
		public TPinItemMode GetNamePositionMode() => namePositionMode;

		public void SetNamePositionMode(TPinItemMode value) => namePositionMode = value;

		public TPinTextRotationAnchor GetNameCustomRotationAnchor() => nameCustomRotationAnchor;

		public void SetNameCustomRotationAnchor(TPinTextRotationAnchor value) => nameCustomRotationAnchor = value;

		public TRotationBy90 GetNameCustomRotationRelative() => nameCustomRotationRelative;

		public void SetNameCustomRotationRelative(TRotationBy90 value) => nameCustomRotationRelative = value;

		public int GetNameCustomPositionMargin() => nameCustomPositionMargin;

		public void SetNameCustomPositionMargin(int value) => nameCustomPositionMargin = value;

		public int GetNameCustomPositionVerticalMargin() => nameCustomPositionVerticalMargin;

		public void SetNameCustomPositionVerticalMargin(int value) => nameCustomPositionVerticalMargin = value;

		public TPinItemMode GetNameFontMode() => nameFontMode;

		public void SetNameFontMode(TPinItemMode value) => nameFontMode = value;

		public int GetNameCustomFontID() => nameCustomFontId;

		public void SetNameCustomFontID(int value) => nameCustomFontId = value;

		public uint GetNameCustomColor() => nameCustomColor;

		public void SetNameCustomColor(uint value) => nameCustomColor = value;

		/// <summary>
		/// The designator has the same set of mode and custom fields as the name, kept separately.
		/// </summary>
		public TPinItemMode GetDesignatorPositionMode() => designatorPositionMode;

		public void SetDesignatorPositionMode(TPinItemMode value) => designatorPositionMode = value;

		public TPinTextRotationAnchor GetDesignatorCustomRotationAnchor() => designatorCustomRotationAnchor;

		public void SetDesignatorCustomRotationAnchor(TPinTextRotationAnchor value) => designatorCustomRotationAnchor = value;

		public TRotationBy90 GetDesignatorCustomRotationRelative() => designatorCustomRotationRelative;

		public void SetDesignatorCustomRotationRelative(TRotationBy90 value) => designatorCustomRotationRelative = value;

		public int GetDesignatorCustomPositionMargin() => designatorCustomPositionMargin;

		public void SetDesignatorCustomPositionMargin(int value) => designatorCustomPositionMargin = value;

		public int GetDesignatorCustomPositionVerticalMargin() => designatorCustomPositionVerticalMargin;

		public void SetDesignatorCustomPositionVerticalMargin(int value) => designatorCustomPositionVerticalMargin = value;

		public TPinItemMode GetDesignatorFontMode() => designatorFontMode;

		public void SetDesignatorFontMode(TPinItemMode value) => designatorFontMode = value;

		public int GetDesignatorCustomFontID() => designatorCustomFontId;

		public void SetDesignatorCustomFontID(int value) => designatorCustomFontId = value;

		public uint GetDesignatorCustomColor() => designatorCustomColor;

		public void SetDesignatorCustomColor(uint value) => designatorCustomColor = value;

		public override void MarkFontEntryInFontTable()
		{
			// Both custom font ids are flagged even when the font modes are left at default; an id
			// that was never set is flagged as 0. The base call comes after these two.
			FontManager.SchDataFontManager.Instance.SetSaveFlag(nameCustomFontId);
			FontManager.SchDataFontManager.Instance.SetSaveFlag(designatorCustomFontId);
			base.MarkFontEntryInFontTable();
		}

		/// <summary>
		/// Stored as given; no unit or range is applied here.
		/// </summary>
		public double GetPropagationDelay() => propagationDelay;

		public void SetPropagationDelay(double value) => propagationDelay = value;

		public bool GetHidePinNameAsFunction() => hidePinNameAsFunction;

		public void SetHidePinNameAsFunction(bool value) => hidePinNameAsFunction = value;

		/// <summary>
		/// Returns the live collection, so changes made through it act on this pin. The same holds
		/// for the defined functions. Both fields are readonly, so the pin keeps the same two
		/// collections for its whole life.
		/// </summary>
		public ISchDataPinFunctions GetSelectedFunctions() => selectedFunctions;

		public ISchDataPinFunctions GetDefinedFunctions() => definedFunctions;

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// A target of another type gets only the base fields.
			if (argDataObject is not SchDataPin target)
			{
				return;
			}
			// Every field is assigned directly, including the custom font ids and colours, so the
			// target ends up with the same values whatever its own modes were.
			target.isHidden = isHidden;
			target.pinLength = pinLength;
			target.pinPackageLength = pinPackageLength;
			target.orientation = orientation;
			target.name = name;
			target.designator = designator;
			target.electrical = electrical;
			target.formalType = formalType;
			target.defaultValue = defaultValue;
			target.description = description;
			target.showName = showName;
			target.showDesignator = showDesignator;
			target.hiddenNetName = hiddenNetName;
			target.symbolInner = symbolInner;
			target.symbolOuter = symbolOuter;
			target.symbolInnerEdge = symbolInnerEdge;
			target.symbolOuterEdge = symbolOuterEdge;
			target.symbolLineWidth = symbolLineWidth;
			target.swapIdPartAndPartPin = swapIdPartAndPartPin;
			target.swapIdPin = swapIdPin;
			target.swapIdPair = swapIdPair;
			target.namePositionMode = namePositionMode;
			target.nameCustomRotationAnchor = nameCustomRotationAnchor;
			target.nameCustomRotationRelative = nameCustomRotationRelative;
			target.nameCustomPositionMargin = nameCustomPositionMargin;
			target.nameCustomPositionVerticalMargin = nameCustomPositionVerticalMargin;
			target.nameFontMode = nameFontMode;
			target.nameCustomFontId = nameCustomFontId;
			target.nameCustomColor = nameCustomColor;
			target.designatorPositionMode = designatorPositionMode;
			target.designatorCustomRotationAnchor = designatorCustomRotationAnchor;
			target.designatorCustomRotationRelative = designatorCustomRotationRelative;
			target.designatorCustomPositionMargin = designatorCustomPositionMargin;
			target.designatorCustomPositionVerticalMargin = designatorCustomPositionVerticalMargin;
			target.designatorFontMode = designatorFontMode;
			target.designatorCustomFontId = designatorCustomFontId;
			target.designatorCustomColor = designatorCustomColor;
			target.propagationDelay = propagationDelay;
			target.hidePinNameAsFunction = hidePinNameAsFunction;
			// The target's readonly collections stay its own, and CopyFrom is asked to fill them
			// from this pin's, so two pins never share a collection.
			target.selectedFunctions.CopyFrom(selectedFunctions);
			target.definedFunctions.CopyFrom(definedFunctions);
		}

		/// <summary>
		/// A new pin is a visible passive pin that shows its name and number, placed and drawn the
		/// default way.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			// Fields not listed here keep their current values. These include length, orientation,
			// IEEE symbols, swap ids, description, default value, the custom text settings and the
			// functions, so calling this on a used pin leaves them as they were.
			base.SetDefault(argUnit);
			isHidden = false;
			// Until this runs, electrical holds the enum's zero value, because its field has no
			// initialiser.
			electrical = TPinElectrical.eElectricPassive;
			showName = true;
			showDesignator = true;
			name = string.Empty;
			designator = string.Empty;
			hiddenNetName = string.Empty;
			// The four modes repeat the field initialisers, so any mode a caller had changed goes
			// back to ePinItemMode_Default.
			namePositionMode = TPinItemMode.ePinItemMode_Default;
			nameFontMode = TPinItemMode.ePinItemMode_Default;
			designatorPositionMode = TPinItemMode.ePinItemMode_Default;
			designatorFontMode = TPinItemMode.ePinItemMode_Default;
		}

		private bool isHidden;

		private int pinLength;

		private int pinPackageLength;

		private TRotationBy90 orientation;

		private string name = string.Empty;

		private string designator = string.Empty;

		private TPinElectrical electrical;

		private TStdLogicState formalType;

		private string defaultValue = string.Empty;

		private string description = string.Empty;

		/// <summary>
		/// These start true, as SetDefault also sets them, so a pin built without SetDefault still
		/// has both flags on.
		/// </summary>
		private bool showName = true;

		private bool showDesignator = true;

		private string hiddenNetName = string.Empty;

		private TIeeeSymbol symbolInner;

		private TIeeeSymbol symbolOuter;

		private TIeeeSymbol symbolInnerEdge;

		private TIeeeSymbol symbolOuterEdge;

		private TSize symbolLineWidth;

		private string swapIdPartAndPartPin = string.Empty;

		private string swapIdPin = string.Empty;

		private string swapIdPair = string.Empty;

		/// <summary>
		/// The four mode fields start at ePinItemMode_Default, the same value SetDefault writes.
		/// </summary>
		private TPinItemMode namePositionMode = TPinItemMode.ePinItemMode_Default;

		private TPinTextRotationAnchor nameCustomRotationAnchor;

		private TRotationBy90 nameCustomRotationRelative;

		private int nameCustomPositionMargin;

		private int nameCustomPositionVerticalMargin;

		private TPinItemMode nameFontMode = TPinItemMode.ePinItemMode_Default;

		/// <summary>
		/// Flagged by MarkFontEntryInFontTable; it stays 0 until a caller sets it, and the same
		/// goes for the designator's id.
		/// </summary>
		private int nameCustomFontId;

		private uint nameCustomColor;

		private TPinItemMode designatorPositionMode = TPinItemMode.ePinItemMode_Default;

		private TPinTextRotationAnchor designatorCustomRotationAnchor;

		private TRotationBy90 designatorCustomRotationRelative;

		private int designatorCustomPositionMargin;

		private int designatorCustomPositionVerticalMargin;

		private TPinItemMode designatorFontMode = TPinItemMode.ePinItemMode_Default;

		private int designatorCustomFontId;

		private uint designatorCustomColor;

		private double propagationDelay;

		private bool hidePinNameAsFunction;

		/// <summary>
		/// Created with the pin and never replaced; CopyFieldsTo fills these in place.
		/// </summary>
		private readonly SchDataPinFunctions selectedFunctions = new SchDataPinFunctions();

		private readonly SchDataPinFunctions definedFunctions = new SchDataPinFunctions();
	}
}
