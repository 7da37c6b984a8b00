/*
 * Exposes one schematic component's state to the property panel as bindable properties and
 * commands over the host's interfaces. Reads go straight to the host object every time, and a null
 * component gives defaults. Writes go through Edit, which skips a missing target, runs the change
 * inside InvokeDomainMethod and then raises PropertyChanged. Footprints, Models and Links are
 * rebuilt from the component's children on every read, and the add and remove commands raise the
 * matching notification so the panel reads them again. Fonts and the dynamic parameter list are
 * cached, and Initialize drops the font caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.ReusableBlockInfos;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Interfaces.Extensions;
using RT_SafeInterfaceList;
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Property-panel view of one schematic component. The factory makes it for a component
    /// primitive, or for the variant component that stands in its place. Every edit goes to the
    /// host's component, its designator and comment parameters, pins and implementations, each in
    /// the component's transaction.
    /// </summary>
    public class SchComponentDataObject : SchParametrizedGroupDataObject, IWrapperGroupEditDataObject<SchFootprintWrapper>,
        INavigableToParameterDataObject, IFootprintSource, IDynamicParametersSource, IVaultItemRevision, IDesignatorDataObject
    {
        /// <summary>
        /// An implementation whose model type equals this text, ignoring case, counts as a
        /// footprint: Footprints lists only these, while ModelTypes and Models leave them out.
        /// </summary>
        private const string FootprintModelType = "PCBLIB";

        /// <summary>
        /// Footprint wrappers are kept between reads of Footprints, whereas models and links are
        /// refilled from scratch; the two fonts stay cached until Initialize.
        /// </summary>
        private SchFootprintWrapperCollection footprints;
        private SchModelWrapperCollection models;
        private ViewModelWrapperCollection<SchLinkWrapper> links;
        private SchFontWrapper designatorFont;
        private SchFontWrapper commentFont;

        public SchComponentDataObject() { }

        public SchComponentDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject as ISch_ParametrizedGroup, dataObjectHelper)
        {
        }

        /// <summary>Makes the lists the component fills; a derived component calls it from its constructors.</summary>
        protected void OnCreating()
        {
            // The Footprints getter also creates this list when it is still null, so an object
            // built without OnCreating still gets one on first read.
            footprints = new SchFootprintWrapperCollection(new[] { this });
        }

        public override int ObjectId => (int)TObjectId.eSchComponent;

        /// <summary>
        /// This hides the base property with a typed view; it is null when the wrapped object is
        /// not an ISch_Component, and every getter then falls back to its default.
        /// </summary>
        protected new ISch_Component ParentObject => base.ParentObject as ISch_Component;

        /// <summary>True when the wrapped primitive is the variant component of a placed component.</summary>
        public bool IsVariantComponent { get; private set; }

        /// <summary>
        /// This is one-way: nothing in this class sets the flag back to false.
        /// </summary>
        public void SetIsVariantComponent()
        {
            IsVariantComponent = true;
        }

        /// <summary>
        /// The parameter is fetched from the component on each access rather than cached.
        /// </summary>
        private ISch_Parameter DesignatorParameter => ParentObject?.GetState_SchDesignator();

        private ISch_Parameter CommentParameter => ParentObject?.GetState_SchComment();

        #region Designator and comment

        public string Designator
        {
            get => DesignatorParameter?.GetState_Text();
            // When the component has no designator parameter, Edit returns early, so the value is
            // dropped and no PropertyChanged is raised.
            set => Edit(DesignatorParameter, p => p.SetState_Text(value), nameof(Designator));
        }

        public bool DesignatorVisible
        {
            // Comparing with false makes a missing parameter read as not visible, because null is
            // not equal to false.
            get => DesignatorParameter?.GetState_IsHidden() == false;
            set => Edit(DesignatorParameter, p => p.SetState_IsHidden(!value), nameof(DesignatorVisible));
        }

        public bool ShowDesignatorLocked => true;

        /// <summary>Locking also makes the designator's value read-only; unlocked, only its name is.</summary>
        public bool DesignatorLocked
        {
            get => ParentObject?.GetState_DesignatorLocked() ?? false;
            set
            {
                // Both state changes run in one domain call, and PropertyChanged is raised even
                // when there is no designator parameter, because the lock itself lives on the
                // component.
                InvokeDomainMethod(() =>
                {
                    ParentObject.SetState_DesignatorLocked(value);
                    DesignatorParameter?.SetState_ReadOnlyState(value ? TParameter_ReadOnlyState.eParameter_ReadOnly_ParamAndValue : TParameter_ReadOnlyState.eParameter_ReadOnly_Param);
                });
                OnPropertyChanged(nameof(DesignatorLocked));
            }
        }

        public bool DesignatorAllowLibrarySynchronize
        {
            get => DesignatorParameter?.GetState_AllowLibrarySynchronize() ?? false;
            set => Edit(DesignatorParameter, p => p.SetState_AllowLibrarySynchronize(value), nameof(DesignatorAllowLibrarySynchronize));
        }

        public TextJustification DesignatorJustification
        {
            // Without a designator parameter, the justification reads as BottomLeft.
            get => DesignatorParameter == null ? TextJustification.BottomLeft : TextJustificationHelper.FromSchTextJustification(DesignatorParameter.GetState_Justification());
            set => Edit(DesignatorParameter, p => p.SetState_Justification(TextJustificationHelper.ToSchTextJustification(value)), nameof(DesignatorJustification));
        }

        public int DesignatorX
        {
            get => DesignatorParameter?.GetState_Location().X ?? 0;
            // The other coordinate is read inside the domain call and kept: setting 100 on a
            // location of (20, 30) gives (100, 30).
            set => Edit(DesignatorParameter, p => p.SetState_Location(new rt_basic.TLocation { X = value, Y = p.GetState_Location().Y }), nameof(DesignatorX));
        }

        public int DesignatorY
        {
            get => DesignatorParameter?.GetState_Location().Y ?? 0;
            set => Edit(DesignatorParameter, p => p.SetState_Location(new rt_basic.TLocation { X = p.GetState_Location().X, Y = value }), nameof(DesignatorY));
        }

        public TRotationBy90 DesignatorRotation
        {
            // A missing parameter reads as default(TRotationBy90), the enum's zero value.
            get => DesignatorParameter?.GetState_Orientation() ?? default;
            set => Edit(DesignatorParameter, p => p.SetState_Orientation(value), nameof(DesignatorRotation));
        }

        public bool DesignatorAutoposition
        {
            get => DesignatorParameter?.GetState_Autoposition() ?? false;
            set => Edit(DesignatorParameter, p => p.SetState_Autoposition(value), nameof(DesignatorAutoposition));
        }

        /// <summary>
        /// The font is built on first read and handed the parameter's getters as delegates bound to
        /// the parameter current at that time; Initialize clears it so the next read binds to the
        /// current parameter.
        /// </summary>
        public SchFontWrapper DesignatorFont => designatorFont ??= DesignatorParameter == null ? null : SchFontWrapper.GetFont(DesignatorParameter.GetState_FontId, DesignatorParameter.GetState_Color);

        /// <summary>
        /// Passing a null name makes Edit skip PropertyChanged for the font change.
        /// </summary>
        public void SetDesignatorFontId(int fontId) => Edit(DesignatorParameter, p => p.SetState_FontId(fontId), null);

        public void SetDesignatorColor(uint color) => Edit(DesignatorParameter, p => p.SetState_Color(color), null);

        /// <summary>In fileless mode the library's current component takes the comment as its library reference.</summary>
        public string Comment
        {
            get => CommentParameter?.GetState_Text();
            set => Edit(CommentParameter, p =>
            {
                p.SetState_Text(value);
                // The fileless check runs inside the same domain call as the text change, so both
                // land together.
                if (IsFilelessMode)
                {
                    (Document as ISch_Lib)?.SetState_CurrentSchComponentLibReference(value);
                }
            }, nameof(Comment));
        }

        public bool CommentVisible
        {
            get => CommentParameter?.GetState_IsHidden() == false;
            set => Edit(CommentParameter, p => p.SetState_IsHidden(!value), nameof(CommentVisible));
        }

        public bool CommentLocked
        {
            // Only the ParamAndValue state reads as locked; any other read-only state, or a
            // missing parameter, reads as unlocked. Unlike the designator, the comment has no lock
            // on the component.
            get => CommentParameter?.GetState_ReadOnlyState() == TParameter_ReadOnlyState.eParameter_ReadOnly_ParamAndValue;
            set => Edit(CommentParameter, p => p.SetState_ReadOnlyState(value ? TParameter_ReadOnlyState.eParameter_ReadOnly_ParamAndValue : TParameter_ReadOnlyState.eParameter_ReadOnly_Param), nameof(CommentLocked));
        }

        public bool CommentAllowLibrarySynchronize
        {
            get => CommentParameter?.GetState_AllowLibrarySynchronize() ?? false;
            set => Edit(CommentParameter, p => p.SetState_AllowLibrarySynchronize(value), nameof(CommentAllowLibrarySynchronize));
        }

        public int CommentX
        {
            get => CommentParameter?.GetState_Location().X ?? 0;
            set => Edit(CommentParameter, p => p.SetState_Location(new rt_basic.TLocation { X = value, Y = p.GetState_Location().Y }), nameof(CommentX));
        }

        public int CommentY
        {
            get => CommentParameter?.GetState_Location().Y ?? 0;
            set => Edit(CommentParameter, p => p.SetState_Location(new rt_basic.TLocation { X = p.GetState_Location().X, Y = value }), nameof(CommentY));
        }

        public TRotationBy90 CommentRotation
        {
            get => CommentParameter?.GetState_Orientation() ?? default;
            set => Edit(CommentParameter, p => p.SetState_Orientation(value), nameof(CommentRotation));
        }

        public bool CommentAutoposition
        {
            get => CommentParameter?.GetState_Autoposition() ?? false;
            set => Edit(CommentParameter, p => p.SetState_Autoposition(value), nameof(CommentAutoposition));
        }

        public SchFontWrapper CommentFont => commentFont ??= CommentParameter == null ? null : SchFontWrapper.GetFont(CommentParameter.GetState_FontId, CommentParameter.GetState_Color);

        public void SetCommentFontId(int fontId) => Edit(CommentParameter, p => p.SetState_FontId(fontId), null);

        public void SetCommentColor(uint color) => Edit(CommentParameter, p => p.SetState_Color(color), null);

        /// <summary>An edit of the component, or of its designator or comment, goes to it in the component's transaction; without it, it does nothing.</summary>
        private void Edit<T>(T target, Action<T> setter, string propertyName) where T : class
        {
            // Returning before InvokeDomainMethod means a missing designator, comment or component
            // costs no domain call and raises no notification.
            if (target == null)
            {
                return;
            }

            InvokeDomainMethod(() => setter(target));
            // A null name is used by the font, colour, move and mirror calls, which raise nothing.
            if (propertyName != null)
            {
                OnPropertyChanged(propertyName);
            }
        }

        #endregion

        #region Component

        public string SymbolReference => ParentObject?.GetState_SymbolReference();

        public string Description
        {
            get => ParentObject?.GetState_ComponentDescription();
            set => Edit(c => c.SetState_ComponentDescription(value), nameof(Description));
        }

        public TComponentKind ComponentKind
        {
            get => ParentObject?.GetState_ComponentKind() ?? default;
            set => Edit(c => c.SetState_ComponentKind(value), nameof(ComponentKind));
        }

        public TRotationBy90 Rotation
        {
            get => ParentObject?.GetState_Orientation() ?? default;
            set => Edit(c => c.SetState_Orientation(value), nameof(Rotation));
        }

        public bool IsMirrored
        {
            get => ParentObject?.GetState_IsMirrored() ?? false;
            set => Edit(c => c.SetState_IsMirrored(value), nameof(IsMirrored));
        }

        public void MoveToXY(int x, int y) => Edit(c => c.MoveToXY(x, y), null);

        public void Mirror(rt_basic.TLocation axis) => Edit(c => c.Mirror(axis), null);

        /// <summary>
        /// The count comes from GetState_PartCountNoPart0, and a missing component reads as zero
        /// parts.
        /// </summary>
        public int PartCount => ParentObject?.GetState_PartCountNoPart0() ?? 0;

        /// <summary>The current part; a part outside 1..PartCount is not taken.</summary>
        public SchComponentPartWrapper PartID
        {
            // The current part is looked up among GetParts, so a current part that is not in that
            // list reads as null.
            get => ParentObject == null ? null : GetParts().FirstOrDefault(p => p.WrappedObject == ParentObject.GetState_CurrentPartID());
            set
            {
                // A null selection from the panel is ignored, so the part never gets cleared this
                // way.
                if (value == null)
                {
                    return;
                }

                Edit(c => c.SetState_CurrentPartID(value.WrappedObject), nameof(PartID));
            }
        }

        public bool PartIdLocked
        {
            get => ParentObject?.GetState_PartIdLocked() ?? false;
            set => Edit(c => c.SetState_PartIdLocked(value), nameof(PartIdLocked));
        }

        /// <summary>The parts 1..PartCount, each shown by its full part designator.</summary>
        public IEnumerable<SchComponentPartWrapper> GetParts()
        {
            var component = ParentObject;
            if (component == null)
            {
                return Enumerable.Empty<SchComponentPartWrapper>();
            }

            // Math.Max keeps a negative count from making Range throw; a count of 3 yields parts
            // 1, 2 and 3, each carrying its FullPartDesignator.
            return Enumerable.Range(1, Math.Max(0, component.GetState_PartCountNoPart0()))
                .Select(partId => new SchComponentPartWrapper(partId, component.FullPartDesignator(partId)))
                .ToList();
        }

        public SchComponentModeWrapper Mode
        {
            // A display mode outside 0..count-1 reads as null because GetModes doesn't list it.
            get => ParentObject == null ? null : GetModes().FirstOrDefault(m => m.Mode == ParentObject.GetState_DisplayMode());
            set
            {
                if (value == null)
                {
                    return;
                }

                Edit(c => c.SetState_DisplayMode(value.Mode), nameof(Mode));
            }
        }

        /// <summary>The display modes 0..count-1: "Normal" and the alternates.</summary>
        public IEnumerable<SchComponentModeWrapper> GetModes()
        {
            int count = ParentObject?.GetState_DisplayModeCount() ?? 0;
            // A count of 2 gives modes 0 and 1; each mode number is cast to byte for the wrapper.
            return Enumerable.Range(0, count).Select(mode => new SchComponentModeWrapper((byte)mode, null, true)).ToList();
        }

        public bool OverideColors
        {
            get => ParentObject?.GetState_OverideColors() ?? false;
            set => Edit(c => c.SetState_OverideColors(value), nameof(OverideColors));
        }

        public uint PinColor
        {
            get => ParentObject?.GetState_PinColor() ?? 0;
            set => Edit(c => c.SetState_PinColor(value), nameof(PinColor));
        }

        public bool PinsMoveable
        {
            get => ParentObject?.GetState_PinsMoveable() ?? false;
            set => Edit(c => c.SetState_PinsMoveable(value), nameof(PinsMoveable));
        }

        public bool ShowHiddenPins
        {
            get => ParentObject?.GetState_ShowHiddenPins() ?? false;
            set => Edit(c => c.SetState_ShowHiddenPins(value), nameof(ShowHiddenPins));
        }

        /// <summary>
        /// This routes the component-level setters through the generic Edit with the component as
        /// target, so a null component drops the edit.
        /// </summary>
        private void Edit(Action<ISch_Component> setter, string propertyName) => Edit(ParentObject, setter, propertyName);

        #endregion

        #region Library link

        public bool IsSingleComponentMode => (Document as ISch_Lib)?.GetState_IsSingleComponentMode() ?? false;

        /// <summary>
        /// The document counts only when it is a schematic library whose name the host reports as
        /// being edited without a file.
        /// </summary>
        public bool IsDocumentFileLessEditing => Document is ISch_Lib schLib && DXP.Edms.IsDocumentFileLessEditing(schLib.GetState_DocumentName());

        /// <summary>Inside a schematic library, in single component mode or while the library is edited without a file.</summary>
        public bool IsFilelessMode => IsInSchLibrary && (IsSingleComponentMode || IsDocumentFileLessEditing);

        public string DesignItemId
        {
            get => ParentObject?.GetState_DesignItemId();
            set
            {
                // An unchanged value costs no domain call and raises no notification.
                if (ParentObject == null || ParentObject.GetState_DesignItemId() == value)
                {
                    return;
                }

                Edit(c => c.SetState_DesignItemId(value), nameof(DesignItemId));
            }
        }

        public string SourceLibraryName
        {
            get => ParentObject?.GetState_SourceLibraryName();
            set => Edit(c => c.SetState_SourceLibraryName(value), nameof(SourceLibraryName));
        }

        public bool UseLibraryName
        {
            get => ParentObject?.GetState_UseLibraryName() ?? false;
            set => Edit(c => c.SetState_UseLibraryName(value), nameof(UseLibraryName));
        }

        public string DatabaseTableName
        {
            get => ParentObject?.GetState_DatabaseTableName();
            set => Edit(c => c.SetState_DatabaseTableName(value), nameof(DatabaseTableName));
        }

        public bool UseDBTableName
        {
            get => ParentObject?.GetState_UseDBTableName() ?? false;
            set => Edit(c => c.SetState_UseDBTableName(value), nameof(UseDBTableName));
        }

        public string LibraryIdentifier => ParentObject?.GetState_LibraryIdentifier();

        public string LibraryPath => ParentObject?.GetState_LibraryPath();

        public string VaultGUID
        {
            get => ParentObject?.GetState_VaultGUID();
            set => Edit(c => c.SetState_VaultGUID(value), nameof(VaultGUID));
        }

        public string ItemGUID
        {
            get => ParentObject?.GetState_ItemGUID();
            set => Edit(c => c.SetState_ItemGUID(value), nameof(ItemGUID));
        }

        public string RevisionGUID
        {
            get => ParentObject?.GetState_RevisionGUID();
            set => Edit(c => c.SetState_RevisionGUID(value), nameof(RevisionGUID));
        }

        /// <summary>Where the component comes from: its vault item, a library (by name or path) or the sheet alone.</summary>
        public ComponentSource Source
        {
            get
            {
                if (ParentObject == null)
                {
                    return ComponentSource.None;
                }

                // Vault needs both GUIDs: a VaultGUID without an ItemGUID falls through to the
                // library checks.
                if (!string.IsNullOrEmpty(VaultGUID) && !string.IsNullOrEmpty(ItemGUID))
                {
                    return ComponentSource.Vault;
                }

                // Local means neither a library name nor a library path is set; either one alone
                // makes the source Library.
                return string.IsNullOrEmpty(SourceLibraryName) && string.IsNullOrEmpty(LibraryPath) ? ComponentSource.Local : ComponentSource.Library;
            }
        }

        /// <summary>True only for a component placed on a sheet that names a vault.</summary>
        public bool IsSheetComponentLinkedToVault()
        {
            // Only components for which InSheet holds count; a library component with a VaultGUID
            // still gives false.
            return ParentObject != null && ParentObject.InSheet() && !string.IsNullOrEmpty(ParentObject.GetState_VaultGUID());
        }

        private ISch_LibraryComponent LibraryComponent => ParentObject as ISch_LibraryComponent;

        public void ShowInVaultExplorer()
        {
            // When the helper or its vault service is missing, nothing happens.
            DataObjectHelper?.VaultHelperService?.ShowInVaultExplorer(VaultGUID, ItemGUID, RevisionGUID);
        }

        public void ShowLibraryInExplorer() => LibraryComponent?.ShowLibraryInExplorer();

        public void ValidateLink() => LibraryComponent?.ValidateLink();

        /// <summary>
        /// Opens the host's chooser once, on this component; a chosen replacement is applied to
        /// this and every given component in one transaction.
        /// </summary>
        public void ChooseFromLibrary(SchComponentDataObject[] components)
        {
            if (LibraryComponent == null)
            {
                return;
            }

            // The chooser and every replacement share one transaction, and finally ends it on
            // cancel, which returns from inside try, as well as on an exception.
            BeginTransaction();
            try
            {
                var result = LibraryComponent.ChooseFromLibrary();
                if (!result.Replace)
                {
                    return;
                }

                // This component comes first and the given ones follow; a null array counts as
                // empty, and entries without a host component are skipped.
                foreach (var component in new[] { this }.Concat(components ?? new SchComponentDataObject[0]).Where(x => x.ParentObject != null))
                {
                    // Each domain call names the component being changed, not this one.
                    InvokeDomainMethod(component.ParentObject, () => component.ParentObject.ApplyChosenComponent(result.ComponentSearchResult));
                }
            }
            finally
            {
                EndTransaction();
            }
        }

        public bool ChangeComponentLibraryToVault(IEnumerable<SchComponentDataObject> components, string vaultGuid, bool allowSelectNew)
        {
            var result = false;
            // The result is written from inside the callback; it stays false when the utilities
            // are unavailable, since comparing with true maps null to false.
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                // The host call takes its components as a SafeInterfaceList wrapping a copy of the
                // list.
                var list = new SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils()?.ChangeComponentsLibraryToVault(list, vaultGuid, allowSelectNew) == true;
            });
            return result;
        }

        public bool ChangeComponentLibraryToLibrary(IEnumerable<SchComponentDataObject> components, string libraryName, string tableName, bool allowSelectNew)
        {
            var result = false;
            // This works like ChangeComponentLibraryToVault, with the library and table name
            // passed instead of a vault GUID.
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                var list = new SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils()?.ChangeComponentsLibraryToLibrary(list, libraryName, tableName, allowSelectNew) == true;
            });
            return result;
        }

        #endregion

        #region Pins

        /// <summary>
        /// Fresh wrappers are made on every read; a missing component gives null rather than an
        /// empty list.
        /// </summary>
        public IEnumerable<SchPinWrapper> Pins => ParentObject?.GetPins()?.Select(pin => new SchPinWrapper(pin, this)).ToList();

        /// <summary>The pins of one kind directly under the component, such as a harness component's harness pins.</summary>
        protected IEnumerable<SchPinWrapper> GetPins(TObjectId pinKind)
        {
            var result = new List<SchPinWrapper>();
            var component = ParentObject;
            // The iterator is created by the component and must be destroyed by it; finally makes
            // sure this happens even when reading throws.
            var iterator = component?.SchIterator_Create();
            if (iterator == null)
            {
                return result;
            }

            try
            {
                var filterSet = new TObjectSet(pinKind);
                iterator.AddFilter_ObjectSet(ref filterSet);
                // A first-level iteration returns only objects directly under the component, not
                // ones nested deeper.
                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                result.AddRange(iterator.GetSchObjects<object>().Select(pin => new SchPinWrapper(pin, this)));
            }
            finally
            {
                component.SchIterator_Destroy(ref iterator);
            }

            return result;
        }

        /// <summary>Adds a pin made by the host with its defaults, numbered after the component's last pin.</summary>
        public SchPinWrapper AddPin()
        {
            var component = ParentObject;
            // The pin comes from the host's object factory with default creation; without a
            // factory, or when the result is not a pin, nothing is added.
            if (component == null || !(SchIntf?.SchObjectFactory(TObjectId.eSchPin, TObjectCreationMode.eCreate_Default) is ISch_Pin pin))
            {
                return null;
            }

            // Designators are compared ignoring case, and the lowest free number is taken: with
            // pins "1", "2" and "4" the new pin becomes "3".
            var designators = new HashSet<string>(component.GetPins().Select(p => p.GetState_Designator()), StringComparer.OrdinalIgnoreCase);
            int number = 1;
            while (designators.Contains(number.ToString()))
            {
                number++;
            }

            InvokeDomainMethod(() =>
            {
                // The pin's name gets the same number as its designator, and the pin is added to
                // the component in the same domain call.
                pin.SetState_Designator(number.ToString());
                pin.SetState_Name(number.ToString());
                component.AddSchObject(pin);
            });
            // Raising Pins makes the panel re-read the list and so pick up fresh wrappers.
            OnPropertyChanged(nameof(Pins));
            return new SchPinWrapper(pin, this);
        }

        public void RemovePins(IEnumerable<SchPinWrapper> pins)
        {
            // Null wrappers and wrapped objects that are not pins are dropped; an empty result
            // changes nothing.
            var removed = pins?.Select(p => p?.WrappedObject).OfType<ISch_Pin>().ToList();
            if (ParentObject == null || removed == null || removed.Count == 0)
            {
                return;
            }

            InvokeDomainMethod(() => removed.ForEach(pin => ParentObject.RemoveSchObject(pin)));
            OnPropertyChanged(nameof(Pins));
        }

        /// <summary>The host's pin editor, on the given pins or on all of them.</summary>
        public void EditPins(IEnumerable<SchPinWrapper> pins)
        {
            var selected = pins?.Select(p => p?.WrappedObject).OfType<ISch_Pin>().ToArray() ?? new ISch_Pin[0];
            // An empty selection sends all of the component's pins to the editor, and Pins is
            // raised afterwards whatever the editor changed.
            LibraryComponent?.EditPins(selected.Length > 0 ? selected : ParentObject.GetPins());
            OnPropertyChanged(nameof(Pins));
        }

        public void JumpToPin(SchPinWrapper pin)
        {
            // Only a wrapped object that is an IGraphicalObject can be navigated to; anything else
            // is ignored.
            if (pin?.WrappedObject is IGraphicalObject graphicalObject)
            {
                new NavigationSchService().NavigateToObject(graphicalObject, true);
            }
        }

        #endregion

        #region Footprints and models

        public SchFootprintWrapperCollection Footprints
        {
            get
            {
                footprints ??= new SchFootprintWrapperCollection(new[] { this });
                // The existing wrappers are matched to the current implementations so a wrapper
                // survives as long as its implementation does: wrappers for A and B, with
                // implementations now B and C, give B (kept) and C (new).
                var current = Implementations().Where(IsFootprint).ToList();
                var kept = footprints.OfType<SchFootprintWrapper>().Where(f => current.Contains(f.WrappedObject)).ToList();
                // The list is cleared and refilled in implementation order, so the panel gets the
                // same wrapper instances for unchanged footprints.
                footprints.Clear();
                foreach (var implementation in current)
                {
                    footprints.Add(kept.FirstOrDefault(f => f.WrappedObject == implementation) ?? WrapFootprint(implementation));
                }

                return footprints;
            }
        }

        private SchFootprintWrapper WrapFootprint(ISch_Implementation implementation)
        {
            var wrapper = new SchFootprintWrapper(implementation, this);
            // The subscription lets an IsCurrent change on one footprint clear the others.
            wrapper.WrapperPropertyChanged += FootprintWrapperPropertyChanged;
            return wrapper;
        }

        /// <summary>At most one footprint is current: a footprint made current clears the others in one domain call.</summary>
        private void FootprintWrapperPropertyChanged(object sender, WrapperPropertyChangedEventArgs e)
        {
            if (string.Equals(nameof(ISchFootprint.IsCurrent), e.PropertyName) && sender is ISchFootprint newCurrent && newCurrent.IsCurrent)
            {
                // This runs only when a footprint has just become current: with A current and B
                // set current, A gets ChangeCurrent(false) in the single domain call that follows.
                var others = footprints.Where(f => f.IsCurrent && f != newCurrent).ToList();
                InvokeDomainMethod(() => others.ForEach(f => f.ChangeCurrent(false)));
            }

            // The IsCurrent notification is raised for every wrapper property change, not just for
            // a change of current footprint.
            OnPropertyChanged(nameof(ISchFootprint.IsCurrent));
        }

        /// <summary>
        /// This goes through CreateNewImplementation with the footprint kind, so Footprints and
        /// Models are both raised afterwards.
        /// </summary>
        public ISch_Implementation CreateNewFootprint() => CreateNewImplementation(new SchModelTypeData(FootprintModelType, "Footprint", true));

        public bool EditFootprint(ISchFootprint wrapper)
        {
            var done = false;
            if ((wrapper as SchFootprintWrapper)?.WrappedObject is IImplementation footprint)
            {
                // A vault-linked sheet component opens the host's read-only import instead of the
                // editable one; the result tells whether the user confirmed.
                InvokeDomainMethod(() => done = IsSheetComponentLinkedToVault() ? footprint.Import_FromUser_ReadOnly() : footprint.Import_FromUser());
            }

            return done;
        }

        public void CopyFootprint(ISchFootprint source, ISchFootprint destination)
        {
            if ((source as SchFootprintWrapper)?.WrappedObject is IImplementation sourceFootprint &&
                (destination as SchFootprintWrapper)?.WrappedObject is IImplementation destinationFootprint)
            {
                // Both wrappers must wrap host implementations, or nothing is copied.
                InvokeDomainMethod(() => sourceFootprint.I_CopyTo_ForgetOriginal(destinationFootprint));
            }
        }

        public void ReplicateFootprint(ISch_Implementation footprintToReplicate)
        {
            if (footprintToReplicate == null || ParentObject == null)
            {
                return;
            }

            // A new implementation is added to this component and the given one is copied into it,
            // all in one domain call.
            InvokeDomainMethod(() => ((IImplementation)footprintToReplicate).I_CopyTo_ForgetOriginal((IImplementation)ParentObject.AddSchImplementation()));
        }

        public void RemoveWrapper(SchFootprintWrapper wrapper)
        {
            if (wrapper?.WrappedObject is ISch_Implementation implementation)
            {
                // Removing through the wrapper runs in a domain call and raises Footprints so the
                // wrapper list is rebuilt.
                InvokeDomainMethod(() => ParentObject.RemoveSchImplementation(implementation));
                OnPropertyChanged(nameof(Footprints));
            }
        }

        /// <summary>The kinds of model the host knows (its model type manager), footprints aside: they have their own list.</summary>
        public IEnumerable<SchModelTypeData> ModelTypes
        {
            get
            {
                var result = new List<SchModelTypeData>();
                var manager = EDP.Utils.LoadModelTypeManager();
                // The count is read once; with no model type manager the loop doesn't run and the
                // list is empty.
                for (int i = 0, count = manager?.ModelTypeCount() ?? 0; i < count; i++)
                {
                    var type = manager.ModelTypeAt(i);
                    var name = type?.NameW();
                    // Types with no name are skipped, and the footprint type is compared ignoring
                    // case.
                    if (!string.IsNullOrEmpty(name) && !string.Equals(name, FootprintModelType, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(new SchModelTypeData(name, type.DescriptionW(), true));
                    }
                }

                return result;
            }
        }

        /// <summary>One row a model kind the component holds, listing its implementations of that kind; a kind the host doesn't know can't be edited.</summary>
        public SchModelWrapperCollection Models
        {
            get
            {
                models ??= new SchModelWrapperCollection(new[] { this });
                models.Clear();
                var known = ModelTypes.ToList();
                // Model kinds are collected from the non-footprint implementations, dropping empty
                // ones and duplicates that differ only in case; Distinct keeps the first spelling
                // it meets.
                var kinds = Implementations().Where(i => !IsFootprint(i)).Select(i => i.GetState_ModelType())
                    .Where(kind => !string.IsNullOrEmpty(kind)).Distinct(StringComparer.OrdinalIgnoreCase);
                // A kind found in ModelTypes takes the host's name and description; any other kind
                // gets its own name for both and false as the third argument.
                foreach (var typeData in kinds.Select(kind => known.FirstOrDefault(t => string.Equals(t.Name, kind, StringComparison.OrdinalIgnoreCase)) ?? new SchModelTypeData(kind, kind, false)))
                {
                    var model = new SchModelWrapper(typeData, this);
                    model.BeginUpdate();
                    // The implementations are listed once again for each kind, and every one whose
                    // type matches that kind, ignoring case, is added between BeginUpdate and
                    // EndUpdate.
                    foreach (var implementation in Implementations().Where(i => string.Equals(i.GetState_ModelType(), typeData.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        model.Implementations.Add(new SchImplementationWrapper(implementation));
                    }

                    model.EndUpdate();
                    models.Add(model);
                }

                return models;
            }
        }

        /// <summary>Adds an implementation of the kind and opens the host's model dialog; cancelled, it is removed again.</summary>
        public ISch_Implementation CreateNewImplementation(SchModelTypeData modelType)
        {
            var component = ParentObject;
            if (component == null || modelType == null)
            {
                return null;
            }

            ISch_Implementation result = null;
            // Adding, typing and opening the dialog share one domain call, and a cancelled dialog
            // removes the new implementation inside that same call, so null is returned.
            InvokeDomainMethod(() =>
            {
                var implementation = component.AddSchImplementation();
                implementation.SetState_ModelType(modelType.Name);
                if (implementation.Import_FromUser())
                {
                    result = implementation;
                }
                else
                {
                    component.RemoveSchImplementation(implementation);
                }
            });
            // Both lists are raised whether or not the dialog was confirmed, because either of
            // them may hold the new kind.
            OnPropertyChanged(nameof(Models));
            OnPropertyChanged(nameof(Footprints));
            return result;
        }

        public void RemoveSchImplementation(SchImplementationWrapper implementation)
        {
            if (implementation?.WrappedObject is ISch_Implementation schImplementation)
            {
                // This removes the implementation on the component directly, outside
                // InvokeDomainMethod, and raises no notification.
                ParentObject?.RemoveSchImplementation(schImplementation);
            }
        }

        private static bool IsFootprint(ISch_Implementation implementation) =>
            string.Equals(implementation.GetState_ModelType(), FootprintModelType, StringComparison.OrdinalIgnoreCase);

        private List<ISch_Implementation> Implementations()
        {
            var result = new List<ISch_Implementation>();
            var component = ParentObject;
            var iterator = component?.SchIterator_Create();
            if (iterator == null)
            {
                return result;
            }

            try
            {
                var filterSet = new TObjectSet(TObjectId.eImplementation);
                iterator.AddFilter_ObjectSet(ref filterSet);
                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                // Only first-level implementations are read, and the iterator is destroyed by the
                // component in finally.
                result.AddRange(iterator.GetSchObjects<ISch_Implementation>());
            }
            finally
            {
                component.SchIterator_Destroy(ref iterator);
            }

            return result;
        }

        #endregion

        #region Links

        /// <summary>The component's links, read from its ComponentLink{N}Description and ComponentLink{N}URL parameter pairs in N order.</summary>
        public ViewModelWrapperCollection<SchLinkWrapper> Links
        {
            get
            {
                links ??= new ViewModelWrapperCollection<SchLinkWrapper>(this);
                // The links are read before the list is cleared, so the list is emptied only once
                // the read has succeeded.
                var read = ReadLinks();
                links.Clear();
                foreach (var link in read)
                {
                    links.Add(link);
                }

                return links;
            }
        }

        private List<SchLinkWrapper> ReadLinks()
        {
            var descriptions = new Dictionary<int, ISch_Parameter>();
            // URLs are sorted by link number and descriptions are only looked up by it; a number
            // that has only a description makes no link, and one that has only a URL gets a null
            // description.
            var urls = new SortedDictionary<int, ISch_Parameter>();
            foreach (var parameter in SchHelper.GetAllParameters(ParentObject, true))
            {
                // GetLinkNumber gives null for any name that is not a link parameter; when two
                // parameters share a number and kind, the last one read wins.
                var number = SchLinkWrapper.GetLinkNumber(parameter.GetState_Name(), out bool isUrl);
                if (number != null)
                {
                    (isUrl ? (IDictionary<int, ISch_Parameter>)urls : descriptions)[number.Value] = parameter;
                }
            }

            return urls.Select(url => new SchLinkWrapper(descriptions.TryGetValue(url.Key, out var description) ? description : null, url.Value, this)).ToList();
        }

        /// <summary>Adds a link as the next free ComponentLink{N} parameter pair, hidden on the sheet.</summary>
        public SchLinkWrapper AddLink(string name, string link)
        {
            var component = ParentObject;
            if (component == null)
            {
                return null;
            }

            // Numbers used by either half of a pair count as taken, and the lowest free one is
            // used: with 1 and 3 in use the new pair becomes 2.
            var used = new HashSet<int>(SchHelper.GetAllParameters(component, true)
                .Select(p => SchLinkWrapper.GetLinkNumber(p.GetState_Name(), out _))
                .Where(n => n != null)
                .Select(n => n.Value));
            int number = 1;
            while (used.Contains(number))
            {
                number++;
            }

            ISch_Parameter description = null;
            ISch_Parameter url = null;
            // Both parameters are added in one domain call; null is returned when the host gives
            // no URL parameter.
            InvokeDomainMethod(() =>
            {
                description = AddHiddenParameter(component, $"{SchLinkWrapper.ParameterPrefix}{number}{SchLinkWrapper.DescriptionSuffix}", name);
                url = AddHiddenParameter(component, $"{SchLinkWrapper.ParameterPrefix}{number}{SchLinkWrapper.UrlSuffix}", link);
            });
            OnPropertyChanged(nameof(Links));
            return url == null ? null : new SchLinkWrapper(description, url, this);
        }

        public void RemoveLink(SchLinkWrapper link)
        {
            if (ParentObject == null || link?.UrlParameter == null)
            {
                return;
            }

            InvokeDomainMethod(() =>
            {
                // A link can lack its description parameter, in which case only the URL parameter
                // is removed.
                if (link.DescriptionParameter != null)
                {
                    ParentObject.Remove_Parameter(link.DescriptionParameter);
                }

                ParentObject.Remove_Parameter(link.UrlParameter);
            });
            OnPropertyChanged(nameof(Links));
        }

        private static ISch_Parameter AddHiddenParameter(ISch_Component component, string name, string value)
        {
            // When the host returns no parameter, nothing is set and null is passed back.
            var parameter = component.AddSchParameter();
            if (parameter != null)
            {
                parameter.SetState_Name(name);
                parameter.SetState_Text(value);
                parameter.SetState_IsHidden(true);
            }

            return parameter;
        }

        #endregion

        #region Reuse block

        /// <summary>The schematic reuse block that holds the component, if any.</summary>
        private ISch_SchematicBlock ReuseBlock => ParentObject?.GetState_SchBasicContainer() as ISch_SchematicBlock;

        /// <summary>The vault item revision of the reuse block the component sits in; Empty outside any block.</summary>
        public ReusableBlockInfo ReusableBlockInfo
        {
            get
            {
                var block = ReuseBlock;
                // A new info is made on every read, with the block's vault, item and revision
                // GUIDs and null as its first argument.
                return block == null
                    ? ReusableBlockInfo.Empty
                    : new ReusableBlockInfo(null, block)
                    {
                        VaultGUID = block.GetState_BlockVaultGUID(),
                        ItemGUID = block.GetState_BlockItemGUID(),
                        RevisionGUID = block.GetState_BlockItemRevisionGUID()
                    };
            }
        }

        /// <summary>Follows where the component sits: a value the panel writes back changes nothing.</summary>
        public bool IsLinkedToReusableBlock
        {
            get => ReuseBlock != null;
            set { }
        }

        /// <summary>The reuse block's name is its designator.</summary>
        public bool IsReuseBlockNameAvailable => ReuseBlock?.GetState_SchDesignator() != null;

        public bool ShowReuseBlockName
        {
            // Comparing with false makes a block without a designator read as not shown.
            get => ReuseBlock?.GetState_SchDesignator()?.GetState_IsHidden() == false;
            set
            {
                var name = ReuseBlock?.GetState_SchDesignator();
                if (name != null)
                {
                    // The domain call names the reuse block rather than the component, because the
                    // designator belongs to the block.
                    InvokeDomainMethod(ReuseBlock, () => name.SetState_IsHidden(!value));
                    OnPropertyChanged(nameof(ShowReuseBlockName));
                }
            }
        }

        #endregion

        #region Dynamic parameters

        /// <summary>
        /// The collection is created on first use and then reused, so a refresh request and the
        /// later load reach the same instance.
        /// </summary>
        private DynamicParametersCollection dynamicParameters;

        /// <summary>The vault item's own parameters, read by DynamicParametersCollection; made on first use.</summary>
        private DynamicParametersCollection DynamicParameterList => dynamicParameters ??= new DynamicParametersCollection(this);

        public IReadOnlyCollection<IDynamicParameter> DynamicParameters => DynamicParameterList;

        public void SetNeedsDynamicParametersRefresh() => DynamicParameterList.SetNeedsDynamicParametersRefresh();

        /// <summary>
        /// The cache is passed through to the collection unchanged; its keys are pairs of strings
        /// mapped to pending loads.
        /// </summary>
        public System.Threading.Tasks.Task<bool> LoadDynamicParametersAsync(
            Dictionary<(string, string), System.Threading.Tasks.TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>>> cache)
        {
            return DynamicParameterList.LoadDynamicParametersAsync(cache);
        }

        #endregion

        #region Navigation

        public ISchDocument CurrentDocument => Document as ISchDocument;

        public IGraphicalObject WrappedGraphicalObject => ParentObject as IGraphicalObject;

        /// <summary>
        /// This is the component's container as the host reports it, or null when that container is
        /// not a graphical object.
        /// </summary>
        public IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as IGraphicalObject;

        /// <summary>The designator and comment parameters by name, ignoring case; null for any other name.</summary>
        public IGraphicalObject GetParameterByName(string parameterName)
        {
            // The match ignores case, so "designator" and "DESIGNATOR" both return the designator
            // parameter.
            if (string.Equals(parameterName, nameof(Designator), StringComparison.OrdinalIgnoreCase))
            {
                return DesignatorParameter as IGraphicalObject;
            }

            if (string.Equals(parameterName, nameof(Comment), StringComparison.OrdinalIgnoreCase))
            {
                return CommentParameter as IGraphicalObject;
            }

            return null;
        }

        #endregion

        public override void Initialize()
        {
            // The font caches are dropped after the base initialization, so the next read of
            // either font binds to the parameters current at that point.
            base.Initialize();
            designatorFont = null;
            commentFont = null;
        }
    }
}
