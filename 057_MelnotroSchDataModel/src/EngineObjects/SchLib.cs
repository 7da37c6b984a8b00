/*
 * Implements the schematic library document, a sheet-like container whose data object holds a list
 * of components, one of which is current and shown for editing. Editing works by moving the
 * current component's primitives for its current part into the document and back again.
 * TransferComponentsPrimitivesBackFromEditor and TransferComponentsPrimitivesToEditor must be
 * called in pairs around any change to the current component, its part, display mode or reference,
 * and a counter lets such pairs nest. Membership, lookup, unique naming, save-list building and
 * splitting into one file per component all walk the data object's component list and map each
 * entry back to its engine-side owner. View changes go out through a library view notifier, and
 * broadcasts go through an optional robot manager resolved from the IoC provider.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Basic;
using RT_SafeInterfaceList;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using BoundingRectangle = Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Instances come only from Create, which runs Init after the protected constructor. Most
    /// persistent state lives in the SchDataLibrary data object. The transfer counter, the two
    /// edited copies of designator and comment, the two mode flags and the cached rule checker are
    /// kept on this object instead.
    /// </summary>
    public class SchLib : SchDocument, ISchLib, ISchDocument, IParametrizedGroup, IGraphicalObject, IBasicContainer, ISch_Lib, ISch_Document, ISch_ParametrizedGroup, ISch_GraphicalObject, ISch_BasicContainer
    {
        /// <summary>
        /// A null value is stored as empty. When a non-empty GUID is replaced by a different one
        /// (compared ignoring case), every component reached by the iterator has its symbol item
        /// and symbol revision GUIDs cleared before the new value is stored. The first assignment
        /// onto an empty GUID, or a reassignment of the same value, clears nothing.
        /// </summary>
        public override void SetState_ReleaseVaultGUID(string value)
        {
            value = (value ?? string.Empty);
            string state_ReleaseVaultGUID = GetState_ReleaseVaultGUID();
            if (!string.IsNullOrEmpty(state_ReleaseVaultGUID) && !string.Equals(state_ReleaseVaultGUID, value, StringComparison.OrdinalIgnoreCase))
            {
                // The iterator yields data objects, so each one's owner is cast back to
                // ISchComponent, and entries whose owner is not a component are skipped.
                SchDataLibraryIterator schDataLibraryIterator = new SchDataLibraryIterator(DataObject);
                schDataLibraryIterator.AddObjectIdFilter(new TObjectSet(new TObjectId[]
                {
                    TObjectId.eComponent
                }));
                using (IEnumerator<ISchDataObject> enumerator = schDataLibraryIterator.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ISchDataObject current = enumerator.Current;
                        ISchComponent schComponent;
                        if ((schComponent = (current.GetOwner() as ISchComponent)) != null)
                        {
                            schComponent.SetState_SymbolItemGUID(string.Empty);
                            schComponent.SetState_SymbolRevisionGUID(string.Empty);
                        }
                    }
                }
            }
            base.SetState_ReleaseVaultGUID(value);
        }

        /// <summary>
        /// Callers must have a current component set, because the result of
        /// GetState_CurrentSchComponent is used directly.
        /// </summary>
        public string GetState_CurrentSchComponentLibReference()
        {
            ISchComponent state_CurrentSchComponent = GetState_CurrentSchComponent();
            return state_CurrentSchComponent.GetState_LibReference();
        }

        /// <summary>
        /// Setting the same reference again, even in different case, returns before anything else
        /// happens, so the editor is not reloaded and the view is not notified.
        /// </summary>
        public void SetState_CurrentSchComponentLibReference(string value)
        {
            value = (value ?? string.Empty);
            ISchComponent currentSchComponent = GetState_CurrentSchComponent();
            if (string.Equals(currentSchComponent.GetState_LibReference(), value, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // Editor primitives are moved back into the component before its reference changes,
            // then shown again, so that anything drawn in the editor is stored in the component
            // during the change.
            TransferComponentsPrimitivesBackFromEditor();
            currentSchComponent.SetState_LibReference(value);
            TransferComponentsPrimitivesToEditor();
            GetState_ViewNotifier().Notify_Update_ForGrafObject(currentSchComponent);
        }

        public void SetState_IsSingleComponentMode(bool value)
        {
            isSingleComponentMode = value;
        }

        /// <summary>
        /// Building the validator is left to the data model helper, which receives this library.
        /// </summary>
        public ISch_LibraryValidator CreateLibraryValidator()
        {
            return SchDataModel.Instance.Helper.SchLib_CreateLibraryValidator(this);
        }

        protected override ISch_SelectionFilter CreateSelectionFilter()
        {
            return SchDataModel.Instance.Helper.SchLib_CreateSelectionFilter() as ISch_SelectionFilter;
        }

        /// <summary>
        /// SetState_Default resets this counter to 1 and CopyFieldsTo carries it into copies;
        /// nothing in this class increments it.
        /// </summary>
        public int GetState_NewComponentCount()
        {
            return newComponentCount;
        }

        public ISchComponent GetState_CurrentSchComponent()
        {
            return GetCurrentComponent();
        }

        /// <summary>
        /// The explicit interface member returns the same object as GetState_Current_SchComponent,
        /// typed as ISch_Component.
        /// </summary>
        ISch_Component ISch_Lib.GetState_CurrentSchComponent()
        {
            return GetState_Current_SchComponent();
        }

        /// <summary>
        /// Only components exposing an ISchDataComponent through IDataObjectOwner are appended to
        /// the data object's list, and anything else is ignored without error. Duplicates are not
        /// checked here.
        /// </summary>
        public void AddComponent(ISchComponent component)
        {
            ISchDataComponent schDataComponent;
            if ((schDataComponent = (((component as IDataObjectOwner)?.GetDataObject()) as ISchDataComponent)) != null)
            {
                DataObject.AddComponent(schDataComponent);
            }
        }

        /// <summary>
        /// Finds the component by its data object's index in the list and does nothing when the
        /// index is negative. This covers a null component and one that is not in this library.
        /// </summary>
        public void RemoveComponent(ISchComponent component)
        {
            ISchDataObjectList componentList = DataObject.GetComponentList();
            int num = componentList.IndexOf((component as IDataObjectOwner)?.GetDataObject());
            if (num < 0)
            {
                return;
            }
            ISchComponent state_CurrentSchComponent = GetState_CurrentSchComponent();
            if (state_CurrentSchComponent != null)
            {
                // The view is told about the current component, and current is reset, only when
                // the two match. Removing a component that is not in the list returns before any
                // of this.
                if (state_CurrentSchComponent == component)
                {
                    LibraryViewNotifier().Notify_RemoveComponent(state_CurrentSchComponent);
                    SetState_CurrentSchComponent(null);
                }
            }
            // The entry is deleted by index after the view has been told. ResetOwnershipFields
            // then detaches the engine object, receiving null if the component is not a
            // SchContainedObject.
            componentList.Delete(num);
            ResetOwnershipFields(component as SchContainedObject);
        }

        /// <summary>
        /// Adds the component and then broadcasts message 1 with the component as data. When no
        /// robot manager is registered, only the list changes.
        /// </summary>
        public void RegisterComponentWithComponentLibrary(ISchComponent component)
        {
            AddComponent(component);
            IRobotManager robotManager = IoCProvider.ResolveOptional<IRobotManager>();
            if (robotManager != null)
            {
                robotManager.SendMessage(this, Consts.c_BroadCast, 1, component);
            }
        }

        /// <summary>
        /// Mirrors the registration: removes first, then broadcasts the same message code 1 with
        /// the component.
        /// </summary>
        public void CancelComponentLibraryRegistration(ISchComponent component)
        {
            RemoveComponent(component);
            IRobotManager robotManager = IoCProvider.ResolveOptional<IRobotManager>();
            if (robotManager != null)
            {
                robotManager.SendMessage(this, Consts.c_BroadCast, 1, component);
            }
        }

        /// <summary>
        /// Collects the library references of all components one level down into a case-insensitive
        /// set. Then the given component is renamed only if its reference is already taken.
        /// </summary>
        public void NameUniquelyInLibrary(ISchComponent component)
        {
            HashSet<string> hashSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            SchDataLibraryIterator schDataLibraryIterator = new SchDataLibraryIterator(DataObject);
            schDataLibraryIterator.SetDepth(TLookupDepth.eChildren);
            schDataLibraryIterator.AddObjectIdFilter(new TObjectSet(new TObjectId[]
            {
                TObjectId.eComponent
            }));
            using (IEnumerator<ISchDataObject> enumerator = schDataLibraryIterator.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ISchDataObject current = enumerator.Current;
                    ISchComponent schComponent;
                    if ((schComponent = (current.GetOwner() as ISchComponent)) != null)
                    {
                        hashSet.Add(schComponent.GetState_LibReference());
                    }
                }
            }
            string text;
            // For example, with RES and RES_1 both taken, RES becomes RES_1. That name is still in
            // the set, so IncrementStringAsNumber is applied to it repeatedly until the name is
            // free, and only then is the new reference stored.
            if (hashSet.Contains(text = component.GetState_LibReference()))
            {
                text += "_1";
                while (hashSet.Contains(text))
                {
                    RtUtilEx.IncrementStringAsNumber(ref text, 1, false);
                }
                component.SetState_LibReference(text);
            }
        }

        /// <summary>
        /// A linear scan in list order returns the first component whose reference matches ignoring
        /// case, or null if none does. A null libRef is searched as an empty string.
        /// </summary>
        public ISchComponent GetState_ComponentByLibRef(string libRef)
        {
            libRef = (libRef ?? string.Empty);
            ISchDataObjectList componentList = DataObject.GetComponentList();
            int num = componentList.Count();
            for (int i = 0; i < num; i++)
            {
                ISchComponent schComponent;
                if ((schComponent = (GetOwnerByDataObject(componentList.Get(i)) as ISchComponent)) != null && string.Equals(schComponent.GetState_LibReference(), libRef, StringComparison.OrdinalIgnoreCase))
                {
                    return schComponent;
                }
            }
            return null;
        }

        /// <summary>
        /// The caller's list is cleared first, so it ends up holding only this library's components
        /// in list order. Entries whose owner is not an ISchComponent are left out.
        /// </summary>
        public void GetComponentsList(ISafeInterfaceList list)
        {
            list.Clear_ISafeInterfaceList();
            ISchDataObjectList componentList = DataObject.GetComponentList();
            int num = componentList.Count();
            for (int i = 0; i < num; i++)
            {
                ISchComponent schComponent;
                if ((schComponent = (GetOwnerByDataObject(componentList.Get(i)) as ISchComponent)) != null)
                {
                    list.Add_ISafeInterfaceList(schComponent);
                }
            }
        }

        public bool LibIsEmpty()
        {
            return DataObject.GetComponentList().Count() == 0;
        }

        /// <summary>
        /// Rebuilds the editor contents from the current component without touching the transfer
        /// counter or the undo stacks. It does nothing while any transfer pair is open or when no
        /// component is current.
        /// </summary>
        public void ReloadObjectsInEditor()
        {
            if (inEditorTransferCount != 0)
            {
                return;
            }
            ISchComponent state_CurrentSchComponent;
            if ((state_CurrentSchComponent = GetState_CurrentSchComponent()) == null)
            {
                return;
            }
            // The internal pair is used here, so the nesting counter stays at zero throughout.
            TransferComponentsPrimitivesBackFromEditorInternal(state_CurrentSchComponent);
            TransferComponentsPrimitivesToEditorInternal<IBasicContainer>(state_CurrentSchComponent);
        }

        public int ComponentCount()
        {
            return DataObject.GetComponentList().Count();
        }

        /// <summary>
        /// On success, the editor is refreshed by a back-and-forth transfer so that changes made in
        /// the workspace become visible. A false result from the workspace returns false without
        /// post-processing.
        /// </summary>
        private bool DoImportFromUser(bool forceLinkToVault)
        {
            PreProcess_Import_FromUser();
            if (SchDataModel.Instance.Helper.SchLib_ShowLibraryEditorWorkSpace(this, forceLinkToVault))
            {
                PostProcess_Import_FromUser();
                TransferComponentsPrimitivesBackFromEditor();
                TransferComponentsPrimitivesToEditor();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Links without forcing, passing false to the workspace helper.
        /// </summary>
        public bool LinkToVault()
        {
            return DoImportFromUser(false);
        }

        /// <summary>
        /// For each wire found at self depth, the hot spot array is reset and refilled, and every
        /// hot spot it reports is appended to the result.
        /// </summary>
        public ILocationArray GetState_OpenEndLocations()
        {
            LocationArray locationArray = new LocationArray();
            IHotSpotArray hotSpotArray = HotSpotArrayFactory.Instance.CreateHotSpotArray();

            foreach (IGraphicalObject graphObj in SchIterator.GetObjects<IGraphicalObject>(DataObject, TLookupDepth.eSelf, TObjectId.eWire))
            {
                hotSpotArray.Reset();
                hotSpotArray.AddObjectHotSpots(graphObj);
                int count = hotSpotArray.GetState_Count();
                // Hot spots are read with indices from 1 to count inclusive.
                for (int j = 1; j <= count; j++)
                {
                    locationArray.AddLocation(hotSpotArray.GetState_HotSpot(j));
                }
            }
            return locationArray;
        }

        /// <summary>
        /// Returns an empty string when the server interface or its preferences are unavailable.
        /// The wrapper is disposed on every path.
        /// </summary>
        public override string GetPopupMenuID()
        {
            ISch_ServerInterface schServer = IoCProvider.ResolveOptional<ISch_ServerInterface>();
            using (ComWrapperExt<ISch_Preferences> schPreferences = new ComWrapperExt<ISch_Preferences>(schServer?.GetState_SchPreferences(), schServer, false))
            {
                if (schPreferences.Value != null)
                {
                    return schPreferences.Value.Get_LibMenuID();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The rectangle is centred on the origin. A sheet of 1000 by 800 gives Left -500, Bottom
        /// -400, Right 500 and Top 400. Integer division truncates, so an odd width of 1001 also
        /// gives -500 to 500.
        /// </summary>
        public override TCoordRect GetState_OwnBoundingRectangle()
        {
            Update_SheetStyle();
            int state_SheetSizeX = GetState_SheetSizeX();
            int state_SheetSizeY = GetState_SheetSizeY();

            return new TCoordRect
            {
                Left = -state_SheetSizeX / 2,
                Bottom = -state_SheetSizeY / 2,
                Right = state_SheetSizeX / 2,
                Top = state_SheetSizeY / 2
            };
        }

        /// <summary>
        /// Each component marks its own style entries before the document marks its own. Owners
        /// that are not components are skipped by the null-conditional call.
        /// </summary>
        public override void MarkStyleEntryInStyleTable()
        {
            ISchDataObjectList componentList = DataObject.GetComponentList();
            int num = componentList.Count();
            for (int i = 0; i < num; i++)
            {
                (GetOwnerByDataObject(componentList.Get(i)) as ISchComponent)?.MarkStyleEntryInStyleTable();
            }
            base.MarkStyleEntryInStyleTable();
        }

        public bool GetState_IsSingleComponentMode()
        {
            return isSingleComponentMode;
        }

        /// <summary>
        /// Copies the given parameter onto the matching parameter of the current component. The
        /// match is the component's designator when the argument is an IDesignator, and otherwise
        /// the parameter with the same name. Without a current component, nothing is done and no
        /// update is begun.
        /// </summary>
        public void SynchronizeLibraryParameters(ISchParameter parameter)
        {
            ISchComponent schComponent;
            if ((schComponent = GetState_CurrentSchComponent()) == null)
            {
                return;
            }
            // Notify_BeginUpdate is paired on the early return when no matching parameter exists
            // and on the try/finally path by Notify_EndUpdate.
            LibraryViewNotifier().Notify_BeginUpdate();
            ISchParameter schParameter;
            if (!(parameter is IDesignator))
            {
                schParameter = schComponent.GetState_ParameterByName(parameter.GetState_Name());
            }
            else
            {
                ISchParameter state_Designator = schComponent.GetState_Designator();
                schParameter = state_Designator;
            }
            ISchParameter schParameter2 = schParameter;
            if (schParameter2 == null)
            {
                LibraryViewNotifier().Notify_EndUpdate();
                return;
            }
            // Message 2 is broadcast before the change and message 3 after it. Drawing is
            // suspended while the values are copied.
            IRobotManager robotManager = IoCProvider.ResolveOptional<IRobotManager>();
            if (robotManager != null)
            {
                robotManager.SendMessage(schParameter2, Consts.c_BroadCast, 2, Consts.c_NoEventData);
            }
            schParameter2.SetState_EnableDraw(false);
            schParameter2.GraphicallyInvalidate();
            schParameter2.PreProcess_Import_FromUser();
            try
            {
                // The copy keeps its link to the original. The finally block restores drawing,
                // sends the closing broadcast and ends the view update even when the copy throws.
                parameter.I_CopyTo_KeepOriginal(schParameter2);
            }
            finally
            {
                schParameter2.PostProcess_Import_FromUser();
                schParameter2.SetState_EnableDraw(true);
                schParameter2.GraphicallyInvalidate();
                if (robotManager != null)
                {
                    robotManager.SendMessage(schParameter2, Consts.c_BroadCast, 3, Consts.c_NoEventData);
                }
                LibraryViewNotifier().Notify_EndUpdate();
            }
        }

        /// <summary>
        /// Layer-1 engine import is never active for a library: the setter ignores its value and
        /// the getter always returns false.
        /// </summary>
        public override void SetState_Layer1EngineImportActive(bool value)
        {
        }

        public override bool GetState_Layer1EngineImportActive()
        {
            return false;
        }

        protected SchLib(SchDataLibrary dataObject) : base(dataObject)
        {
        }

        /// <summary>
        /// Init runs after construction, so the edited designator and comment and the default
        /// settings exist before the object is returned.
        /// </summary>
        public static SchLib Create(SchDataLibrary dataObject)
        {
            SchLib schLib = new SchLib(dataObject);
            schLib.Init();
            return schLib;
        }

        public SchDataLibrary DataObject => GetDataObject() as SchDataLibrary;

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataLibrary);
        }

        /// <summary>
        /// The edited designator and comment are created with no data object. They act as the
        /// document-side copies shown in the editor when AlwaysShowCD is on.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            editedDesignator = SchDesignator.Create(null);
            editedComment = SchComponentComment.Create(null);
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), true, CreatedByDataObject);
        }

        /// <summary>
        /// Broadcasts message 15 before teardown. Editor primitives are written back into the
        /// current component through the internal method, which bypasses the counter and the
        /// undo-stack clearing. Afterwards the current component is cleared, the edited copies and
        /// all components are destroyed, and the base teardown runs last.
        /// </summary>
        public override void DestroyObject()
        {
            IRobotManager robotManager = IoCProvider.ResolveOptional<IRobotManager>();
            robotManager?.SendMessage(this, Consts.c_BroadCast, 15, this);
            ISchComponent currentComponent = GetCurrentComponent();
            ISchComponent schComponent;
            if ((schComponent = currentComponent) != null)
            {
                TransferComponentsPrimitivesBackFromEditorInternal(schComponent);
                schComponent.UpdatePrimitivesAccessibility();
            }
            SetCurrentComponent(null);
            editedComment.DestroyObject();
            editedDesignator.DestroyObject();
            ClearComponentList();
            base.DestroyObject();
        }

        /// <summary>
        /// Destroys the owner of each list entry and then empties the list.
        /// </summary>
        private void ClearComponentList()
        {
            ISchDataObjectList componentList = DataObject.GetComponentList();
            try
            {
                int num = componentList.Count();
                int i = 0;
                while (i < num)
                {
                    ISchComponent schComponent;
                    if ((schComponent = (GetOwnerByDataObject(componentList.Get(i)) as ISchComponent)) != null)
                    {
                        schComponent.DestroyObject();
                    }
                    i++;
                }
            }
            finally
            {
                // The list is cleared in the finally block, so it ends up empty even if destroying
                // one component throws.
                componentList.Clear();
            }
        }

        /// <summary>
        /// The component counter is reset to 1 on every call. The library's default custom sheet
        /// size is applied only when the defaults are not being set by the data object.
        /// </summary>
        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            newComponentCount = 1;
            if (byDataObject)
            {
                return;
            }
            TUnitSystem state_UnitSystem = GetState_UnitSystem();
            SetState_CustomX(RtUtilEx.GetDefaultCustomSizeX_Library(state_UnitSystem));
            SetState_CustomY(RtUtilEx.GetDefaultCustomSizeY_Library(state_UnitSystem));
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSheetLibrary;
        }

        /// <summary>
        /// The non-short-circuit | makes every ParameterUtils.Process call run, so all recognised
        /// keys are applied. The result is true if the base or any single key reports true.
        /// </summary>
        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            return base.SetFromParameters(parameters)
             | ParameterUtils.Process(parameters, "DocumentBorderStyle", delegate (int value)
            {
                SetState_DocumentBorderStyle((TSheetDocumentBorderStyle)value);
            })
             | ParameterUtils.Process(parameters, "SheetStyle", delegate (int value)
             {
                 SetState_SheetStyle((TSheetStyle)value);
             }) |
            ParameterUtils.Process(parameters, "UseCustomSheet", new Action<bool>(SetState_UseCustomSheet), new Func<bool>(GetState_UseCustomSheet)) 
            |
            ParameterUtils.Process(parameters, "CustomX", new Action<int>(SetState_CustomX)) 
            |
            ParameterUtils.Process(parameters, "CustomY", new Action<int>(SetState_CustomY)) 
            |
            ParameterUtils.Process(parameters, "WorkspaceOrientation", delegate (int value)
            {
                SetState_WorkspaceOrientation((TSheetOrientation)value);
            })  
            | ParameterUtils.Process(parameters, "BorderOn", new Action<bool>(SetState_BorderOn), new Func<bool>(GetState_BorderOn))
             | ParameterUtils.Process(parameters, "AreaColor", new Action<uint>(SetState_Color)) 
            |
            ParameterUtils.Process(parameters, "SnapGridOn", new Action<bool>(SetState_SnapGridOn), new Func<bool>(GetState_SnapGridOn)) 
            |
            ParameterUtils.Process(parameters, "SnapGridSize", new Action<int>(SetState_SnapGridSize)) 
            |
            ParameterUtils.Process(parameters, "VisibleGridOn", new Action<bool>(SetState_VisibleGridOn), new Func<bool>(GetState_VisibleGridOn)) 
            |
            ParameterUtils.Process(parameters, "VisibleGridSize", new Action<int>(SetState_VisibleGridSize)) 
            |
            ParameterUtils.Process(parameters, "ShowHiddenPins", new Action<bool>(DataObject.SetShowHiddenPins), new Func<bool>(DataObject.GetShowHiddenPins)) 
            |
            ParameterUtils.Process(parameters, "Description", new Action<string>(DataObject.SetDescription));
        }

        /// <summary>
        /// Of this class's own fields, only the component counter is copied into another SchLib.
        /// </summary>
        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            SchLib schLib;
            if ((schLib = (container as SchLib)) != null)
            {
                schLib.newComponentCount = newComponentCount;
            }
        }

        public void SetState_ShowHiddenPins(bool value)
        {
            DataObject.SetShowHiddenPins(value);
        }

        public void SetState_Description(string value)
        {
            DataObject.SetDescription(value ?? string.Empty);
        }

        /// <summary>
        /// Values that are not ISchComponent, null included, are ignored, so the current component
        /// cannot be cleared through this member.
        /// </summary>
        public void SetState_Current_SchComponent(ISch_Component value)
        {
            ISchComponent schComponent;
            if ((schComponent = (value as ISchComponent)) == null)
            {
                return;
            }
            SetState_CurrentSchComponent(schComponent);
        }

        public void SetState_NewComponentCount(int value)
        {
            newComponentCount = value;
        }

        /// <summary>
        /// A value that is not a SchComponent is treated as null and clears the current component.
        /// Setting the component that is already current returns at once.
        /// </summary>
        public void SetState_CurrentSchComponent(ISchComponent value)
        {
            SchComponent schComponent = value as SchComponent;
            SchComponent currentComponent = GetCurrentComponent();
            if (currentComponent == schComponent)
            {
                return;
            }
            TransferComponentsPrimitivesBackFromEditor();
            // The new component takes over the display mode of the previous one, so switching
            // components keeps the same mode on screen.
            if (value != null && currentComponent != null)
            {
                value.SetState_DisplayMode(currentComponent.GetState_DisplayMode());
            }
            SetCurrentComponent(schComponent);
            TransferComponentsPrimitivesToEditor();
            // The painting bounding rectangle is recalculated after the new primitives are in the
            // editor and before the view zooms to the component.
            new BoundingRectangle.BrPainting(this).Calculate();
            LibraryViewNotifier().Notify_ZoomComponent();
        }

        /// <summary>
        /// The old-list count is read before the base call, so each component records as its owner
        /// index the position of the first entry the base call appends.
        /// </summary>
        public override void AddAllToListForSave(ISafeInterfaceList oldObjectsList, ISafeInterfaceList newObjectsList)
        {
            int count_ISafeInterfaceList = oldObjectsList.GetCount_ISafeInterfaceList();
            base.AddAllToListForSave(oldObjectsList, newObjectsList);
            ISchDataObjectList componentList = DataObject.GetComponentList();
            int num = componentList.Count();
            for (int i = 0; i < num; i++)
            {
                ISchComponent schComponent;
                if ((schComponent = (GetOwnerByDataObject(componentList.Get(i)) as ISchComponent)) != null)
                {
                    schComponent.SetState_OwnerIndexForSave(count_ISafeInterfaceList);
                    schComponent.AddAllToListForSave(oldObjectsList, newObjectsList);
                }
            }
        }

        /// <summary>
        /// Components are added to the save lists by AddAllToListForSave, so this returns a shared
        /// empty list that must not be modified.
        /// </summary>
        protected override List<SchBasicContainer> GetChildrenForSave()
        {
            return EmptyChildrenForSave;
        }

        /// <summary>
        /// A graphical object registered while a component is current is stamped with that
        /// component's current part id and display mode before base registration. This makes
        /// primitives drawn in the editor belong to the part and mode on screen.
        /// </summary>
        public override void I_RegisterInDocument(IBasicContainer container)
        {
            ISchComponent currentSchComponent;
            if ((currentSchComponent = GetState_CurrentSchComponent()) != null)
            {
                IGraphicalObject graphObj;
                if ((graphObj = (container as IGraphicalObject)) != null)
                {
                    graphObj.SetState_OwnerPartId(currentSchComponent.GetState_CurrentPartID());
                    graphObj.SetState_OwnerPartDisplayMode(currentSchComponent.GetState_DisplayMode());
                }
            }
            base.I_RegisterInDocument(container);
        }

        /// <summary>
        /// A null component, or one without a data object, clears the data object's current
        /// component.
        /// </summary>
        private void SetCurrentComponent(SchComponent schComponent)
        {
            SchDataComponent schDataComponent = schComponent?.DataObject;
            if (schDataComponent != null)
            {
                DataObject.SetCurrentComponent(schDataComponent);
                return;
            }
            DataObject.SetCurrentComponent(null);
        }

        public bool GetState_AlwaysShowCD()
        {
            return DataObject.GetAlwaysShowCD();
        }

        public void SetState_AlwaysShowCD(bool value)
        {
            DataObject.SetAlwaysShowCD(value);
        }

        public bool GetState_IsSimpleDesignMode()
        {
            return isSimpleDesignMode;
        }

        public void SetState_IsSimpleDesignMode(bool value)
        {
            isSimpleDesignMode = value;
        }

        public void SetState_FolderGUID(string value)
        {
            DataObject.SetFolderGUID(value ?? string.Empty);
        }

        /// <summary>
        /// The hot spot grid is always kept off: the setter passes false whatever it receives, and
        /// the getter below returns false.
        /// </summary>
        public override void SetState_HotSpotGridOn(bool value)
        {
            base.SetState_HotSpotGridOn(false);
        }

        public bool GetState_ShowHiddenPins()
        {
            return DataObject.GetShowHiddenPins();
        }

        public string GetState_Description()
        {
            return DataObject.GetDescription();
        }

        public override bool GetState_HotspotGridOn()
        {
            return false;
        }

        /// <summary>
        /// Maps the data object's current component back to its engine owner. It returns null when
        /// none is set or the owner is not a SchComponent.
        /// </summary>
        private SchComponent GetCurrentComponent()
        {
            SchComponent schComponent;
            if ((schComponent = (GetOwnerByDataObject(DataObject.GetCurrentComponent()) as SchComponent)) != null)
            {
                return schComponent;
            }
            return null;
        }

        public ISch_Component GetState_Current_SchComponent()
        {
            return GetCurrentComponent();
        }

        /// <summary>
        /// The part is added while the primitives are back in the component, then the editor is
        /// refilled. Like the other members that use the current component, this expects one to be
        /// set.
        /// </summary>
        public void SetState_CurrentSchComponentAddPart()
        {
            TransferComponentsPrimitivesBackFromEditor();
            ISchComponent schComponent = GetState_CurrentSchComponent();
            schComponent.AddPart();
            TransferComponentsPrimitivesToEditor();
        }

        public void SetState_CurrentSchComponentAddDisplayMode()
        {
            TransferComponentsPrimitivesBackFromEditor();
            ISchComponent schComponent = GetState_CurrentSchComponent();
            schComponent.AddDisplayMode();
            TransferComponentsPrimitivesToEditor();
        }

        /// <summary>
        /// The part being deleted is the current part, read before the primitives are moved back.
        /// </summary>
        public void SetState_CurrentSchComponentRemovePart()
        {
            ISchComponent currentSchComponent = GetState_CurrentSchComponent();
            TransferComponentsPrimitivesBackFromEditor();
            currentSchComponent.DeletePart(currentSchComponent.GetState_CurrentPartID());
            TransferComponentsPrimitivesToEditor();
        }

        /// <summary>
        /// The view is told about the removal before the transfer, while the display mode being
        /// removed is still the current one.
        /// </summary>
        public void SetState_CurrentSchComponentRemoveDisplayMode()
        {
            ISchComponent currentSchComponent = GetState_CurrentSchComponent();
            LibraryViewNotifier().Notify_RemoveCurrentDisplayMode(currentSchComponent);
            TransferComponentsPrimitivesBackFromEditor();
            currentSchComponent.DeleteDisplayMode(currentSchComponent.GetState_DisplayMode());
            TransferComponentsPrimitivesToEditor();
        }

        /// <summary>
        /// No-op when the part is already current. Otherwise the editor is swapped to the new
        /// part's primitives, the painting bounds are recalculated and the view is updated for the
        /// component.
        /// </summary>
        public void SetState_CurrentSchComponentPartId(int partId)
        {
            ISchComponent currentSchComponent = GetState_CurrentSchComponent();
            if (currentSchComponent.GetState_CurrentPartID() == partId)
            {
                return;
            }
            TransferComponentsPrimitivesBackFromEditor();
            currentSchComponent.SetState_CurrentPartID(partId);
            TransferComponentsPrimitivesToEditor();
            new BoundingRectangle.BrPainting(this).Calculate();
            GetState_ViewNotifier().Notify_Update_ForGrafObject(currentSchComponent);
        }

        public int GetState_CurrentSchComponentPartId()
        {
            return GetState_CurrentSchComponent().GetState_CurrentPartID();
        }

        /// <summary>
        /// Works like the part switch above but without recalculating the bounding rectangle.
        /// </summary>
        public void SetState_CurrentSchComponentDisplayMode(byte displayMode)
        {
            ISchComponent currentSchComponent = GetState_CurrentSchComponent();
            if (currentSchComponent.GetState_DisplayMode() == displayMode)
            {
                return;
            }
            TransferComponentsPrimitivesBackFromEditor();
            currentSchComponent.SetState_DisplayMode(displayMode);
            TransferComponentsPrimitivesToEditor();
            GetState_ViewNotifier().Notify_Update_ForGrafObject(currentSchComponent);
        }

        public byte GetState_CurrentSchComponentDisplayMode()
        {
            return GetState_CurrentSchComponent().GetState_DisplayMode();
        }

        public string GetState_FolderGUID()
        {
            return DataObject.GetFolderGUID();
        }

        /// <summary>
        /// The helper that creates the real notifier is passed as a delegate, so it is not called
        /// when the wrapper is created.
        /// </summary>
        protected override ViewNotifier GetViewNotifier()
        {
            return new LibraryViewNotifier(() => SchDataModel.Instance.Helper.Document_CreateLibraryViewNotifier(this) as IViewNotifier);
        }

        private ILibraryViewNotifier LibraryViewNotifier()
        {
            return GetState_ViewNotifier() as ILibraryViewNotifier;
        }

        /// <summary>
        /// Adds the component and notifies the view. Arguments that are not ISchComponent are
        /// ignored without notification.
        /// </summary>
        public void AddSchComponent(ISch_Component component)
        {
            ISchComponent schComponent;
            if ((schComponent = (component as ISchComponent)) != null)
            {
                AddComponent(schComponent);
                LibraryViewNotifier().Notify_AddComponent(schComponent);
            }
        }

        public void AddSchComponentWithoutNotification(ISch_Component component)
        {
            ISchComponent schComponent;
            if ((schComponent = (component as ISchComponent)) != null)
            {
                AddComponent(schComponent);
            }
        }

        /// <summary>
        /// The view is notified after removal, even when RemoveComponent found nothing to remove.
        /// </summary>
        public void RemoveSchComponent(ISch_Component component)
        {
            ISchComponent schComponent;
            if ((schComponent = (component as ISchComponent)) != null)
            {
                RemoveComponent(schComponent);
                LibraryViewNotifier().Notify_RemoveComponent(schComponent);
            }
        }

        /// <summary>
        /// Each call returns a new iterator over this library's data object.
        /// </summary>
        public ISch_Iterator SchLibIterator_Create()
        {
            return new SchLibraryIterator(DataObject);
        }

        /// <summary>
        /// Empties the editor into the given component. Editor parameters named Designator or
        /// Comment (ignoring case) have their values copied onto the component's own designator and
        /// comment and are not added to it. Every other child is moved into the component.
        /// </summary>
        private void TransferComponentsPrimitivesBackFromEditorInternal(ISchComponent schComponent)
        {
            foreach (SchBasicContainer schBasicContainer in GetSpatialIterator(TLookupDepth.eChildren))
            {
                RemoveContainedObject(schBasicContainer);
                ISchParameter schParameter;
                if ((schParameter = (schBasicContainer as ISchParameter)) != null)
                {
                    string state_Name = schParameter.GetState_Name();
                    if (string.Equals(state_Name, "Designator", StringComparison.OrdinalIgnoreCase))
                    {
                        schParameter.I_CopyTo_ForgetOriginal(schComponent.GetState_Designator());
                    }
                    else if (string.Equals(state_Name, "Comment", StringComparison.OrdinalIgnoreCase))
                    {
                        schParameter.I_CopyTo_ForgetOriginal(schComponent.GetState_Comment());
                    }
                    else
                    {
                        schComponent.AddContainedObject(schBasicContainer);
                    }
                }
                else
                {
                    schComponent.AddContainedObject(schBasicContainer);
                }
            }
            // DeleteAll then clears what is left in the document, including the edited copies
            // whose values were just copied back.
            DeleteAll();
        }

        /// <summary>
        /// Only the outermost call, with the counter at zero, moves primitives back into the
        /// current component. Nested calls just raise the counter. Each call must be matched by one
        /// TransferComponentsPrimitivesToEditor.
        /// </summary>
        public void TransferComponentsPrimitivesBackFromEditor()
        {
            ISchComponent schComponent;
            if (inEditorTransferCount == 0 && (schComponent = GetState_CurrentSchComponent()) != null)
            {
                TransferComponentsPrimitivesBackFromEditorInternal(schComponent);
                schComponent.UpdatePrimitivesAccessibility();
            }
            // Undo and redo stacks are cleared on every call, because the document's children are
            // being replaced.
            ISCH_DocumentInterface isch_DocumentInterface = ServerDocument();
            if (isch_DocumentInterface != null)
            {
                SchDataModel.Instance.Helper.ServerDocument_ClearUndoRedoStacks(isch_DocumentInterface);
            }
            inEditorTransferCount++;
        }

        /// <summary>
        /// Moves the current part's primitives of the component into the document and makes them
        /// accessible. The designator and comment stay in the component. When AlwaysShowCD is on
        /// and they are not hidden, copies are shown instead through editedDesignator and
        /// editedComment.
        /// </summary>
        private void TransferComponentsPrimitivesToEditorInternal<T>(ISchComponent schComponent) where T : IBasicContainer
        {
            SchIterator schIterator = GetSpatialIterator(TLookupDepth.eChildren);
            schIterator.SetContainer(schComponent as ISch_BasicContainer);
            schIterator.AddFilter_CurrentPartPrimitives();
            IDesignator designator = schComponent.GetState_Designator();
            ISchParameter comment = schComponent.GetState_Comment();
            // This loop moves objects only when the component has both a designator and a comment;
            // otherwise no primitive is moved into the document.
            foreach (T t in schIterator.GetObjects<T>())
            {
                if (designator != null && comment != null)
                {
                    if ((object)t != designator && (object)t != comment)
                    {
                        schComponent.RemoveContainedObject(t);
                        AddContainedObject(t);
                        t.SetState_IsAccessible(true);
                    }
                    else if (DataObject.GetAlwaysShowCD())
                    {
                        if ((object)t == designator)
                        {
                            IDesignator designator2;
                            if ((designator2 = (t as IDesignator)) != null && !designator2.GetState_IsHidden())
                            {
                                // The copy is renamed Designator and marked read-only as a
                                // designator, so BackFromEditorInternal recognises it and writes
                                // it back to the component's designator.
                                designator2.I_CopyTo_ForgetOriginal(editedDesignator);
                                editedDesignator.SetState_Name("Designator");
                                editedDesignator.SetState_ShowName(false);
                                editedDesignator.SetState_ReadOnlyState(TParameter_ReadOnlyState.eParameterReadOnlyState_Designator);
                                AddContainedObject(editedDesignator);
                                editedDesignator.SetState_IsAccessible(true);
                            }
                        }
                        else if ((object)t == comment)
                        {
                            ISchParameter schParameter2;
                            if ((schParameter2 = (t as ISchParameter)) != null && !schParameter2.GetState_IsHidden())
                            {
                                schParameter2.I_CopyTo_ForgetOriginal(editedComment);
                                AddContainedObject(editedComment);
                                editedComment.SetState_IsAccessible(true);
                            }
                        }
                    }
                }
            }
            // The sheet size is updated after the editor contents change.
            SetState_xSizeySize();
        }

        /// <summary>
        /// Lowers the nesting counter and refills the editor only when it reaches zero. With two
        /// nested Back calls, the first To call drops the counter from 2 to 1 and changes nothing,
        /// and the second drops it to 0 and loads the current part.
        /// </summary>
        public void TransferComponentsPrimitivesToEditor()
        {
            inEditorTransferCount--;
            if (inEditorTransferCount == 0)
            {
                SchComponent currentComponent = GetCurrentComponent();
                ISchComponent schComponent;
                if ((schComponent = currentComponent) != null)
                {
                    // Any graphical children still in the document are removed and deleted before
                    // loading, so the editor holds only the current component's primitives.
                    foreach (IGraphicalObject graphicalObject in GetSpatialIterator(TLookupDepth.eChildren).GetObjects<IGraphicalObject>())
                    {
                        RemoveContainedObject(graphicalObject);
                    }
                    DeleteAll();
                    TransferComponentsPrimitivesToEditorInternal<IGraphicalObject>(schComponent);
                }
            }
            ISCH_DocumentInterface isch_DocumentInterface = ServerDocument();
            if (isch_DocumentInterface != null)
            {
                SchDataModel.Instance.Helper.ServerDocument_ClearUndoRedoStacks(isch_DocumentInterface);
            }
        }

        public ISch_LibraryRuleChecker Sch_LibraryRuleChecker_Create()
        {
            // The checker is created once and cached. The Destroy method releases it and clears
            // both the caller's reference and the cached field when they match.
            ISch_LibraryRuleChecker isch_LibraryRuleChecker;
            if ((isch_LibraryRuleChecker = ruleChecker) == null)
            {
                isch_LibraryRuleChecker = (ruleChecker = SchDataModel.Instance.Helper.SchLib_LibraryRuleChecker_Create(this));
            }
            return isch_LibraryRuleChecker;
        }

        /// <summary>
        /// The COM object is released whether or not it is the cached checker. The caller's
        /// reference is set to null so it cannot be used again.
        /// </summary>
        public void Sch_LibraryRuleChecker_Destroy(ref ISch_LibraryRuleChecker ruleChecker)
        {
            if (ruleChecker != null)
            {
                if (ReferenceEquals(ruleChecker, this.ruleChecker))
                {
                    this.ruleChecker = null;
                }
                ComObjectReleaser.ReleaseComObject(ruleChecker);
                ruleChecker = null;
            }
        }

        /// <summary>
        /// Saves every component as its own library file in the output directory, using a temporary
        /// library that copies this library's folder, life cycle, revision naming and release vault
        /// GUIDs. The editor is emptied into the current component for the whole run and restored
        /// in the finally block.
        /// </summary>
        public void SplitIntoComponents(string outputDirectoryPath, bool overwriteExistingFile, bool removeParameter, bool removeModel, bool removeBadCharactersFromName)
        {
            outputDirectoryPath = (outputDirectoryPath ?? string.Empty);
            // The set starts empty. When neither remove flag is given it stays equal to its
            // default, and no child objects are stripped.
            TObjectSet set = default(TObjectSet);
            if (removeParameter)
            {
                set.Set(TObjectId.eParameter);
            }
            if (removeModel)
            {
                set.Set(TObjectId.eImplementation);
            }
            TransferComponentsPrimitivesBackFromEditor();
            try
            {
                // Existing file names are collected, ignoring case, for unique naming. A missing
                // directory makes Directory.GetFiles throw, and the finally block still restores
                // the editor.
                HashSet<string> hashSet = new HashSet<string>(Directory.GetFiles(outputDirectoryPath), StringComparer.OrdinalIgnoreCase);
                SchLib schLib = Create(null);
                schLib.SetOwner(ServerDocumentBasic());
                schLib.SetState_FolderGUID(DataObject.GetFolderGUID());
                schLib.SetState_LifeCycleDefinitionGUID(DataObject.GetLifeCycleDefinitionGUID());
                schLib.SetState_RevisionNamingSchemeGUID(DataObject.GetRevisionNamingSchemeGUID());
                schLib.SetState_ReleaseVaultGUID(DataObject.GetReleaseVaultGUID());
                foreach (SchBasicContainer schBasicContainer in new SchLibraryIterator(DataObject, TLookupDepth.eChildren, TObjectId.eComponent))
                {
                    SchComponent schComponent;
                    // Each component is replicated, so stripping and renaming affect only the copy
                    // and never this library.
                    if ((schComponent = (schBasicContainer.I_Replicate_ForgetOriginal() as SchComponent)) != null)
                    {
                        // The file name is the cleaned library reference plus .Schlib. For
                        // example, reference RES10 in the output directory gives RES10.Schlib
                        // there.
                        string text = Path.Combine(outputDirectoryPath, FileUtils.RemoveBadCharactersFromFileName(schComponent.GetState_LibReference()) + ".Schlib");
                        if (!overwriteExistingFile)
                        {
                            // Without overwriting, a free name is chosen against the set and then
                            // added to it, so two components with the same reference get different
                            // files.
                            text = RtUtilEx.GetNextUniqueFileName(text, hashSet);
                            hashSet.Add(text);
                        }
                        // The copy's reference is set to the final file name without extension,
                        // which may differ from the original after cleaning or unique naming.
                        if (removeBadCharactersFromName)
                        {
                            schComponent.SetState_LibReference(FileUtils.GetFullFileNameWithoutExtension(text));
                        }
                        if (set != default(TObjectSet))
                        {
                            RemoveChildObjects(schComponent, set);
                        }
                        schLib.AddComponent(schComponent);
                        // The temporary library holds only this copy while it is saved in binary
                        // version 6, and the copy is removed again before the next component.
                        SaveLoadUtilsBase.SaveLibraryFile(schLib, text, TSerializerType.eBinary, TFileFormatVersion.eVersion6, true);
                        schLib.RemoveComponent(schComponent);
                    }
                }
            }
            finally
            {
                TransferComponentsPrimitivesToEditor();
            }
        }

        /// <summary>
        /// Removes and destroys every child of the listed kinds, except the component's comment
        /// parameter, which is kept even when parameters are stripped.
        /// </summary>
        private void RemoveChildObjects(ISchComponent component, TObjectSet objectsToRemove)
        {
            SchIterator schIterator = new SchIterator(component, TLookupDepth.eChildren, objectsToRemove);
            ISchParameter comment = component.GetState_Comment();
            foreach (SchBasicContainer schBasicContainer in schIterator)
            {
                if (schBasicContainer != comment)
                {
                    component.RemoveContainedObject(schBasicContainer);
                    schBasicContainer.DestroyObject();
                }
            }
        }

        public ISch_Component GetState_SchComponentByLibRef(string libRef)
        {
            return GetState_ComponentByLibRef(libRef ?? string.Empty) as ISch_Component;
        }

        /// <summary>
        /// errorMsg is cleared first. The result is false with an empty message when there is no
        /// server document, and otherwise comes from the server document.
        /// </summary>
        public bool LinkDocumentToReleaseVault(string parameters, ref string errorMsg)
        {
            errorMsg = string.Empty;
            ISCH_DocumentInterface isch_DocumentInterface = ServerDocument();
            return isch_DocumentInterface != null && isch_DocumentInterface.LinkDocumentToReleaseVault(parameters ?? string.Empty, ref errorMsg);
        }

        public bool ReleaseDocument(string parameters, ref string errorMsg)
        {
            errorMsg = string.Empty;
            ISCH_DocumentInterface isch_DocumentInterface = ServerDocument();
            return isch_DocumentInterface != null && isch_DocumentInterface.ReleaseDocument(parameters ?? string.Empty, ref errorMsg);
        }

        public void SetState_LifeCycleDefinitionGUID(string value)
        {
            DataObject.SetLifeCycleDefinitionGUID(value ?? string.Empty);
        }

        public string GetState_LifeCycleDefinitionGUID()
        {
            return DataObject.GetLifeCycleDefinitionGUID();
        }

        public void SetState_RevisionNamingSchemeGUID(string value)
        {
            DataObject.SetRevisionNamingSchemeGUID(value ?? string.Empty);
        }

        public string GetState_RevisionNamingSchemeGUID()
        {
            return DataObject.GetRevisionNamingSchemeGUID();
        }

        public void LoadFromFile(string vfsAddress)
        {
            vfsAddress = (vfsAddress ?? string.Empty);
            TFileKind fileKindFromFileName = FileFormatUtils.GetFileKindFromFileName(vfsAddress);
            LoadFromFile(vfsAddress, fileKindFromFileName);
        }

        /// <summary>
        /// Binary library files load with the binary serializer at version 6, and text library
        /// files with the eOctavius serializer at version 5. Any other file kind returns without
        /// loading or reporting anything.
        /// </summary>
        public void LoadFromFile(string vfsAddress, TFileKind fileKind)
        {
            vfsAddress = (vfsAddress ?? string.Empty);
            if (fileKind != TFileKind.eFileKind_LibraryBinary)
            {
                if (fileKind != TFileKind.eFileKind_LibraryText)
                {
                    return;
                }
                SaveLoadUtilsBase.LoadLibraryFile(this, vfsAddress, TSerializerType.eOctavius, TFileFormatVersion.eVersion5, false);
                return;
            }
            else
            {
                SaveLoadUtilsBase.LoadLibraryFile(this, vfsAddress, TSerializerType.eBinary, TFileFormatVersion.eVersion6, false);
            }
        }

        /// <summary>
        /// Always saves in binary format version 6, whatever the extension of the address.
        /// </summary>
        public void SaveToFile(string vfsAddress)
        {
            SaveLoadUtilsBase.SaveLibraryFile(this, vfsAddress ?? string.Empty, TSerializerType.eBinary, TFileFormatVersion.eVersion6, true);
        }

        /// <summary>
        /// Reset to 1 by SetState_Default and copied by CopyFieldsTo.
        /// </summary>
        private int newComponentCount;

        private bool isSimpleDesignMode;

        private bool isSingleComponentMode;

        /// <summary>
        /// Nesting depth of open transfer pairs. The editor holds the current part's primitives
        /// only while it is zero.
        /// </summary>
        private int inEditorTransferCount;

        /// <summary>
        /// Document-side copy of the current component's designator, shown in the editor when
        /// AlwaysShowCD is on. It is created in Init and destroyed in DestroyObject.
        /// </summary>
        private IDesignator editedDesignator;

        private ISchParameter editedComment;

        /// <summary>
        /// Shared by every instance and returned by GetChildrenForSave, so it must stay empty.
        /// </summary>
        private static readonly List<SchBasicContainer> EmptyChildrenForSave = new List<SchBasicContainer>();

        /// <summary>
        /// Cached by Sch_LibraryRuleChecker_Create and cleared only when the same instance is
        /// destroyed.
        /// </summary>
        private ISch_LibraryRuleChecker ruleChecker;
    }
}
