/*
 * Holds the state of a placed schematic component: its part and display-mode selection,
 * orientation, display and lock flags, library and vault references, aliases, and its designator
 * and comment objects. The part and display mode chosen here drive UpdatePrimitivesAccessibility,
 * which hides the primitives of other parts among the children, and
 * ValidateImplementationsCurrentState keeps one current implementation per model type; the V5
 * library importer calls both after reading a component and its children. CopyFieldsTo and
 * SetDefault cover the same fields, and every string setter turns null into an empty string, so
 * the string getters never return null.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.DataModel.Objects.Types;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using RT_Workspace;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A placed component and its parts. The designator and the comment are field objects: they
	/// are saved and iterated with the component, not as its children.
	/// </summary>
	public class SchDataComponent : SchDataParametrizedGroup, ISchDataComponent, ISchDataDataObjectBasedOwnerSch
	{
		/// <summary>
		/// The designator and comment are created per instance, without an owner, by the field
		/// initializers below.
		/// </summary>
		public SchDataComponent(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataComponent(SchDataComponent source) : base(source)
		{
		}

		public SchDataDesignator GetSchDesignator() => designator;

		public void SetSchDesignator(SchDataDesignator value) => designator = value;

		public SchDataParameter GetSchComment() => comment;

		public void SetSchComment(SchDataParameter value) => comment = value;

		public ISchDataParameter GetDesignator() => designator;

		public ISchDataParameter GetComment() => comment;

		/// <summary>
		/// These setters cast to the concrete types, so passing another implementation of the
		/// interface throws InvalidCastException; the getters above hand back the same objects
		/// through the interfaces.
		/// </summary>
		public void SetDesignator(ISchDataDesignator value) => designator = (SchDataDesignator)value;

		public void SetComment(ISchDataParameter value) => comment = (SchDataParameter)value;

		/// <summary>
		/// Part 0 holds what all parts share, so a one-part component has a count of 2.
		/// </summary>
		public int GetPartCount() => partCount;

		/// <summary>
		/// No range check: the value is stored as given, and UpdatePrimitivesAccessibility compares
		/// parts against currentPartId, not against this count.
		/// </summary>
		public void SetPartCount(int value) => partCount = value;

		public int GetCurrentPartID() => currentPartId;

		/// <summary>
		/// Changing the part or display mode does not refresh accessibility by itself;
		/// UpdatePrimitivesAccessibility must be called afterwards.
		/// </summary>
		public void SetCurrentPartID(int value) => currentPartId = value;

		/// <summary>
		/// displayModeCount is only stored and copied here; nothing in this class checks
		/// displayMode against it.
		/// </summary>
		public byte GetDisplayModeCount() => displayModeCount;

		public void SetDisplayModeCount(byte value) => displayModeCount = value;

		public byte GetDisplayMode() => displayMode;

		public void SetDisplayMode(byte value) => displayMode = value;

		/// <summary>
		/// The sheet a sheet part stands for, and the file it is placed from.
		/// </summary>
		public string GetSheetPartFileName() => sheetPartFileName;

		/// <summary>
		/// Null becomes an empty string here, as in every string setter below.
		/// </summary>
		public void SetSheetPartFileName(string value) => sheetPartFileName = value ?? string.Empty;

		public string GetTargetFileName() => targetFileName;

		public void SetTargetFileName(string value) => targetFileName = value ?? string.Empty;

		private string sheetPartFileName = string.Empty;
		private string targetFileName = string.Empty;

		/// <summary>
		/// The pins of all parts in the current display mode.
		/// </summary>
		public int GetAllPinCount() => System.Linq.Enumerable.Count(GetObjects<ISchDataPin>(), pin => pin.GetOwnerPartDisplayMode() == displayMode);

		/// <summary>
		/// The name given to an alternate display mode, or null where it has none.
		/// </summary>
		public string GetCustomDisplayModeName(byte mode) => customDisplayModeNames.TryGetValue(mode, out var name) ? name : null;

		/// <summary>
		/// Overwrites any name already set for that mode.
		/// </summary>
		public void SetCustomDisplayModeName(byte mode, string name) => customDisplayModeNames[mode] = name;

		private readonly System.Collections.Generic.Dictionary<byte, string> customDisplayModeNames = new System.Collections.Generic.Dictionary<byte, string>();

		public TRotationBy90 GetOrientation() => orientation;

		public void SetOrientation(TRotationBy90 value) => orientation = value;

		public bool GetIsMirrored() => isMirrored;

		public void SetIsMirrored(bool value) => isMirrored = value;

		/// <summary>
		/// Back to the base orientation, unmirrored, as a library stores it.
		/// </summary>
		public void ResetOrientation()
		{
			orientation = TRotationBy90.eRotate0;
			isMirrored = false;
		}

		/// <summary>
		/// Only the primitives of the current part (or of every part, id 0) in the current display
		/// mode can be reached; parameters, the designator and the comment always can.
		/// </summary>
		public void UpdatePrimitivesAccessibility()
		{
			// Only graphical children other than complex texts are touched; every other child
			// keeps the accessibility it had.
			for (int i = 0; i < Count(); i++)
			{
				if (GetAt(i) is SchDataGraphicalObject primitive && !(primitive is SchDataComplexText))
				{
					int ownerPartId = primitive.GetOwnerPartId();
					// With currentPartId 2 and displayMode 0, primitives of part 0 or 2 in mode 0
					// become reachable, while one of part 1, or one of part 2 in mode 1, does not.
					primitive.SetIsAccessible((ownerPartId == 0 || ownerPartId == currentPartId) && primitive.GetOwnerPartDisplayMode() == displayMode);
				}
			}
		}

		/// <summary>
		/// Leaves exactly one current implementation of each model type: the first current one,
		/// or the first of its type when none is current.
		/// </summary>
		public void ValidateImplementationsCurrentState()
		{
			// Only direct children that are implementations are gathered, in child order, which
			// decides which one counts as first.
			var implementations = new List<SchDataImplementation>();
			for (int i = 0; i < Count(); i++)
			{
				if (GetAt(i) is SchDataImplementation implementation)
				{
					implementations.Add(implementation);
				}
			}
			// Model types are compared without regard to case, so "A" and "a" are one type.
			var seenTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (SchDataImplementation implementation in implementations)
			{
				// First pass: the first current implementation of each type is kept and its type
				// recorded; later current ones of that type are cleared.
				if (implementation.GetIsCurrent() && !seenTypes.Add(implementation.GetModelType()))
				{
					implementation.SetIsCurrent(false);
				}
			}
			foreach (SchDataImplementation implementation in implementations)
			{
				// Second pass: a type with no current implementation yet gets its first one made
				// current, so A current, A current, B, B ends with only the first A and the first
				// B current.
				if (seenTypes.Add(implementation.GetModelType()))
				{
					implementation.SetIsCurrent(true);
				}
			}
		}

		public bool GetShowHiddenPins() => showHiddenPins;

		public void SetShowHiddenPins(bool value) => showHiddenPins = value;

		public bool GetShowHiddenFields() => showHiddenFields;

		public void SetShowHiddenFields(bool value) => showHiddenFields = value;

		public bool GetDisplayFieldNames() => displayFieldNames;

		public void SetDisplayFieldNames(bool value) => displayFieldNames = value;

		public bool GetDesignatorLocked() => designatorLocked;

		public void SetDesignatorLocked(bool value) => designatorLocked = value;

		public bool GetPartIdLocked() => partIdLocked;

		public void SetPartIdLocked(bool value) => partIdLocked = value;

		public bool GetPinsMoveable() => pinsMoveable;

		public void SetPinsMoveable(bool value) => pinsMoveable = value;

		public bool GetOverideColors() => overideColors;

		public void SetOverideColors(bool value) => overideColors = value;

		public uint GetPinColor() => pinColor;

		public void SetPinColor(uint value) => pinColor = value;

		public TComponentKind GetComponentKind() => componentKind;

		public void SetComponentKind(TComponentKind value) => componentKind = value;

		public string GetComponentDescription() => componentDescription;

		/// <summary>
		/// The V4 library exporter writes this description in the component header, next to the
		/// part count.
		/// </summary>
		public void SetComponentDescription(string value) => componentDescription = value ?? string.Empty;

		public string GetLibReference() => libReference;

		/// <summary>
		/// The V4 library exporter writes this value as the component's LibReference, and the V5
		/// importer sets it from the file header's reference.
		/// </summary>
		public void SetLibReference(string value) => libReference = value ?? string.Empty;

		public string GetDesignItemId() => designItemId;

		public void SetDesignItemId(string value) => designItemId = value ?? string.Empty;

		public string GetSourceLibraryName() => sourceLibraryName;

		public void SetSourceLibraryName(string value) => sourceLibraryName = value ?? string.Empty;

		public string GetLibraryPath() => libraryPath;

		public void SetLibraryPath(string value) => libraryPath = value ?? string.Empty;

		public string GetDatabaseTableName() => databaseTableName;

		public void SetDatabaseTableName(string value) => databaseTableName = value ?? string.Empty;

		public bool GetUseLibraryName() => useLibraryName;

		public void SetUseLibraryName(bool value) => useLibraryName = value;

		public bool GetUseDBTableName() => useDBTableName;

		/// <summary>
		/// Returns whatever GetObjects yields for T, with no display-mode filter, unlike
		/// GetAllPinCount.
		/// </summary>
		public IEnumerable<T> GetPins<T>() where T : ISchDataPin => GetObjects<T>();

		/// <summary>
		/// The component data is its own owner data object.
		/// </summary>
		public ISchDataObject GetDataObject() => this;

		public void SetUseDBTableName(bool value) => useDBTableName = value;

		public string GetVaultGUID() => vaultGuid;

		public void SetVaultGUID(string value) => vaultGuid = value ?? string.Empty;

		public string GetItemGUID() => itemGuid;

		public void SetItemGUID(string value) => itemGuid = value ?? string.Empty;

		public string GetRevisionGUID() => revisionGuid;

		public void SetRevisionGUID(string value) => revisionGuid = value ?? string.Empty;

		public string GetSymbolVaultGUID() => symbolVaultGuid;

		public void SetSymbolVaultGUID(string value) => symbolVaultGuid = value ?? string.Empty;

		public string GetSymbolItemGUID() => symbolItemGuid;

		public void SetSymbolItemGUID(string value) => symbolItemGuid = value ?? string.Empty;

		public string GetSymbolRevisionGUID() => symbolRevisionGuid;

		public void SetSymbolRevisionGUID(string value) => symbolRevisionGuid = value ?? string.Empty;

		public string GetSymbolReference() => symbolReference;

		public void SetSymbolReference(string value) => symbolReference = value ?? string.Empty;

		public string GetGenericComponentTemplateGuid() => genericComponentTemplateGuid;

		public void SetGenericComponentTemplateGuid(string value) => genericComponentTemplateGuid = value ?? string.Empty;

		public ISchDataAliasList GetAliasList() => aliasList;

		/// <summary>
		/// The current implementation of the given model type (compared without regard to case)
		/// in the component's implementation list, or null.
		/// </summary>
		public ISchDataImplementation GetCurrentImplementation(string modelType) => FindCurrentImplementationByModelType(modelType);

		/// <summary>
		/// Returns null when no implementation list holds a current implementation of the type.
		/// </summary>
		public SchDataImplementation FindCurrentImplementationByModelType(string modelType)
		{
			for (int i = 0; i < Count(); i++)
			{
				// Only implementations inside implementation-list children are searched, list by
				// list in child order, and the first current match wins.
				if (GetAt(i) is SchDataImplementationList list)
				{
					for (int j = 0; j < list.Count(); j++)
					{
						if (list.GetAt(j) is SchDataImplementation implementation && implementation.GetIsCurrent() &&
							string.Equals(implementation.GetModelType(), modelType, System.StringComparison.OrdinalIgnoreCase))
						{
							return implementation;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The designator and comment follow the base's field objects, in that order.
		/// </summary>
		public override IEnumerable<ISchDataObject> GetFieldObjects()
		{
			foreach (var schDataObject in base.GetFieldObjects())
			{
				yield return schDataObject;
			}

			yield return designator;
			yield return comment;
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not SchDataComponent target)
			{
				return;
			}
			// Designator and comment are copied into the target's own objects, so the two
			// components never share them.
			designator.CopyFieldsTo(target.designator);
			comment.CopyFieldsTo(target.comment);
			target.partCount = partCount;
			target.currentPartId = currentPartId;
			target.displayModeCount = displayModeCount;
			target.displayMode = displayMode;
			target.sheetPartFileName = sheetPartFileName;
			target.targetFileName = targetFileName;
			target.orientation = orientation;
			target.isMirrored = isMirrored;
			target.showHiddenPins = showHiddenPins;
			target.showHiddenFields = showHiddenFields;
			target.displayFieldNames = displayFieldNames;
			target.designatorLocked = designatorLocked;
			target.partIdLocked = partIdLocked;
			target.pinsMoveable = pinsMoveable;
			target.overideColors = overideColors;
			target.pinColor = pinColor;
			target.componentKind = componentKind;
			target.componentDescription = componentDescription;
			target.libReference = libReference;
			target.designItemId = designItemId;
			target.sourceLibraryName = sourceLibraryName;
			target.libraryPath = libraryPath;
			target.databaseTableName = databaseTableName;
			target.useLibraryName = useLibraryName;
			target.useDBTableName = useDBTableName;
			target.vaultGuid = vaultGuid;
			target.itemGuid = itemGuid;
			target.revisionGuid = revisionGuid;
			target.symbolVaultGuid = symbolVaultGuid;
			target.symbolItemGuid = symbolItemGuid;
			target.symbolRevisionGuid = symbolRevisionGuid;
			target.symbolReference = symbolReference;
			target.genericComponentTemplateGuid = genericComponentTemplateGuid;
			// The target keeps its own readonly alias list object and takes its contents through
			// Assign.
			target.aliasList.Assign(aliasList);
		}

		/// <summary>
		/// A new component has one part (count 2, part 0 included), shows part 1 in the normal
		/// display mode and takes its colours from the preferences. The designator and comment
		/// keep their own state: their engine objects set their defaults.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			// Base defaults are applied first, then this component's, and the colours are read
			// from the preferences at the time of the call.
			base.SetDefault(argUnit);
			partCount = 2;
			currentPartId = 1;
			displayModeCount = 1;
			displayMode = 0;
			orientation = TRotationBy90.r0;
			isMirrored = false;
			showHiddenPins = false;
			showHiddenFields = false;
			displayFieldNames = false;
			designatorLocked = false;
			// The part ID starts locked, matching the field's initial value.
			partIdLocked = true;
			pinsMoveable = false;
			overideColors = false;
			pinColor = 0;
			componentKind = TComponentKind.eComponentKind_Standard;
			SetColor(Preferences.SchDataColorPreferences.Instance.GetBoxBorder());
			SetAreaColor(Preferences.SchDataColorPreferences.Instance.GetBoxFill());
		}

		public override void MarkFontEntryInFontTable()
		{
			// Marked here directly, since these two are reached through fields rather than through
			// the child list.
			designator.MarkFontEntryInFontTable();
			comment.MarkFontEntryInFontTable();
			base.MarkFontEntryInFontTable();
		}

		/// <summary>
		/// Starts as an owner-less designator made with the component; SetDesignator replaces the
		/// object instead of copying into it.
		/// </summary>
		private SchDataDesignator designator = new SchDataDesignator(null, TObjectId.eDesignator);

		/// <summary>
		/// The comment is a plain parameter object, also without an owner until it is replaced.
		/// </summary>
		private SchDataParameter comment = new SchDataParameter(null, TObjectId.eParameter);

		private readonly SchDataAliasList aliasList = new SchDataAliasList();

		private int partCount = 2;

		private int currentPartId = 1;

		private byte displayModeCount = 1;

		/// <summary>
		/// Starts at 0, the normal display mode, which SetDefault also selects.
		/// </summary>
		private byte displayMode;

		private TRotationBy90 orientation;

		private bool isMirrored;

		private bool showHiddenPins;

		private bool showHiddenFields;

		private bool displayFieldNames;

		private bool designatorLocked;

		private bool partIdLocked = true;

		private bool pinsMoveable;

		private bool overideColors;

		/// <summary>
		/// Written as the pin colour by the V4 library exporter, together with overideColors.
		/// </summary>
		private uint pinColor;

		private TComponentKind componentKind;

		private string componentDescription = string.Empty;

		private string libReference = string.Empty;

		private string designItemId = string.Empty;

		private string sourceLibraryName = string.Empty;

		private string libraryPath = string.Empty;

		private string databaseTableName = string.Empty;

		private bool useLibraryName;

		private bool useDBTableName;

		private string vaultGuid = string.Empty;

		private string itemGuid = string.Empty;

		private string revisionGuid = string.Empty;

		private string symbolVaultGuid = string.Empty;

		private string symbolItemGuid = string.Empty;

		private string symbolRevisionGuid = string.Empty;

		private string symbolReference = string.Empty;

		private string genericComponentTemplateGuid = string.Empty;
	}
}
