/*
 * Wraps a schematic pin (ISch_Pin) as a data object whose properties can be read and edited as
 * named values. Each getter reads straight from the wrapped pin. Most setters write through the
 * base class's CallDomainSetter or InvokeDomainMethod and then raise OnPropertyChanged with the
 * property's name, so listeners refresh after the pin has changed. Boolean "customize position"
 * and "use local font" flags are stored on the pin as a TPinItemMode, and the pin's function list
 * is read and written through the SCHInterfaces.ISchPin interface. Font wrappers are built on
 * first access and then kept.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel {

	/// <summary>
	/// Getters dereference ParentObject without a null check, so reading them needs a wrapped
	/// object that is an ISch_Pin.
	/// </summary>
	public class SchPinDataObject : SchParametrizedGroupDataObject, IDesignatorDataObject {

		/// <summary>
		/// These names match the C# property names and are the strings passed to OnPropertyChanged,
		/// so renaming a property means changing its constant too.
		/// </summary>
		public const string NameCustomizePositionPropertyName = "NameCustomizePosition";
		public const string NameUseLocalFontSettingsPropertyName = "NameUseLocalFontSettings";
		/// <summary>
		/// Starts null and is filled by the first read of NameCustomFont. No shown code clears it,
		/// so later reads return the same wrapper.
		/// </summary>
		private SchFontWrapper nameCustomFont = null;

		public const string DesignatorCustomizePositionPropertyName = "DesignatorCustomizePosition";
		public const string DesignatorUseLocalFontSettingsPropertyName = "DesignatorUseLocalFontSettings";
		public const string FunctionsPropertyName = "Functions";
		private SchFontWrapper designatorCustomFont = null;


		public bool NameCustomizePosition {
			get => this.GetNameCustomizePosition();
			set => this.SetNameCustomizePosition(value);
		}

		public bool NameUseLocalFontSettings {
			get => this.GetNameUseLocalFontSettings();
			set => this.SetNameUseLocalFontSettings(value);
		}

		public SchFontWrapper NameCustomFont {
			get {
				// Passes the method groups GetNameFontId and GetNameTextColor as delegates, not
				// their current values. The ?? with an assignment builds the wrapper only when the
				// field is still null.
				return this.nameCustomFont ?? (this.nameCustomFont = SchFontWrapper.GetFont(this.GetNameFontId, this.GetNameTextColor));
			}
		}

		public bool IsMultiPartComponent {
			get {
				// Each ?. step falls back to false when the pin is unset or has no owning
				// component, so a loose pin reads as single-part.
				return this.ParentObject?.OwnerSchComponent()?.IsMultiPartComponent() ?? false;
			}
		}

		public int ComponentPartCount {
			get {
				// Reads 0 when either the pin or its owning component is missing, the same
				// fallbacks as IsMultiPartComponent.
				return this.ParentObject?.OwnerSchComponent()?.GetState_PartCountNoPart0() ?? 0;
			}
		}

		public int GetNameFontId() {
			return this.ParentObject.GetState_Name_CustomFontID();
		}

		public void SetNameFontId(int fontId) {
			// When ParentObject is null the write is skipped silently. No change notification is
			// raised here, whatever the outcome.
			if (this.ParentObject != null) {
				this.InvokeDomainMethod(() => {
					this.ParentObject.SetState_Name_CustomFontID(fontId);
				});
			}
		}

		public uint GetNameTextColor() {
			return this.ParentObject.GetState_Name_CustomColor();
		}

		/// <summary>
		/// Takes the colour as a uint and passes it to the pin unchanged.
		/// </summary>
		public void SetNameTextColor(uint textColor) {
			if (this.ParentObject != null) {
				this.InvokeDomainMethod(() => {
					this.ParentObject.SetState_Name_CustomColor(textColor);
				});
			}
		}

		public bool DesignatorCustomizePosition {
			get => this.GetDesignatorCustomizePosition();
			set => this.SetDesignatorCustomizePosition(value);
		}

		public bool DesignatorUseLocalFontSettings {
			get => this.GetDesignatorUseLocalFontSettings();
			set => this.SetDesignatorUseLocalFontSettings(value);
		}

		public string[] Functions {
			get => this.GetFunctions();
			set => this.SetFunctions(value);
		}

		/// <summary>
		/// Cached and built in the same way as NameCustomFont, but from the designator's font id
		/// and colour.
		/// </summary>
		public SchFontWrapper DesignatorCustomFont {
			get {
				return this.designatorCustomFont ?? (this.designatorCustomFont = SchFontWrapper.GetFont(this.GetDesignatorFontId, this.GetDesignatorTextColor));
			}
		}

		public int GetDesignatorFontId() {
			return this.ParentObject.GetState_Designator_CustomFontID();
		}

		/// <summary>
		/// Follows the same pattern as SetNameFontId: it skips the write when there is no pin and
		/// raises no notification.
		/// </summary>
		public void SetDesignatorFontId(int fontId) {
			if (this.ParentObject != null) {
				this.InvokeDomainMethod(() => {
					this.ParentObject.SetState_Designator_CustomFontID(fontId);
				});
			}
		}

		public uint GetDesignatorTextColor() {
			return this.ParentObject.GetState_Designator_CustomColor();
		}

		public void SetDesignatorTextColor(uint textColor) {
			if (this.ParentObject != null) {
				this.InvokeDomainMethod(() => {
					this.ParentObject.SetState_Designator_CustomColor(textColor);
				});
			}
		}

		private bool GetNameCustomizePosition() {
			// Only PinItemModeCustom reads as true; every other mode reads as false.
			return this.ParentObject.GetState_Name_PositionMode() == TPinItemMode.PinItemModeCustom;
		}

		private void SetNameCustomizePosition(bool newValue) {
			// True writes PinItemModeCustom and false writes PinItemModePinDefault. So if the pin
			// held some third mode, reading false and writing false would replace it with
			// PinDefault.
			if (newValue) {
				this.CallDomainSetter(val => this.ParentObject.SetState_Name_PositionMode(val), TPinItemMode.PinItemModeCustom);
			} else {
				this.CallDomainSetter(val => this.ParentObject.SetState_Name_PositionMode(val), TPinItemMode.PinItemModePinDefault);
			}

			// Raised after the domain write, so a listener that reads the property back sees the
			// new mode.
			this.OnPropertyChanged(NameCustomizePositionPropertyName);
		}

		private bool GetNameUseLocalFontSettings() {
			// Uses the same mapping as the position flag, but on the name's font mode.
			return this.ParentObject.GetState_Name_FontMode() == TPinItemMode.PinItemModeCustom;
		}

		private void SetNameUseLocalFontSettings(bool newValue) {
			if (newValue) {
				this.CallDomainSetter(val => this.ParentObject.SetState_Name_FontMode(val), TPinItemMode.PinItemModeCustom);
			} else {
				this.CallDomainSetter(val => this.ParentObject.SetState_Name_FontMode(val), TPinItemMode.PinItemModePinDefault);
			}

			this.OnPropertyChanged(NameUseLocalFontSettingsPropertyName);
		}

		private bool GetDesignatorCustomizePosition() {
			return this.ParentObject.GetState_Designator_PositionMode() == TPinItemMode.PinItemModeCustom;
		}

		/// <summary>
		/// Uses the same true/false to Custom/PinDefault mapping as the name flags, here for the
		/// designator's position mode.
		/// </summary>
		private void SetDesignatorCustomizePosition(bool newValue) {
			if (newValue) {
				this.CallDomainSetter(val => this.ParentObject.SetState_Designator_PositionMode(val), TPinItemMode.PinItemModeCustom);
			} else {
				this.CallDomainSetter(val => this.ParentObject.SetState_Designator_PositionMode(val), TPinItemMode.PinItemModePinDefault);
			}

			this.OnPropertyChanged(DesignatorCustomizePositionPropertyName);
		}

		private bool GetDesignatorUseLocalFontSettings() {
			return this.ParentObject.GetState_Designator_FontMode() == TPinItemMode.PinItemModeCustom;
		}

		/// <summary>
		/// Toggles the designator's font mode between Custom and PinDefault, then raises the
		/// DesignatorUseLocalFontSettings notification.
		/// </summary>
		private void SetDesignatorUseLocalFontSettings(bool newValue) {
			if (newValue) {
				this.CallDomainSetter(val => this.ParentObject.SetState_Designator_FontMode(val), TPinItemMode.PinItemModeCustom);
			} else {
				this.CallDomainSetter(val => this.ParentObject.SetState_Designator_FontMode(val), TPinItemMode.PinItemModePinDefault);
			}

			this.OnPropertyChanged(DesignatorUseLocalFontSettingsPropertyName);
		}

		private string[] GetFunctions() {
			System.Collections.Generic.List<string> resultAsList = new System.Collections.Generic.List<string>();
			// The functions API lives on SCHInterfaces.ISchPin, not on ISch_Pin, so the pin is
			// cast with as and tested for null.
			SCHInterfaces.ISchPin schPin = this.ParentObject as SCHInterfaces.ISchPin;

			if (schPin == null) {
				// A null pin, or a pin without that interface, gives an empty array, never null.
				return System.Array.Empty<string>();
			}

			int count = schPin.GetDefinedFunctionsCount();

			for (int i = 0; i < count; i++) {
				// The pin's function index starts at 1. With count 3 the loop asks for indices 1,
				// 2 and 3.
				string function = schPin.GetDefinedFunction(i + 1);

				// Null or empty entries are left out, so the array can be shorter than count. For
				// example, if entry 2 of 3 is empty, the result has 2 items.
				if (!string.IsNullOrEmpty(function)) {
					resultAsList.Add(function);
				}
			}

			return resultAsList.ToArray();
		}

		private void SetFunctions(string[] functions) {
			ISch_Pin parentObject = this.ParentObject;

			// A null pin also fails this pattern test, so nothing is written and no notification
			// is raised.
			if (!(parentObject is SCHInterfaces.ISchPin schPin)) {
				return;
			}

			this.InvokeDomainMethod(() => {
				// Clearing first makes the call replace the list. Without it, the new names would
				// be added after the old ones.
				schPin.ClearDefinedFunctions();

				// Entries are added as given, with no filtering. An empty string written here is
				// dropped on the next read by GetFunctions. A null array throws inside the domain
				// call.
				foreach (string function in functions) {
					schPin.AddDefinedFunction(function);
				}
			});

			// Raised once for the whole list, after the clear and every add have finished.
			this.OnPropertyChanged(FunctionsPropertyName);
		}
		/// <summary>
		/// Aliases ShowDesignator. A write therefore goes through SetShowDesignator and raises the
		/// "ShowDesignator" notification, not one named DesignatorVisible.
		/// </summary>
		public bool DesignatorVisible {
			get {
				return this.ShowDesignator;
			}

			set {
				this.ShowDesignator = value;
			}
		}

		public bool ShowDesignatorLocked {
			get {
				// Always false for pins.
				return false;
			}
		}

		/// <summary>
		/// An auto-property held only in this object. No shown code reads it from or writes it to
		/// the pin, and setting it raises no notification.
		/// </summary>
		public bool DesignatorLocked {
			get;
			set;
		}

		public SchPinDataObject() : base() {}

		/// <summary>
		/// The pin and helper go to the base constructor. The typed ParentObject below reads the
		/// stored object back from the base.
		/// </summary>
		public SchPinDataObject(ISch_Pin parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper) {}

		protected ISch_Pin ParentObject {
			get {
				// Hides the base property with an ISch_Pin view. The as cast gives null when the
				// stored object is of another type.
				return base.ParentObject as ISch_Pin;
			}
		}

		public override int ObjectId {
			get {
				// The same constant for every pin instance, whatever pin is wrapped.
				return 37;
			}
		}

		public string Name {
			get => this.GetName();
			set => this.SetName(value);
		}

		public string Designator {
			get => this.GetDesignator();
			set => this.SetDesignator(value);
		}

		public bool ShowName {
			get => this.GetShowName();
			set => this.SetShowName(value);
		}

		public bool ShowDesignator {
			get => this.GetShowDesignator();
			set => this.SetShowDesignator(value);
		}

		public TPinElectrical Electrical {
			get => this.GetElectrical();
			set => this.SetElectrical(value);
		}

		public string Description {
			get => this.GetDescription();
			set => this.SetDescription(value);
		}

		public bool IsHidden {
			get => this.GetIsHidden();
			set => this.SetIsHidden(value);
		}

		public string HiddenNetName {
			get => this.GetHiddenNetName();
			set => this.SetHiddenNetName(value);
		}

		public int PinLength {
			get => this.GetPinLength();
			set => this.SetPinLength(value);
		}

		/// <summary>
		/// Rotation is backed by the pin's Orientation state: the names differ, but it is the same
		/// value.
		/// </summary>
		public TRotationBy90 Rotation {
			get => this.GetRotation();
			set => this.SetRotation(value);
		}

		public int OwnerPartId {
			get => this.GetOwnerPartId();
			set => this.SetOwnerPartId(value);
		}

		public TIeeeSymbol Symbol_Inner {
			get => this.GetSymbol_Inner();
			set => this.SetSymbol_Inner(value);
		}

		public TIeeeSymbol Symbol_InnerEdge {
			get => this.GetSymbol_InnerEdge();
			set => this.SetSymbol_InnerEdge(value);
		}

		public TIeeeSymbol Symbol_OuterEdge {
			get => this.GetSymbol_OuterEdge();
			set => this.SetSymbol_OuterEdge(value);
		}

		public TIeeeSymbol Symbol_Outer {
			get => this.GetSymbol_Outer();
			set => this.SetSymbol_Outer(value);
		}

		public TSize Symbol_LineWidth {
			get => this.GetSymbol_LineWidth();
			set => this.SetSymbol_LineWidth(value);
		}

		/// <summary>
		/// Backed by the pin's Name_CustomPosition_Margin state; no shown pin state has
		/// "Horizontal" in its name.
		/// </summary>
		public int Name_CustomPosition_HorizontalMargin {
			get => this.GetName_CustomPosition_HorizontalMargin();
			set => this.SetName_CustomPosition_HorizontalMargin(value);
		}

		public int Name_CustomPosition_VerticalMargin {
			get => this.GetName_CustomPosition_VerticalMargin();
			set => this.SetName_CustomPosition_VerticalMargin(value);
		}

		public TRotationBy90 Name_CustomPosition_RotationRelative {
			get => this.GetName_CustomPosition_RotationRelative();
			set => this.SetName_CustomPosition_RotationRelative(value);
		}

		public TPinTextRotationAnchor Name_CustomPosition_RotationAnchor {
			get => this.GetName_CustomPosition_RotationAnchor();
			set => this.SetName_CustomPosition_RotationAnchor(value);
		}

		public int Designator_CustomPosition_HorizontalMargin {
			get => this.GetDesignator_CustomPosition_HorizontalMargin();
			set => this.SetDesignator_CustomPosition_HorizontalMargin(value);
		}

		public int Designator_CustomPosition_VerticalMargin {
			get => this.GetDesignator_CustomPosition_VerticalMargin();
			set => this.SetDesignator_CustomPosition_VerticalMargin(value);
		}

		public TRotationBy90 Designator_CustomPosition_RotationRelative {
			get => this.GetDesignator_CustomPosition_RotationRelative();
			set => this.SetDesignator_CustomPosition_RotationRelative(value);
		}

		public TPinTextRotationAnchor Designator_CustomPosition_RotationAnchor {
			get => this.GetDesignator_CustomPosition_RotationAnchor();
			set => this.SetDesignator_CustomPosition_RotationAnchor(value);
		}

		public string DefaultValue {
			get => this.GetDefaultValue();
			set => this.SetDefaultValue(value);
		}

		public int PinPackageLength {
			get => this.GetPinPackageLength();
			set => this.SetPinPackageLength(value);
		}

		/// <summary>
		/// The three swap-id properties map to the pin's SwapIdPart, SwapIdPin and SwapIdPartPin
		/// states. The underscore appears only in the property names here.
		/// </summary>
		public string SwapId_Part {
			get => this.GetSwapId_Part();
			set => this.SetSwapId_Part(value);
		}

		public string SwapId_Pin {
			get => this.GetSwapId_Pin();
			set => this.SetSwapId_Pin(value);
		}

		public string SwapId_PartPin {
			get => this.GetSwapId_PartPin();
			set => this.SetSwapId_PartPin(value);
		}

		public double PropagationDelay {
			get => this.GetPropagationDelay();
			set => this.SetPropagationDelay(value);
		}

		private string GetName() {
			return this.ParentObject.GetState_Name();
		}

		private void SetName(string newValue) {
			// CallDomainSetter receives a lambda and the value, and performs the write. The
			// notification on the next line uses the string literal of the property name.
			this.CallDomainSetter(val => this.ParentObject.SetState_Name(val), newValue);
			this.OnPropertyChanged("Name");
		}

		private string GetDesignator() {
			return this.ParentObject.GetState_Designator();
		}

		/// <summary>
		/// Like SetName, this sets the pin's designator text through CallDomainSetter, then
		/// notifies under the literal "Designator".
		/// </summary>
		private void SetDesignator(string newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Designator(val), newValue);
			this.OnPropertyChanged("Designator");
		}

		private bool GetShowName() {
			return this.ParentObject.GetState_ShowName();
		}

		private void SetShowName(bool newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_ShowName(val), newValue);
			this.OnPropertyChanged("ShowName");
		}

		private bool GetShowDesignator() {
			return this.ParentObject.GetState_ShowDesignator();
		}

		/// <summary>
		/// Also reached through DesignatorVisible. In both cases the notification name is
		/// "ShowDesignator".
		/// </summary>
		private void SetShowDesignator(bool newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_ShowDesignator(val), newValue);
			this.OnPropertyChanged("ShowDesignator");
		}

		private TPinElectrical GetElectrical() {
			return this.ParentObject.GetState_Electrical();
		}

		private void SetElectrical(TPinElectrical newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Electrical(val), newValue);
			this.OnPropertyChanged("Electrical");
		}

		private string GetDescription() {
			return this.ParentObject.GetState_Description();
		}

		private void SetDescription(string newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Description(val), newValue);
			this.OnPropertyChanged("Description");
		}

		private bool GetIsHidden() {
			return this.ParentObject.GetState_IsHidden();
		}

		/// <summary>
		/// Sets the pin's IsHidden flag. It is stored separately from HiddenNetName, which has its
		/// own setter below, and this setter does not touch it.
		/// </summary>
		private void SetIsHidden(bool newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_IsHidden(val), newValue);
			this.OnPropertyChanged("IsHidden");
		}

		private string GetHiddenNetName() {
			return this.ParentObject.GetState_HiddenNetName();
		}

		private void SetHiddenNetName(string newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_HiddenNetName(val), newValue);
			this.OnPropertyChanged("HiddenNetName");
		}

		private int GetPinLength() {
			return this.ParentObject.GetState_PinLength();
		}

		/// <summary>
		/// The length is passed as the int given, with no range check in this class.
		/// </summary>
		private void SetPinLength(int newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_PinLength(val), newValue);
			this.OnPropertyChanged("PinLength");
		}

		private TRotationBy90 GetRotation() {
			return this.ParentObject.GetState_Orientation();
		}

		/// <summary>
		/// Writes Orientation on the pin and notifies as "Rotation", the name that listeners bind
		/// to.
		/// </summary>
		private void SetRotation(TRotationBy90 newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Orientation(val), newValue);
			this.OnPropertyChanged("Rotation");
		}

		private int GetOwnerPartId() {
			return this.ParentObject.GetState_OwnerPartId();
		}

		/// <summary>
		/// Sets the pin's owning part id. ComponentPartCount gives the part count of the owning
		/// component; this setter does not compare the id against it.
		/// </summary>
		private void SetOwnerPartId(int newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_OwnerPartId(val), newValue);
			this.OnPropertyChanged("OwnerPartId");
		}

		private TIeeeSymbol GetSymbol_Inner() {
			return this.ParentObject.GetState_Symbol_Inner();
		}

		/// <summary>
		/// Each of the four IEEE symbol slots has its own getter/setter pair and notification name;
		/// this one is Symbol_Inner.
		/// </summary>
		private void SetSymbol_Inner(TIeeeSymbol newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Symbol_Inner(val), newValue);
			this.OnPropertyChanged("Symbol_Inner");
		}

		private TIeeeSymbol GetSymbol_InnerEdge() {
			return this.ParentObject.GetState_Symbol_InnerEdge();
		}

		private void SetSymbol_InnerEdge(TIeeeSymbol newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Symbol_InnerEdge(val), newValue);
			this.OnPropertyChanged("Symbol_InnerEdge");
		}

		private TIeeeSymbol GetSymbol_OuterEdge() {
			return this.ParentObject.GetState_Symbol_OuterEdge();
		}

		private void SetSymbol_OuterEdge(TIeeeSymbol newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Symbol_OuterEdge(val), newValue);
			this.OnPropertyChanged("Symbol_OuterEdge");
		}

		private TIeeeSymbol GetSymbol_Outer() {
			return this.ParentObject.GetState_Symbol_Outer();
		}

		private void SetSymbol_Outer(TIeeeSymbol newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Symbol_Outer(val), newValue);
			this.OnPropertyChanged("Symbol_Outer");
		}

		private TSize GetSymbol_LineWidth() {
			return this.ParentObject.GetState_Symbol_LineWidth();
		}

		/// <summary>
		/// Line width is passed through as the pin's TSize value, with no conversion here.
		/// </summary>
		private void SetSymbol_LineWidth(TSize newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Symbol_LineWidth(val), newValue);
			this.OnPropertyChanged("Symbol_LineWidth");
		}

		private int GetName_CustomPosition_HorizontalMargin() {
			return this.ParentObject.GetState_Name_CustomPosition_Margin();
		}

		/// <summary>
		/// Writes the pin's Margin state but notifies under the longer name
		/// Name_CustomPosition_HorizontalMargin.
		/// </summary>
		private void SetName_CustomPosition_HorizontalMargin(int newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Name_CustomPosition_Margin(val), newValue);
			this.OnPropertyChanged("Name_CustomPosition_HorizontalMargin");
		}

		private int GetName_CustomPosition_VerticalMargin() {
			return this.ParentObject.GetState_Name_CustomPosition_VerticalMargin();
		}

		private void SetName_CustomPosition_VerticalMargin(int newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Name_CustomPosition_VerticalMargin(val), newValue);
			this.OnPropertyChanged("Name_CustomPosition_VerticalMargin");
		}

		private TRotationBy90 GetName_CustomPosition_RotationRelative() {
			return this.ParentObject.GetState_Name_CustomPosition_RotationRelative();
		}

		/// <summary>
		/// The name's custom-position rotation and anchor are stored on the pin whatever the
		/// NameCustomizePosition flag says. This class does not tie them together.
		/// </summary>
		private void SetName_CustomPosition_RotationRelative(TRotationBy90 newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Name_CustomPosition_RotationRelative(val), newValue);
			this.OnPropertyChanged("Name_CustomPosition_RotationRelative");
		}

		private TPinTextRotationAnchor GetName_CustomPosition_RotationAnchor() {
			return this.ParentObject.GetState_Name_CustomPosition_RotationAnchor();
		}

		private void SetName_CustomPosition_RotationAnchor(TPinTextRotationAnchor newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Name_CustomPosition_RotationAnchor(val), newValue);
			this.OnPropertyChanged("Name_CustomPosition_RotationAnchor");
		}

		private int GetDesignator_CustomPosition_HorizontalMargin() {
			return this.ParentObject.GetState_Designator_CustomPosition_Margin();
		}

		/// <summary>
		/// Writes the designator's Margin state and notifies as
		/// Designator_CustomPosition_HorizontalMargin, the same as the name version above.
		/// </summary>
		private void SetDesignator_CustomPosition_HorizontalMargin(int newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Designator_CustomPosition_Margin(val), newValue);
			this.OnPropertyChanged("Designator_CustomPosition_HorizontalMargin");
		}

		private int GetDesignator_CustomPosition_VerticalMargin() {
			return this.ParentObject.GetState_Designator_CustomPosition_VerticalMargin();
		}

		private void SetDesignator_CustomPosition_VerticalMargin(int newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Designator_CustomPosition_VerticalMargin(val), newValue);
			this.OnPropertyChanged("Designator_CustomPosition_VerticalMargin");
		}

		private TRotationBy90 GetDesignator_CustomPosition_RotationRelative() {
			return this.ParentObject.GetState_Designator_CustomPosition_RotationRelative();
		}

		private void SetDesignator_CustomPosition_RotationRelative(TRotationBy90 newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Designator_CustomPosition_RotationRelative(val), newValue);
			this.OnPropertyChanged("Designator_CustomPosition_RotationRelative");
		}

		private TPinTextRotationAnchor GetDesignator_CustomPosition_RotationAnchor() {
			return this.ParentObject.GetState_Designator_CustomPosition_RotationAnchor();
		}

		/// <summary>
		/// Sets the designator's custom-position anchor as a TPinTextRotationAnchor. Like the other
		/// position fields, it is written whether or not DesignatorCustomizePosition is on.
		/// </summary>
		private void SetDesignator_CustomPosition_RotationAnchor(TPinTextRotationAnchor newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_Designator_CustomPosition_RotationAnchor(val), newValue);
			this.OnPropertyChanged("Designator_CustomPosition_RotationAnchor");
		}

		private string GetDefaultValue() {
			return this.ParentObject.GetState_DefaultValue();
		}

		/// <summary>
		/// Sets the pin's default value text through the same setter-then-notify order as the other
		/// string properties.
		/// </summary>
		private void SetDefaultValue(string newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_DefaultValue(val), newValue);
			this.OnPropertyChanged("DefaultValue");
		}

		private int GetPinPackageLength() {
			return this.ParentObject.GetState_PinPackageLength();
		}

		/// <summary>
		/// Stored separately from PinLength; neither setter changes the other.
		/// </summary>
		private void SetPinPackageLength(int newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_PinPackageLength(val), newValue);
			this.OnPropertyChanged("PinPackageLength");
		}

		private string GetSwapId_Part() {
			return this.ParentObject.GetState_SwapIdPart();
		}

		private void SetSwapId_Part(string newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_SwapIdPart(val), newValue);
			this.OnPropertyChanged("SwapId_Part");
		}

		private string GetSwapId_Pin() {
			return this.ParentObject.GetState_SwapIdPin();
		}

		private void SetSwapId_Pin(string newValue) {
			this.CallDomainSetter(val => this.ParentObject.SetState_SwapIdPin(val), newValue);
			this.OnPropertyChanged("SwapId_Pin");
		}

		private string GetSwapId_PartPin() {
			return this.ParentObject.GetState_SwapIdPartPin();
		}

		private void SetSwapId_PartPin(string newValue) {
			// Writes the pin's SwapIdPartPin state and notifies with the underscored property name
			// SwapId_PartPin.
			this.CallDomainSetter(val => this.ParentObject.SetState_SwapIdPartPin(val), newValue);
			this.OnPropertyChanged("SwapId_PartPin");
		}

		private double GetPropagationDelay() {
			return this.ParentObject.GetState_PropagationDelay();
		}

		private void SetPropagationDelay(double newValue) {
			// The double is passed to the pin unchanged; this class does no unit conversion or
			// validation.
			this.CallDomainSetter(val => this.ParentObject.SetState_PropagationDelay(val), newValue);
			this.OnPropertyChanged("PropagationDelay");
		}
	}
}
