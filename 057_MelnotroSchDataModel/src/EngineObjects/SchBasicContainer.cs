/*
 * Base for schematic engine objects that wrap a data-model object and can be replicated, restored
 * from an edited copy, and flattened into save lists. Replicating builds a new instance, copies
 * children, field objects and fields into it, and links each copy's data object back to its source
 * as its original. The ForgetOriginal and TransferOriginal variants then clear or repoint those
 * links. RestoreFromCopy runs the reverse path: it writes a copy's state back into the object the
 * copy names as original, and reconciles children by using the data object's general field as a
 * temporary mark. AddAllToListForSave walks the tree depth first and stamps each child with its
 * owner's list index before recursing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NLog;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces;
using Basic;
using Rt_Schematic;
using RT_SafeInterfaceList;
using RT_SchDataModel;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	/// <summary>
	/// Some state (general field, accessibility, save indexes, unique id, original link) lives in
	/// the data object, while generalField2, the two long fields and the graphical object field
	/// live on this wrapper.
	/// </summary>
	public abstract class SchBasicContainer : SchContainer, SCHInterfaces.IBasicContainer, Rt_Schematic.ISch_BasicContainer, System.IDisposable
	{
		/// <summary>
		/// Replication calls this with null through CreateInstanceByOwnerAnalysis.
		/// </summary>
		protected abstract SchBasicContainer CreateInstance(object dataObject);

		/// <summary>
		/// Orders children for saving. If either object id's binary code exceeds 225, the codes
		/// decide; otherwise the OwnerIndexForSave values decide, and GetChildrenForSave has just
		/// set those to iteration positions. E.g. codes 10 and 230 give -220, so the first sorts
		/// earlier; codes 10 and 20 at positions 3 and 1 give 2, so the second sorts earlier.
		/// </summary>
		private static int CompareObjectsForSave(SCHInterfaces.IBasicContainer left, SCHInterfaces.IBasicContainer right)
		{
			int leftBinCode = SchDataUtils.GetBinaryCodeForObjectId(left.GetState_ObjectId());
			int rightBinCode = SchDataUtils.GetBinaryCodeForObjectId(right.GetState_ObjectId());
			int result;
			if (leftBinCode > 225 || rightBinCode > 225)
			{
				result = leftBinCode - rightBinCode;
			}
			else
			{
				result = left.GetState_OwnerIndexForSave() - right.GetState_OwnerIndexForSave();
			}
			return result;
		}

		protected SchBasicContainer(SchDataContainer dataObject) : base(dataObject)
		{
		}

		/// <summary>
		/// Resets only the values held on this wrapper; state kept in the data object is left as it
		/// is.
		/// </summary>
		protected override void Init()
		{
			this.generalField2 = 0;
			this.longGeneralField = 0;
			this.longGeneralField2 = 0;
			this.graphicalObjectField = null;
		}

		/// <summary>
		/// After the base reset, this object's own unique id in the data object is set to empty.
		/// </summary>
		public override void ResetUniqueIds()
		{
			base.ResetUniqueIds();
			this.SetState_UniqueId(string.Empty);
		}

		/// <summary>
		/// Always copies the data object's fields into the target. The wrapper fields and the
		/// unique id are copied only when both objects have the same runtime type, and a unique id
		/// that is a global handle is not copied, so the target keeps its own.
		/// </summary>
		protected virtual void CopyFieldsTo(SchBasicContainer container)
		{
			this.DataObject.CopyFieldsTo(container.DataObject);
			if (this.GetType() != container.GetType())
			{
				return;
			}
			container.SetState_GeneralField2(this.generalField2);
			container.SetState_LongGeneralField(this.longGeneralField);
			container.SetState_LongGeneralField2(this.longGeneralField2);
			container.SetState_GraphicalObjectField(this.graphicalObjectField);
			if (!SchDataUtils.IsGlobalHandle(this.DataObject.GetUniqueId()))
			{
				container.DataObject.SetUniqueId(this.DataObject.GetUniqueId());
			}
		}

		/// <summary>
		/// Pairs field objects by position and copies each into its counterpart with an original
		/// link; when the two lists differ in length nothing is copied. A target field object's
		/// handle is destroyed first if it has one, and it is not recreated here.
		/// </summary>
		protected virtual void CopyFieldObjectsTo(SchBasicContainer container)
		{
			List<SchBasicContainer> fieldObjects = new List<SchBasicContainer>();
			this.GetFieldObjects(fieldObjects);
			List<SchBasicContainer> targetFieldObjects = new List<SchBasicContainer>();
			container.GetFieldObjects(targetFieldObjects);
			if (fieldObjects.Count == targetFieldObjects.Count)
			{
				for (int i = 0; i < fieldObjects.Count; i++)
				{
					SchBasicContainer fieldObject = fieldObjects[i];
					SchBasicContainer targetFieldObject = targetFieldObjects[i];
					if (targetFieldObject.HandleNeeded())
					{
						targetFieldObject.DestroyHandle();
					}
					fieldObject.CopyTo_SetOriginal(targetFieldObject);
				}
			}
		}

		/// <summary>
		/// For each field object of the copy that has an original, writes it back into that
		/// original through RestoreFromCopy; field objects without an original are skipped.
		/// </summary>
		protected virtual void RestoreFieldObjectsFromCopy(SchBasicContainer container)
		{
			List<SchBasicContainer> fieldObjects = new List<SchBasicContainer>();
			container.GetFieldObjects(fieldObjects);
			foreach (SchBasicContainer fieldObject in fieldObjects)
			{
				SchBasicContainer original = fieldObject.GetState_Original() as SchBasicContainer;
				if (original != null)
				{
					original.RestoreFromCopy(fieldObject);
				}
			}
		}

		/// <summary>
		/// Takes a parameter from the factory's global copy for the owner document's unit system
		/// and adds it as a child; when the factory yields null, nothing is added and null is
		/// returned.
		/// </summary>
		protected virtual SCHInterfaces.ISchParameter DoAddParameter()
		{
			TUnitSystem ownerDocumentUnitSystem = SchInterfaces.GetOwnerDocumentUnitSystem(this);
			SCHInterfaces.ISchParameter schParameter = ObjectsFactory.Instance.GetGlobalCopy<SCHInterfaces.ISchParameter>(TObjectId.eParameter, ownerDocumentUnitSystem);
			if (schParameter == null)
			{
				return null;
			}
			this.AddContainedObject(schParameter);
			return schParameter;
		}

		/// <summary>
		/// Stored as an int in the data object and cast back to ushort by GetState_GeneralField;
		/// RestoreContainedObjectFromCopy also writes the marks 1 and 2 into this same field while
		/// reconciling children.
		/// </summary>
		public void SetState_GeneralField(ushort value)
		{
			this.DataObject.SetGeneralField((int)value);
		}

		public void SetState_GeneralField2(ushort value)
		{
			this.generalField2 = value;
		}

		public void SetState_LongGeneralField(int value)
		{
			this.longGeneralField = value;
		}

		public void SetState_LongGeneralField2(int value)
		{
			this.longGeneralField2 = value;
		}

		public void SetState_GraphicalObjectField(SCHInterfaces.IGraphicalObject value)
		{
			this.graphicalObjectField = value;
		}

		public void SetState_IsAccessible(bool value)
		{
			this.DataObject.SetIsAccessible(value);
		}

		public Rt_Schematic.ISch_BasicContainer GetState_SchBasicContainer()
		{
            return this.Container as Rt_Schematic.ISch_BasicContainer;
        }
		
		/// <summary>
		/// The object's text: empty here; objects with text, such as net labels, override it.
		/// </summary>
		public virtual string GetState_Text()
		{
			return string.Empty;
		}

		public Rt_Schematic.ISch_Document GetState_OwnerSchDocument()
		{
			return this.GetOwnerDocumentExt() as Rt_Schematic.ISch_Document;
		}

		/// <summary>
		/// Objects that do not implement IBasicContainer are ignored without error.
		/// </summary>
		public void AddSchObject(Rt_Schematic.ISch_BasicContainer container)
		{
			SCHInterfaces.IBasicContainer basicContainer;
			if ((basicContainer = (container as SCHInterfaces.IBasicContainer)) != null)
			{
				this.AddContainedObject(basicContainer);
			}
		}

		/// <summary>
		/// After the add, a graphical object that has a graphical container is moved to the (Right,
		/// Bottom) coordinates of the rectangle computed over that container's visible children
		/// without parameters. The rectangle is computed after the add, and objects without a
		/// graphical container are added but not moved.
		/// </summary>
		public void AddAndPositionSchObject(Rt_Schematic.ISch_BasicContainer container)
		{
			this.AddSchObject(container);
			SCHInterfaces.IGraphicalObject graphicalObject;
			if ((graphicalObject = (container as SCHInterfaces.IGraphicalObject)) != null)
			{
				SCHInterfaces.IGraphicalObject state_GraphicalContainer = graphicalObject.GetState_GraphicalContainer();
				if (state_GraphicalContainer != null)
				{
					TCoordRect tcoordRect = new BrVisibleChildrenNoParameter(state_GraphicalContainer).Calculate();
					graphicalObject.MoveToXY(tcoordRect.Right, tcoordRect.Bottom);
				}
			}
		}

		/// <summary>
		/// Objects that do not implement IBasicContainer are ignored without error.
		/// </summary>
		public void RemoveSchObject(Rt_Schematic.ISch_BasicContainer container)
		{
			SCHInterfaces.IBasicContainer basicContainer;
			if ((basicContainer = (container as SCHInterfaces.IBasicContainer)) != null)
			{
				this.RemoveContainedObject(basicContainer);
			}
		}

		/// <summary>
		/// Iterates every level below this object's data object, not just direct children.
		/// </summary>
		public Rt_Schematic.ISch_Iterator SchIterator_Create()
		{
            return new SchIterator(this.DataObject, TLookupDepth.eAllLevels);
        }
		
		public void SchIterator_Destroy(ref Rt_Schematic.ISch_Iterator iterator)
		{
		}

		/// <summary>
		/// The replica and everything copied into it carry no original links, so RestoreOriginal on
		/// the replica does nothing.
		/// </summary>
		public Rt_Schematic.ISch_BasicContainer Replicate()
		{
			return (Rt_Schematic.ISch_BasicContainer)(this.I_Replicate_ForgetOriginal());
		}

		public void SetState_IndexInSheetForSave(int value)
		{
			this.DataObject.SetIndexInSheetForSave(value);
		}

		public void SetState_OwnerIndexForSave(int value)
		{
			this.DataObject.SetOwnerIndexForSave(value);
		}

		public void SetState_OwnerIndexForSaveAdditionalList(bool value)
		{
			this.DataObject.SetOwnerIndexForSaveAdditionalList(value);
		}

		public void SetState_IndexAtDeletion(int value)
		{
			this.SetIndexAtDeletion(value);
		}

		public SCHInterfaces.IBasicContainer GetState_Original()
		{
			return this.Original();
		}

		/// <summary>
		/// Null clears the link.
		/// </summary>
		private void SetOriginal(SchBasicContainer original)
		{
			this.DataObject.SetOriginalContainer((original != null) ? original.DataObject : null);
		}

		public SCHInterfaces.IBasicContainer GetState_Container()
		{
			return (SCHInterfaces.IBasicContainer)this.Container;
		}

		public SCHInterfaces.IBasicContainer GetState_OriginalContainer()
		{
			return this.OriginalContainer();
		}

		public SCHInterfaces.IBasicContainer GetState_TopMostContainer()
		{
			return this.TopMostContainer();
		}

		public SCHInterfaces.IBasicContainer GetState_OriginalTopMostContainer()
		{
			return this.OriginalTopMostContainer();
		}

		public bool GetState_IsInContainer()
		{
			return this.IsInContainer();
		}

		/// <summary>
		/// A null name is searched as empty; the owner of the found data object is returned, or
		/// null if it is not a parameter.
		/// </summary>
		public virtual SCHInterfaces.ISchParameter GetState_ParameterByName(string name)
		{
			RT_SchDataModel.ISchDataObject parameterByName = this.DataObject.GetParameterByName(name ?? string.Empty);
			return parameterByName != null ? (parameterByName.GetOwner() as SCHInterfaces.ISchParameter) : null;
		}

		/// <summary>
		/// Counts direct child parameters only; parameters nested deeper are not included.
		/// </summary>
		public int GetState_ParameterCount()
		{
			return SchIterator.GetObjects<SCHInterfaces.ISchParameter>(this.DataObject, TLookupDepth.eOnlyChildren, TObjectId.eParameter).Count<SCHInterfaces.ISchParameter>();
		}

		/// <summary>
		/// Each direct child parameter adds "|Name=Text", so parameters A=1 and B=2 give
		/// "|A=1|B=2", and no parameters give an empty string.
		/// </summary>
		public string GetState_ParameterString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (SCHInterfaces.ISchParameter schParameter in SchIterator.GetObjects<SCHInterfaces.ISchParameter>(this.DataObject, TLookupDepth.eOnlyChildren, TObjectId.eParameter))
			{
				stringBuilder.Append("|" + schParameter.GetState_Name() + "=" + schParameter.GetState_Text());
			}
			return stringBuilder.ToString();
		}

		public ushort GetState_GeneralField()
		{
			return (ushort)this.DataObject.GetGeneralField();
		}

		public ushort GetState_GeneralField2()
		{
			return this.generalField2;
		}

		public int GetState_LongGeneralField()
		{
			return this.longGeneralField;
		}

		public int GetState_LongGeneralField2()
		{
			return this.longGeneralField2;
		}

		public SCHInterfaces.IGraphicalObject GetState_GraphicalObjectField()
		{
			return this.graphicalObjectField;
		}

		public bool GetState_IsAccessible()
		{
			return this.DataObject.GetIsAccessible();
		}

		public int GetState_IndexInSheetForSave()
		{
			return this.DataObject.GetIndexInSheetForSave();
		}

		public int GetState_OwnerIndexForSave()
		{
			return this.DataObject.GetOwnerIndexForSave();
		}

		public bool GetState_OwnerIndexForSaveAdditionalList()
		{
			return this.DataObject.GetOwnerIndexForSaveAdditionalList();
		}

		public int GetState_IndexAtDeletion()
		{
			return this.GetIndexAtDeletion();
		}

		/// <summary>
		/// Walks upward to the first ancestor that is a graphical object. Where a level has no
		/// container, the container of that level's original is used instead, so a copy made by
		/// replication still resolves through the object it was copied from. Returns null when the
		/// walk runs out.
		/// </summary>
		public SCHInterfaces.IGraphicalObject GetState_GraphicalContainer()
		{
			SchBasicContainer schBasicContainer = (this.Container as SchBasicContainer) ?? this.OriginalContainer();
			while (schBasicContainer != null && !(schBasicContainer is SCHInterfaces.IGraphicalObject))
			{
				schBasicContainer = ((schBasicContainer.Container as SchBasicContainer) ?? schBasicContainer.OriginalContainer());
			}
			return schBasicContainer as SCHInterfaces.IGraphicalObject;
		}

		public bool GetState_IgnoreOnLoad()
		{
			return this.DataObject.GetIgnoreOnLoad();
		}

		/// <summary>
		/// Objects outside any document are editable; otherwise the owner document decides.
		/// </summary>
		public virtual bool GetState_IsEditable()
		{
			SCHInterfaces.ISchDocument ownerDocumentExt = this.GetOwnerDocumentExt();
			// A document is its own owner document, so it ends the walk.
			return ownerDocumentExt == null || ReferenceEquals(ownerDocumentExt, this) || ownerDocumentExt.GetState_IsEditable();
		}

		/// <summary>
		/// An object placed from a reuse block is listed, by unique id, in an undissolved block of
		/// its sheet.
		/// </summary>
		public bool GetState_IsSchematicBlockObject()
		{
			string uniqueId = this.GetState_UniqueId();
			// The unique id comparison ignores case; an object without a unique id, or whose
			// topmost container is not a sheet, is never a block object.
			return !string.IsNullOrEmpty(uniqueId) && ((this.DataObject.GetTopMostContainer() as SchDataSheet)?.GetReuseBlockInfoList().Any(info => !info.IsDissolved && info.GetPartInfoList().Any(part => string.Equals(part.GetUniqueId(), uniqueId, StringComparison.OrdinalIgnoreCase))) ?? false);
		}

		/// <summary>
		/// Runs the object's own properties dialog; an object without one changes nothing.
		/// </summary>
		public virtual bool Import_FromUser()
		{
			return false;
		}

		/// <summary>
		/// Called before and after the host's properties dialog edits the object.
		/// </summary>
		public virtual void PreProcess_Import_FromUser()
		{
		}

		public virtual void PostProcess_Import_FromUser()
		{
		}

		public void SetState_IgnoreOnLoad(bool value)
		{
			this.DataObject.SetIgnoreOnLoad(value);
		}

		public string GetState_Handle()
		{
			return this.DataObject.GetHandle();
		}

		/// <summary>
		/// The replica, and every replicated child and field object, points back to its source as
		/// original.
		/// </summary>
		public SCHInterfaces.IBasicContainer I_Replicate_SetOriginal()
		{
			return this.Replicate_SetOriginal(null);
		}

		/// <summary>
		/// dstOwner is only passed on to CreateInstanceByOwnerAnalysis, whose base version ignores
		/// it.
		/// </summary>
		private SchBasicContainer Replicate_SetOriginal(SchBasicContainer dstOwner = null)
		{
			SchBasicContainer schBasicContainer = this.CreateInstanceByOwnerAnalysis(dstOwner);
			this.CopyTo_SetOriginal(schBasicContainer);
			return schBasicContainer;
		}

		/// <summary>
		/// Virtual hook; the base version ignores dstOwner and calls CreateInstance(null).
		/// </summary>
		protected virtual SchBasicContainer CreateInstanceByOwnerAnalysis(SchBasicContainer dstOwner)
		{
			return this.CreateInstance(null);
		}

		public SCHInterfaces.IBasicContainer I_Replicate_ForgetOriginal()
		{
			return this.Replicate_ForgetOriginal();
		}

		/// <summary>
		/// Same deep copy as Replicate_SetOriginal, after which ClearOriginal removes the links on
		/// the replica, its field objects and its children recursively.
		/// </summary>
		protected SchBasicContainer Replicate_ForgetOriginal()
		{
			SchBasicContainer schBasicContainer = this.Replicate_SetOriginal(null);
			schBasicContainer.ClearOriginal();
			return schBasicContainer;
		}

		public SCHInterfaces.IBasicContainer I_Replicate_TransferOriginal()
		{
			return this.Replicate_TransferOriginal();
		}

		/// <summary>
		/// Creates the instance through the factory by object id instead of CreateInstance and
		/// copies it without links. It then points the replica at this object's own original, so
		/// RestoreFromCopy on that original accepts the replica.
		/// </summary>
		private SchBasicContainer Replicate_TransferOriginal()
		{
			SchBasicContainer schBasicContainer = ObjectsFactory.Instance.CreateObjectById(this.GetState_ObjectId(), TExtendedObjectId.Invalid) as SchBasicContainer;
			this.CopyTo_TransferOriginal(schBasicContainer);
			return schBasicContainer;
		}

		public void I_RestoreFromCopy(SCHInterfaces.IBasicContainer copyContainer)
		{
			this.RestoreFromCopy((SchBasicContainer)copyContainer);
		}

		/// <summary>
		/// Does nothing unless this object is editable and the copy names this exact object as its
		/// original. The handle is destroyed before state is rewritten and recreated afterwards,
		/// each only when HandleNeeded reports true at that moment.
		/// </summary>
		private void RestoreFromCopy(SchBasicContainer copy)
		{
			if (!this.GetState_IsEditable() || copy.GetState_Original() != this)
			{
				return;
			}
			if (this.HandleNeeded())
			{
				this.DestroyHandle();
			}
			this.RestoreFromCopyInternal(copy);
			if (this.HandleNeeded())
			{
				this.CreateHandle();
			}
		}

		/// <summary>
		/// Order: own fields first, then field objects, then children.
		/// </summary>
		private void RestoreFromCopyInternal(SchBasicContainer container)
		{
			container.CopyFieldsTo(this);
			this.RestoreFieldObjectsFromCopy(container);
			this.RestoreContainedObjectFromCopy(container);
		}

		/// <summary>
		/// A copy child with an original restores that original in place and marks it 2. It is
		/// recorded with true when it is still in a container, so it is later moved rather than
		/// added again. A copy child without an original has no counterpart, so a new replica
		/// without links is recorded with false to be added.
		/// </summary>
		private void RestoreContainedObjects(SchBasicContainer copyChild, List<ValueTuple<SCHInterfaces.IBasicContainer, bool>> restoreObjectsList)
		{
			SchBasicContainer schBasicContainer = copyChild.GetState_Original() as SchBasicContainer;
			if (schBasicContainer != null)
			{
				schBasicContainer.RestoreFromCopy(copyChild);
				schBasicContainer.DataObject.SetGeneralField(2);
				if (schBasicContainer.DataObject.GetInContainer())
				{
					restoreObjectsList.Add(new ValueTuple<SCHInterfaces.IBasicContainer, bool>(schBasicContainer, true));
					return;
				}
				restoreObjectsList.Add(new ValueTuple<SCHInterfaces.IBasicContainer, bool>(schBasicContainer, false));
				return;
			}
			SchBasicContainer schBasicContainer2 = copyChild.Replicate_ForgetOriginal();
			restoreObjectsList.Add(new ValueTuple<SCHInterfaces.IBasicContainer, bool>(schBasicContainer2, false));
			schBasicContainer2.DataObject.SetGeneralField(2);
		}

		/// <summary>
		/// Reconciles children in passes. Every current child is first marked 1; then each copy
		/// child is mapped, with restored originals and new replicas marked 2 and listed in copy
		/// order. Children still marked 1 are then removed, and the listed objects are finally
		/// moved to the end or added. E.g. current A, B, C with copy C', A' removes B and ends with
		/// C then A.
		/// </summary>
		private void RestoreContainedObjectFromCopy(SchBasicContainer copyContainer)
		{
			int childCount = this.DataObject.Count();
			for (int i = 0; i < childCount; i++)
			{
				RT_SchDataModel.ISchDataObject childDataObject = this.DataObject.GetAt(i);
				SchBasicContainer ownerByDataObject = this.GetOwnerByDataObject(childDataObject);
				ownerByDataObject.DataObject.SetGeneralField(1);
			}

			List<ValueTuple<SCHInterfaces.IBasicContainer, bool>> list = new List<ValueTuple<SCHInterfaces.IBasicContainer, bool>>();
			childCount = copyContainer.DataObject.Count();
			for (int j = 0; j < childCount; j++)
			{
				RT_SchDataModel.ISchDataObject copyChildDataObject = copyContainer.DataObject.GetAt(j);
				// The copy's child data object is mapped to its engine object through this
				// object's lookup.
				SchBasicContainer copyChild = this.GetOwnerByDataObject(copyChildDataObject);
				this.RestoreContainedObjects(copyChild, list);
			}

			// Visits from the last index down, so removing a child does not shift the indexes
			// still to be visited.
			this.ForeachChild(new Func<RT_SchDataModel.ISchDataObject, bool>(this.RestoreContainedObjectChild));
			foreach (ValueTuple<SCHInterfaces.IBasicContainer, bool> valueTuple in list)
			{
				if (valueTuple.Item2)
				{
					this.MoveObjectToEnd(valueTuple.Item1);
				}
				else
				{
					this.AddContainedObject(valueTuple.Item1);
				}
			}
		}

		/// <summary>
		/// Removes a child still marked 1, which no copy child matched, after calling its
		/// BeforeRemoveAsContainedObject hook.
		/// </summary>
		private bool RestoreContainedObjectChild(RT_SchDataModel.ISchDataObject dataObject)
		{
			SchBasicContainer ownerByDataObject = this.GetOwnerByDataObject(dataObject);
			if (ownerByDataObject.DataObject.GetGeneralField() == 1)
			{
				ownerByDataObject.BeforeRemoveAsContainedObject();
				this.RemoveObject(ownerByDataObject);
				return false;
			}
			return true;
		}

		public void I_CopyTo_ForgetOriginal(SCHInterfaces.IBasicContainer container)
		{
			this.CopyTo_ForgetOriginal((SchBasicContainer)container);
		}

		/// <summary>
		/// Copies with original links, then clears them recursively on the target.
		/// </summary>
		private void CopyTo_ForgetOriginal(SchBasicContainer container)
		{
			this.CopyTo_SetOriginal(container);
			container.ClearOriginal();
		}

		public void I_CopyTo_KeepOriginal(SCHInterfaces.IBasicContainer container)
		{
			this.CopyTo_KeepOriginal((SchBasicContainer)container);
		}

		/// <summary>
		/// Keeps the links the target already had. The target's original container and each of its
		/// field objects' originals are captured before the copy overwrites them and are put back
		/// afterwards, with field objects paired by position. Children copied into the target stay
		/// without original links.
		/// </summary>
		private void CopyTo_KeepOriginal(SchBasicContainer container)
		{
			RT_SchDataModel.ISchDataObject originalContainer = container.DataObject.GetOriginalContainer();
			List<SchBasicContainer> fieldObjects = new List<SchBasicContainer>();
			container.GetFieldObjects(fieldObjects);
			List<SchBasicContainer> originals = new List<SchBasicContainer>();
			foreach (SchBasicContainer fieldObject in fieldObjects)
			{
				originals.Add((SchBasicContainer)fieldObject.GetState_Original());
			}

			this.CopyTo_ForgetOriginal(container);
			container.DataObject.SetOriginalContainer(originalContainer);
			for (int i = 0; i < fieldObjects.Count; i++)
			{
				fieldObjects[i].SetOriginal(originals[i]);
			}
		}

		public int I_IndexOfObject(SCHInterfaces.IBasicContainer container)
		{
			return this.IndexOfObject((SchBasicContainer)container);
		}

		/// <summary>
		/// Writes this copy back into its original; a copy without an original does nothing, and
		/// RestoreFromCopy itself declines when the original is not editable.
		/// </summary>
		public void RestoreOriginal()
		{
			SchBasicContainer schBasicContainer = this.Original();
			if (schBasicContainer == null)
			{
				return;
			}
			schBasicContainer.RestoreFromCopy(this);
		}

		/// <summary>
		/// The original is the engine object owning the data object recorded as original container;
		/// null when none is recorded.
		/// </summary>
		private SchBasicContainer Original()
		{
			RT_SchDataModel.ISchDataObject originalContainer = this.DataObject.GetOriginalContainer();
			return (SchBasicContainer)((originalContainer != null) ? originalContainer.GetOwner() : null);
		}

		/// <summary>
		/// The container of this object's original, not of this object.
		/// </summary>
		private SchBasicContainer OriginalContainer()
		{
			SchBasicContainer schBasicContainer = this.Original();
			return (schBasicContainer != null) ? ((SchBasicContainer)schBasicContainer.Container) : null;
		}

		private SchBasicContainer OriginalTopMostContainer()
		{
			return (SchBasicContainer)this.DataObject.GetOriginalTopMostContainerOwner();
		}

		/// <summary>
		/// Walks the container chain upward, comparing by reference; a null argument, or reaching
		/// the top without a match, gives false. An object does not count as contained in itself.
		/// </summary>
		public bool IsContainedIn(SCHInterfaces.IBasicContainer container)
		{
			if (container == null)
			{
				return false;
			}
			SchContainer ancestor = this.Container;
			bool isContained = container == ancestor;
			while (!isContained && ancestor != null)
			{
				ancestor = ancestor.Container;
				isContained = (container == ancestor);
			}
			return isContained;
		}

		public bool ContainsAsFieldObject(SCHInterfaces.IBasicContainer container)
		{
			HashSet<SchBasicContainer> hashSet = new HashSet<SchBasicContainer>();
			this.GetFieldObjects(hashSet);
			return hashSet.Contains((SchBasicContainer)container);
		}

		public void RemoveAndFreeChildObjects(ref TObjectSet objectSet)
		{
			this.FreeContainedObjects(objectSet);
		}

		public SCHInterfaces.ISchParameter AddParameter()
		{
			return this.DoAddParameter();
		}

		/// <summary>
		/// The read-only state is saved, set to not read-only while type, name and text are set,
		/// then restored; a null name or value becomes an empty string.
		/// </summary>
		public SCHInterfaces.ISchParameter AddParameter(TParameterType paramType, string name, string value)
		{
			SCHInterfaces.ISchParameter schParameter = this.AddParameter();
			TParameter_ReadOnlyState state_ReadOnlyState = schParameter.GetState_ReadOnlyState();
			schParameter.SetState_ReadOnlyState(TParameter_ReadOnlyState.eReadOnlyState_NotReadOnly);
			schParameter.SetState_ParamType(paramType);
			schParameter.SetState_Name(name ?? string.Empty);
			schParameter.SetState_Text(value ?? string.Empty);
			schParameter.SetState_ReadOnlyState(state_ReadOnlyState);
			return schParameter;
		}

		public virtual void RemoveParameter(SCHInterfaces.ISchParameter parameter)
		{
			this.RemoveContainedObject(parameter);
		}

		/// <summary>
		/// Appends this object to oldObjectsList, records its index among its container's children,
		/// and takes its own list position as ownerIndex; e.g. if the list held 4 objects before
		/// the add, ownerIndex is 4. Children are sorted, stamped with ownerIndex and recurse here,
		/// except those whose object id is in AdditionalObjectsSet, which go with all their
		/// descendants to newObjectsList.
		/// </summary>
		public virtual void AddAllToListForSave(ISafeInterfaceList oldObjectsList, ISafeInterfaceList newObjectsList)
		{
			oldObjectsList.Add_ISafeInterfaceList(this);
			if (this.Container != null)
			{
				this.SetState_IndexInSheetForSave(this.Container.IndexOfObject(this));
			}
			int ownerIndex = oldObjectsList.GetCount_ISafeInterfaceList() - 1;
			List<SchBasicContainer> childrenForSave = this.GetChildrenForSave();
			childrenForSave.Sort(new Comparison<SchBasicContainer>(SchBasicContainer.CompareObjectsForSave));
			foreach (SchBasicContainer schBasicContainer in childrenForSave)
			{
				schBasicContainer.SetState_OwnerIndexForSave(ownerIndex);
				// False because ownerIndex is a position in oldObjectsList, even for a child that
				// is itself placed in newObjectsList.
				schBasicContainer.SetState_OwnerIndexForSaveAdditionalList(false);
				if (!RtSchematicExt.AdditionalObjectsSet.Contains(schBasicContainer.GetState_ObjectId()))
				{
					schBasicContainer.AddAllToListForSave(oldObjectsList, newObjectsList);
				}
				else
				{
					schBasicContainer.AddAllToListForSave_Additional(newObjectsList);
				}
			}
		}

		/// <summary>
		/// Also stamps each child's OwnerIndexForSave with its position, e.g. 0, 1, 2 for three
		/// children. CompareObjectsForSave relies on this before AddAllToListForSave overwrites it
		/// with the owner's list index.
		/// </summary>
		protected virtual List<SchBasicContainer> GetChildrenForSave()
		{
			List<SchBasicContainer> children = new List<SchBasicContainer>();
			int saveIndex = 0;
			foreach (SchBasicContainer schBasicContainer in new SchIterator(this.DataObject, TLookupDepth.eOnlyChildren))
			{
				children.Add(schBasicContainer);
				schBasicContainer.SetState_OwnerIndexForSave(saveIndex);
				saveIndex++;
			}
			return children;
		}

		/// <summary>
		/// Puts this object and all its descendants into one list, depth first and unsorted; each
		/// child is stamped with this object's position in that list and flagged as referring to
		/// the additional list.
		/// </summary>
		public virtual void AddAllToListForSave_Additional(ISafeInterfaceList list)
		{
			list.Add_ISafeInterfaceList(this);
			if (this.Container != null)
			{
				this.SetState_IndexInSheetForSave(this.Container.IndexOfObject(this));
			}
			int ownerIndex = list.GetCount_ISafeInterfaceList() - 1;
			foreach (SchBasicContainer schBasicContainer in new SchIterator(this.DataObject, TLookupDepth.eOnlyChildren))
			{
				schBasicContainer.SetState_OwnerIndexForSave(ownerIndex);
				schBasicContainer.SetState_OwnerIndexForSaveAdditionalList(true);
				schBasicContainer.AddAllToListForSave_Additional(list);
			}
		}

		public virtual bool ObjectAttributesSame(SCHInterfaces.IBasicContainer g, bool skipServerParameters)
		{
			Rt_Schematic.ISch_BasicContainer rStructG = (Rt_Schematic.ISch_BasicContainer)g;
			return SchDataModel.Instance.Helper.TBasicContainer_ObjectAttributesSame(this, rStructG, skipServerParameters);
		}

		public virtual int ReportAttributesDifferences(SCHInterfaces.IBasicContainer g, bool ignoreSpatialAttributes, ref string diffDescription)
		{
			Rt_Schematic.ISch_BasicContainer rStructG = (Rt_Schematic.ISch_BasicContainer)g;
			return SchDataModel.Instance.Helper.TBasicContainer_ReportAttributesDifferences(this, rStructG, ignoreSpatialAttributes, ref diffDescription);
		}

		/// <summary>
		/// An argument that is not an IDataObjectOwner, including null, sets the owner container to
		/// null.
		/// </summary>
		public void SetOwnerContainerFor(SCHInterfaces.IBasicContainer container)
		{
			IDataObjectOwner dataObjectOwner = container as IDataObjectOwner;
			this.SetOwnerContainerOnly((dataObjectOwner != null) ? dataObjectOwner.GetDataObject() : null);
		}

		public virtual void BeforeRemoveAsContainedObject()
		{
		}

		public SCHInterfaces.ISchDocument GetDocument()
		{
			return this.DataObject.GetDocumentOwner() as SCHInterfaces.ISchDocument;
		}

		public SCHInterfaces.ISchDocument GetOwnerDocumentExt()
		{
			return this.DataObject.GetOwnerDocumentOwner() as SCHInterfaces.ISchDocument;
		}

		/// <summary>
		/// Copies the source's unique id, then pairs children by index over the shorter count. It
		/// recurses only where both children are engine containers with equal object id and equal
		/// OwnerIndexForSave. E.g. with 3 children here and 5 in the source, only indexes 0 to 2
		/// are compared, and a pair with different object ids keeps its ids. A null source changes
		/// nothing.
		/// </summary>
		public virtual void CopyUniqueIds(SCHInterfaces.IBasicContainer sourceContainer)
        {
            if (sourceContainer == null)
            {
                return;
            }
            SetState_UniqueId(sourceContainer.GetState_UniqueId());
            var basicContainer = sourceContainer as SchBasicContainer;
            int sharedCount = Math.Min(ObjectsCount(), basicContainer.ObjectsCount());
            for (int i = 0; i < sharedCount; i++)
            {
                SchContainedObject currentObject = GetObject(i);
                SchContainedObject sourceObject = basicContainer.GetObject(i);
                if (currentObject is SchBasicContainer current && sourceObject is SchBasicContainer source && current.GetState_ObjectId() == source.GetState_ObjectId() && current.DataObject.GetOwnerIndexForSave() == source.DataObject.GetOwnerIndexForSave())
                {
                    current.CopyUniqueIds(source);
                }
            }
        }
		public override string GetState_UniqueId()
		{
			return this.DataObject.GetUniqueId();
		}

		public virtual void DestroyObject()
		{
		}

		public RT_SchDataModel.ISchDataObject GetSchDataObject()
		{
			return this.DataObject;
		}

		/// <summary>
		/// Deep copy order: children are replicated first, then field objects, then fields, and
		/// finally the target's data object is linked to this one as its original.
		/// </summary>
		private void CopyTo_SetOriginal(SchBasicContainer container)
		{
			this.CopyContainedObjectsTo(container);
			this.CopyFieldObjectsTo(container);
			this.CopyFieldsTo(container);
			container.DataObject.SetOriginalContainer(this.DataObject);
		}

		/// <summary>
		/// Field object lists are collected before the copy and paired by position afterwards, so
		/// each target field object gets the original of the matching field object here; this
		/// object must have at least as many field objects as the target.
		/// </summary>
		private void CopyTo_TransferOriginal(SchBasicContainer container)
		{
			List<SchBasicContainer> fieldObjects = new List<SchBasicContainer>();
			List<SchBasicContainer> targetFieldObjects = new List<SchBasicContainer>();
			this.GetFieldObjects(fieldObjects);
			container.GetFieldObjects(targetFieldObjects);
			this.CopyTo_ForgetOriginal(container);
			container.DataObject.SetOriginalContainer(this.DataObject.GetOriginalContainer());
			for (int i = 0; i < targetFieldObjects.Count; i++)
			{
				targetFieldObjects[i].DataObject.SetOriginalContainer(fieldObjects[i].DataObject.GetOriginalContainer());
			}
		}

		/// <summary>
		/// Existing children of the target are freed first; each child here is then replicated with
		/// its original link and added in the same order.
		/// </summary>
		private void CopyContainedObjectsTo(SchBasicContainer container)
		{
			container.FreeAllContainedObjects();
			int childCount = this.DataObject.Count();
			for (int i = 0; i < childCount; i++)
			{
				RT_SchDataModel.ISchDataObject childDataObject = this.DataObject.GetAt(i);
				SchBasicContainer ownerByDataObject = this.GetOwnerByDataObject(childDataObject);
				container.AddContainedObject(ownerByDataObject.Replicate_SetOriginal(container));
			}
		}

		/// <summary>
		/// Recursive: clears the link here, on every field object and on every child.
		/// </summary>
		private void ClearOriginal()
		{
			this.DataObject.SetOriginalContainer(null);
			this.ClearFieldObjectsOriginal();
			this.ClearContainedObjectsOriginal();
		}

		private void ClearFieldObjectsOriginal()
		{
			List<SchBasicContainer> list = new List<SchBasicContainer>();
			this.GetFieldObjects(list);
			foreach (SchBasicContainer schBasicContainer in list)
			{
				schBasicContainer.ClearOriginal();
			}
		}

		private void ClearContainedObjectsOriginal()
		{
			int childCount = this.DataObject.Count();
			for (int i = 0; i < childCount; i++)
			{
				RT_SchDataModel.ISchDataObject childDataObject = this.DataObject.GetAt(i);
				this.GetOwnerByDataObject(childDataObject).ClearOriginal();
			}
		}

		private void ForeachChild(Func<RT_SchDataModel.ISchDataObject, bool> action)
		{
			for (int i = this.DataObject.Count() - 1; i >= 0; i--)
			{
				RT_SchDataModel.ISchDataObject schDataObject = this.DataObject.GetAt(i);
				action(schDataObject);
			}
		}

		/// <summary>
		/// Disposal only calls the DestroyObject hook, which is empty in this class.
		/// </summary>
		public void Dispose()
		{
			this.DestroyObject();
		}

		/// <summary>
		/// Wrapper-held values: they are reset by Init and carried over only by CopyFieldsTo
		/// between objects of the same runtime type.
		/// </summary>
		private ushort generalField2;

		private int longGeneralField;

		private int longGeneralField2;

		private SCHInterfaces.IGraphicalObject graphicalObjectField;
	}
}
