/*
 * Declares three COM-visible interfaces through which native code and .NET share a schematic data
 * model: a data object, a list of data objects, and a set of editor preferences. An ISchDataObject
 * links to its surroundings in two ways: an owner typed as ISch_BasicContainer, and owner and
 * original containers that are themselves ISchDataObject, so objects can nest. ISchDataObjectList
 * holds such objects, is what UpdateOwner receives, and Replicate and CopyFieldsTo produce or fill
 * other data objects. The preferences interface is a flat set of getter and setter pairs plus
 * per-style sheet dimensions. Each interface is marshaled by explicit attributes, so the declared
 * types and member order form a binary contract with the native side.
 */
namespace RT_SchDataModel
{
  using System;
  using System.Collections.Generic;

  using System.Runtime.InteropServices;

  using Rt_Schematic;

  /// <summary>
  /// Interface for an object in the schematic data model
  /// </summary>
  [Guid("3062B336-6254-4857-A343-907D40AEA411")]
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ISchDataObject
  {
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
    ISch_BasicContainer GetOwner();

    /// <summary>
    /// The owner travels as a raw COM interface pointer. It is a separate link from the owner
    /// container set below, so an object can have both a basic-container owner and a data-object
    /// container at once.
    /// </summary>
    void SetOwner([In, MarshalAs(UnmanagedType.Interface)] ISch_BasicContainer argValue);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
    ISchDataObject GetOwnerContainer();

    /// <summary>
    /// The owner container is typed as ISchDataObject rather than ISch_BasicContainer, which lets
    /// data objects sit inside other data objects; GetOwnerContainerOwner further down returns the
    /// ISch_BasicContainer side.
    /// </summary>
    void SetOwnerContainer([In, MarshalAs(UnmanagedType.Interface)] ISchDataObject argObj);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
    ISchDataObject GetOriginalContainer();

    /// <summary>
    /// The original container has its own slot next to the owner container, so both can be held at
    /// the same time, and GetOriginalTopMostContainerOwner has a matching top-most query.
    /// </summary>
    void SetOriginalContainer([In, MarshalAs(UnmanagedType.Interface)] ISchDataObject argValue);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetIsAccessible();

    /// <summary>
    /// Every bool in these interfaces carries MarshalAs I1, so it crosses the boundary as one byte;
    /// without the attribute the marshaler would use a four-byte Win32 BOOL and the native
    /// signature would no longer match.
    /// </summary>
    void SetIsAccessible([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ---------------------------------------------------------------------------
    int GetIndexInSheetForSave();

    /// <summary>
    /// A plain 32-bit int needs no marshaling attribute; the interface sets no range for the save
    /// index.
    /// </summary>
    void SetIndexInSheetForSave(int argValue);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetIgnoreOnLoad();

    /// <summary>
    /// Like the other flags, this one is only a stored bool as far as the interface shows; what
    /// loading does with it is left to the implementation.
    /// </summary>
    void SetIgnoreOnLoad([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ---------------------------------------------------------------------------
    TObjectId GetObjectID();
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetInContainer();

    /// <summary>
    /// This flag is set separately from SetOwnerContainer, and nothing in the interface ties the
    /// two together.
    /// </summary>
    void SetInContainer([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetOwnerIndexForSaveAdditionalList();

    /// <summary>
    /// Despite the index-like name, this member reads and writes a one-byte bool, not a number; the
    /// int save index is the next pair.
    /// </summary>
    void SetOwnerIndexForSaveAdditionalList([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ---------------------------------------------------------------------------
    int GetOwnerIndexForSave();

    /// <summary>
    /// Pairs with the boolean above; both are settable on their own.
    /// </summary>
    void SetOwnerIndexForSave(int argValue);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetUniqueId();

    /// <summary>
    /// The unique id crosses as a COM BSTR. It can be written, while the object id from GetObjectID
    /// has no setter here.
    /// </summary>
    void SetUniqueId([In, MarshalAs(UnmanagedType.BStr)] string argValue);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
    ISchDataObject GetTopMostContainer();
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
    ISch_BasicContainer GetTopMostContainerOwner();
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
    ISch_BasicContainer GetOriginalTopMostContainerOwner();
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetHandle();

    /// <summary>
    /// The handle string can be assigned directly and can also be managed through CreateHandle,
    /// DestroyHandle and HandleNeeded at the end of the interface.
    /// </summary>
    void SetHandle([In, MarshalAs(UnmanagedType.BStr)] string argValue);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)] 
    ISch_BasicContainer GetOwnerDocumentOwner();
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)] 
		ISch_BasicContainer GetDocumentOwner();
    // ---------------------------------------------------------------------------
		void UpdateOwner([In, MarshalAs(UnmanagedType.Interface)] ISchDataObjectList argList);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
		ISchDataObject Replicate();
    // ---------------------------------------------------------------------------
		void CopyFieldsTo([In, MarshalAs(UnmanagedType.Interface)] ISchDataObject argDataObject);
    // ---------------------------------------------------------------------------
		void SetDefault(TUnitSystem argUnit);
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
		ISch_BasicContainer GetOwnerContainerOwner();
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
		bool IsGlobalObject();
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
		bool HandleNeeded();
    // ---------------------------------------------------------------------------
    void CreateHandle();
    /// <summary>
    /// With InterfaceIsIUnknown the methods occupy vtable slots in declaration order after
    /// IUnknown's three, so adding, removing or reordering members here changes the slots native
    /// callers use; the Guid fixes the interface id.
    /// </summary>
    void DestroyHandle();
  }
  /// <summary>
  /// Interface for a TDataObject List
  /// </summary>
  [Guid("61325535-13D0-4B70-8CB9-903725B3A7D7")]
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISchDataObjectList
	{
		/// <summary>
		/// Objects go into and come out of the list as COM interface pointers. Like ISchDataObject,
		/// the list's member order sets its vtable layout.
		/// </summary>
		void Add([In, MarshalAs(UnmanagedType.Interface)] ISchDataObject argObject);
		/// <summary>
		/// Insert takes the position before the object, and Update uses the same argument order.
		/// </summary>
		void Insert(int argIndex, [In, MarshalAs(UnmanagedType.Interface)] ISchDataObject argObject);
		/// <summary>
		/// Update has the same signature shape as Insert but a separate vtable slot, so the two
		/// cannot be swapped in the declaration.
		/// </summary>
		void Update(int argIndex, [In, MarshalAs(UnmanagedType.Interface)] ISchDataObject argObject);
		/// <summary>
		/// Clear takes no arguments and returns nothing.
		/// </summary>
		void Clear();
		/// <summary>
		/// IndexOf maps an object to an int position. What it returns for an absent object is not
		/// fixed by this declaration.
		/// </summary>
		int IndexOf([In, MarshalAs(UnmanagedType.Interface)] ISchDataObject argObject);
		/// <summary>
		/// Delete works only by position, so removing a known object takes IndexOf followed by
		/// Delete.
		/// </summary>
		void Delete(int argIndex);
    /// <summary>
    /// Count is a method rather than a property, and together with Get it is the only way to read
    /// entries back.
    /// </summary>
    int Count();
    [return: MarshalAs(UnmanagedType.Interface)]
    ISchDataObject Get(int argIndex);
	}
  // --------------------------------------------
  // -------------   Preferences   --------------
  // --------------------------------------------
  [Guid("319A8FEA-9E71-43DB-9A1F-C4EAE8B8E17F")]
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ISchDataPreferences
	{
    // ---------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.Interface)]
    ISchDataColorPreferences GetColors();
    // ---------------------------------------------------------------------------
    TSheetStyle GetDefaultSheetStyle();
    /// <summary>
    /// The default sheet style is one TSheetStyle value. Each style's sizes, zones and margin are
    /// read per style through the five GetSheetStyle getters but written all at once through
    /// SetSheetStyle.
    /// </summary>
    void SetDefaultSheetStyle(TSheetStyle argValue);
    // ---------------------------------------------------------------------------
    TUnit GetDefaultUnit();
    /// <summary>
    /// The default here is a TUnit, while ISchDataObject.SetDefault takes a TUnitSystem, so the two
    /// are different types.
    /// </summary>
    void SetDefaultUnit(TUnit argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetDisplayStringsAsRotated();
    /// <summary>
    /// Like every bool setter in this interface, the argument is marshaled as one byte to match the
    /// one-byte getter result.
    /// </summary>
    void SetDisplayStringsAsRotated([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------
    int GetPinNameMargin();
    /// <summary>
    /// Pin name and pin number margins are separate int settings; the interface fixes no unit or
    /// range.
    /// </summary>
    void SetPinNameMargin(int argValue);    
    // ----------------------------------------------------------------------------
    int GetPinNumberMargin();
    /// <summary>
    /// Paired with the pin name margin above.
    /// </summary>
    void SetPinNumberMargin(int argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetExpandComponentDesignators();
    /// <summary>
    /// The five Expand flags from here on are independent bools, one per kind of text: designators,
    /// net labels, port names, sheet numbers and document numbers.
    /// </summary>
    void SetExpandComponentDesignators([MarshalAs(UnmanagedType.I1)] bool argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetExpandNetLabelsText();
    /// <summary>
    /// One of the Expand flags; it has a matching superscript mode further down.
    /// </summary>
    void SetExpandNetLabelsText([MarshalAs(UnmanagedType.I1)] bool argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetExpandPortsName();
    /// <summary>
    /// Ports have an Expand flag but no superscript mode in this interface.
    /// </summary>
    void SetExpandPortsName([MarshalAs(UnmanagedType.I1)] bool argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetExpandSheetNumber();
    /// <summary>
    /// Sheet numbers have both an Expand flag and a superscript mode.
    /// </summary>
    void SetExpandSheetNumber([MarshalAs(UnmanagedType.I1)] bool argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetExpandDocumentNumber();
    /// <summary>
    /// Document numbers likewise have a superscript mode below.
    /// </summary>
    void SetExpandDocumentNumber([MarshalAs(UnmanagedType.I1)] bool argValue);      
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetReplaceEmptyValueWithName();
    /// <summary>
    /// A standalone bool with no paired mode.
    /// </summary>
    void SetReplaceEmptyValueWithName([MarshalAs(UnmanagedType.I1)] bool argValue);      
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetAllowDeviceSheetEditing();
    /// <summary>
    /// Another standalone bool.
    /// </summary>
    void SetAllowDeviceSheetEditing([MarshalAs(UnmanagedType.I1)] bool argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetDisplayCrossOvers();
    /// <summary>
    /// The getter and setter exchange a one-byte bool.
    /// </summary>
    void SetDisplayCrossOvers([MarshalAs(UnmanagedType.I1)] bool argValue);    
    // ----------------------------------------------------------------------------
    RT_Workspace.TLibraryScope GetLibraryScope();
    /// <summary>
    /// The library scope type comes from the RT_Workspace namespace rather than the schematic types
    /// used elsewhere.
    /// </summary>
    void SetLibraryScope(RT_Workspace.TLibraryScope argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetNetColorOverride();
    /// <summary>
    /// A standalone bool.
    /// </summary>
    void SetNetColorOverride([MarshalAs(UnmanagedType.I1)] bool argValue);   
    // ----------------------------------------------------------------------------
    TSuperscriptMode GetSuperscriptDesignator();
    /// <summary>
    /// Superscript handling is set per text kind: designator, net label, sheet number and document
    /// number each have their own TSuperscriptMode.
    /// </summary>
    void SetSuperscriptDesignator(TSuperscriptMode argValue);   
    // ----------------------------------------------------------------------------
    TSuperscriptMode GetSuperscriptNetLabel();
    /// <summary>
    /// Net label mode, independent of the designator mode.
    /// </summary>
    void SetSuperscriptNetLabel(TSuperscriptMode argValue);    
    // ----------------------------------------------------------------------------
    TSuperscriptMode GetSuperscriptSheetNumber();
    /// <summary>
    /// Sheet number mode.
    /// </summary>
    void SetSuperscriptSheetNumber(TSuperscriptMode argValue);       
    // ----------------------------------------------------------------------------
    TSuperscriptMode GetSuperscriptDocumentNumber();
    /// <summary>
    /// Document number mode; it matches the last of the Expand flags above.
    /// </summary>
    void SetSuperscriptDocumentNumber(TSuperscriptMode argValue);     
    // ----------------------------------------------------------------------------
    TSize GetManualJunctionsSize();
    /// <summary>
    /// Manual, wire and bus junctions each have a TSize and a matching display flag below, six
    /// settings in all.
    /// </summary>
    void SetManualJunctionsSize(TSize argValue);
    // ----------------------------------------------------------------------------
    TSize GetWireAutoJunctionsSize();
    /// <summary>
    /// Wire auto-junction size.
    /// </summary>
    void SetWireAutoJunctionsSize(TSize argValue);
    // ----------------------------------------------------------------------------
    TSize GetBusAutoJunctionsSize();
    /// <summary>
    /// Bus auto-junction size.
    /// </summary>
    void SetBusAutoJunctionsSize(TSize argValue);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetManualJunctionsDisplay();
    /// <summary>
    /// Display flag for the manual junction size above.
    /// </summary>
    void SetManualJunctionsDisplay([MarshalAs(UnmanagedType.I1)] bool argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetWireAutoJunctionsDisplay();
    /// <summary>
    /// Display flag for wire auto-junctions.
    /// </summary>
    void SetWireAutoJunctionsDisplay([MarshalAs(UnmanagedType.I1)] bool argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetBusAutoJunctionsDisplay();
    /// <summary>
    /// Display flag for bus auto-junctions.
    /// </summary>
    void SetBusAutoJunctionsDisplay([MarshalAs(UnmanagedType.I1)] bool argValue);     
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetProtectGraphicallyLockedObjects();
    /// <summary>
    /// A standalone bool.
    /// </summary>
    void SetProtectGraphicallyLockedObjects([MarshalAs(UnmanagedType.I1)] bool argValue);     
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetConvertSpecialStrings();
    /// <summary>
    /// A standalone bool.
    /// </summary>
    void SetConvertSpecialStrings([MarshalAs(UnmanagedType.I1)] bool argValue);      
    // ----------------------------------------------------------------------------
    int GetMultiPartNamingMethod();
    /// <summary>
    /// The naming method is a bare int, not an enum, so the interface itself gives no meaning to
    /// its values.
    /// </summary>
    void SetMultiPartNamingMethod(int argValue);    
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetMultiPartSeparator();
    /// <summary>
    /// The separator crosses as a BSTR. It has no In attribute, unlike SetUniqueId, but a string
    /// passed by value is marshaled in only by default, so the two behave alike.
    /// </summary>
    void SetMultiPartSeparator([MarshalAs(UnmanagedType.BStr)] string argValue);    
    // ----------------------------------------------------------------------------
    int GetAFThickenDelay();
    /// <summary>
    /// A bare int; the interface states no unit.
    /// </summary>
    void SetAFThickenDelay(int argValue);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetUseOrcadPortWidth();
    /// <summary>
    /// A standalone bool.
    /// </summary>
    void SetUseOrcadPortWidth([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetDefaultPrimOverridesLibraryComment();
    /// <summary>
    /// This and the next two setters are independent bools for default primitives.
    /// </summary>
    void SetDefaultPrimOverridesLibraryComment([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetDefaultPrimOverridesLibraryDesignator();
    /// <summary>
    /// Designator counterpart of the comment override above.
    /// </summary>
    void SetDefaultPrimOverridesLibraryDesignator([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetDefaultPrimsPermanent();
    /// <summary>
    /// Last of the default-primitive flags.
    /// </summary>
    void SetDefaultPrimsPermanent([MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------
    int GetSheetStyleXSize(TSheetStyle argFSheetStyle);
    // ----------------------------------------------------------------------------
    int GetSheetStyleYSize(TSheetStyle argFSheetStyle);
    // ----------------------------------------------------------------------------
    int GetSheetStyleXZone(TSheetStyle argFSheetStyle);
    // ----------------------------------------------------------------------------
    int GetSheetStyleYZone(TSheetStyle argFSheetStyle);
    // ----------------------------------------------------------------------------
    int GetSheetStyleMarginWidth(TSheetStyle argFSheetStyle);
    // ----------------------------------------------------------------------------
		void SetSheetStyle(
      TSheetStyle argFSheetStyle, 
      int argFXSize, int argFYSize, 
      int argFXZones, int argFYZones, 
      int argFMarginWidth);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetAlwaysDrag();
    /// <summary>
    /// The explicit In matches the default for a by-value bool; the I1 attribute is what matters
    /// for layout.
    /// </summary>
    void SetAlwaysDrag([In, MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetClickClearsSelection();
    /// <summary>
    /// A standalone bool.
    /// </summary>
    void SetClickClearsSelection([In, MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------
    TObjectSet GetHoldShiftToSelectObjectSet();
    /// <summary>
    /// The getter returns TObjectSet by value, while the setter takes it by reference marked In, so
    /// the value is marshaled to the callee and changes the callee makes are not copied back.
    /// </summary>
    void SetHoldShiftToSelectObjectSet([In] ref TObjectSet argValue);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetMustHoldShiftToSelect();
    /// <summary>
    /// This bool sits next to the object set above; both are read and written separately.
    /// </summary>
    void SetMustHoldShiftToSelect([In, MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------
    [return: MarshalAs(UnmanagedType.I1)]
    bool GetRunInplaceEditing();
    /// <summary>
    /// Last member, and so the last vtable slot; new members belong after it to keep earlier slots
    /// unchanged.
    /// </summary>
    void SetRunInplaceEditing([In, MarshalAs(UnmanagedType.I1)] bool argValue);
    // ----------------------------------------------------------------------------		
	}
}
