/*
 * Exposes a schematic component to an interactive property panel. Getters read state from the
 * parent component or from its designator and comment parameters, and setters write through
 * CallDomainSetter or InvokeDomainMethod and then raise OnPropertyChanged. Initialize has to run
 * before the designator and comment members are used, because it caches those two parameters;
 * Dispose clears them. Footprints is rebuilt on every read: the component's PCBLIB implementations
 * are merged with generic footprint names looked up for the current "Component Type" parameter.
 * SetGenericFootprintSelected then writes the current generic footprint into the component and
 * removes the others, and it blocks rebuilds while it runs.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Rt_Schematic;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_Workspace;
using Melnotro.Dxp.Classes;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Edp.Classes;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Implements the footprint wrapper group editing contract (RemoveWrapper), focus navigation,
    /// the footprint source contract and the designator contract on top of the parametrized group
    /// base.
    /// </summary>
    public class SchGenericComponentDataObject : SchParametrizedGroupDataObject, IWrapperGroupEditDataObject<SchFootprintWrapper>, INavigableToParameterDataObject, IFootprintSource, IDesignatorDataObject
    {
        /// <summary>
        /// The three defaults below are stamped on every implementation that CreateNewFootprint,
        /// CopyFootprint, ReplicateFootprint or the generic footprint merge creates or resets.
        /// </summary>
        private const string DefaultModelDescription = "Model Description";
        private const string DefaultModelName = "Model Name";
        /// <summary>
        /// Also acts as the filter in GetFootprints, where it is compared case-insensitively, so
        /// implementations with any other model type never appear as footprints.
        /// </summary>
        private const string DefaultModelType = "PCBLIB";

        /// <summary>
        /// Created once in OnCreating and then changed in place by GetFootprints; the instance is
        /// never replaced, so holders of the collection see later updates.
        /// </summary>
        private SchFootprintWrapperCollection footprints;

        /// <summary>
        /// True only while SetGenericFootprintSelected runs. In that window GetFootprints returns
        /// the collection untouched, so the loop there does not enumerate a collection that is
        /// being rebuilt.
        /// </summary>
        public bool IsFootPrintsCollectionUpdateBlocked { get; private set; }

        /// <summary>
        /// Evaluates to false when Document is not a schematic library.
        /// </summary>
        public bool IsSingleComponentMode => (Document as ISch_Lib)?.GetState_IsSingleComponentMode() ?? false;

        public bool IsDocumentFileLessEditing =>
            Document is ISch_Lib schLib && DXP.Edms.IsDocumentFileLessEditing(schLib.GetState_DocumentName());

        /// <summary>
        /// Used by SetComment: in this mode a comment edit is also copied into the library's
        /// current component reference.
        /// </summary>
        public bool IsFilelessMode => IsInSchLibrary && (IsSingleComponentMode || IsDocumentFileLessEditing);

        /// <summary>
        /// Both parameters are cached by Initialize and stay null until it runs, or when
        /// ParentObject is not a component.
        /// </summary>
        private ISch_Parameter designator;
        private ISch_Parameter comment;
        public string Comment
        {
            // Returns null when the component has no comment parameter.
            get => comment?.GetState_Text();
            set => SetComment(value);
        }

        /// <summary>
        /// Each read triggers the full resynchronisation in GetFootprints.
        /// </summary>
        public SchFootprintWrapperCollection Footprints => GetFootprints();

        public ISchDocument CurrentDocument => Document as ISchDocument;

        public IGraphicalObject WrappedGraphicalObject => ParentObject as IGraphicalObject;

        public IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as IGraphicalObject;

        public bool DesignatorVisible
        {
            // The comparison with false makes a missing designator read as not visible instead of
            // throwing.
            get => designator?.GetState_IsHidden() == false;
            set
            {
                // The panel value is "visible", while the domain stores "hidden", so the flag is
                // inverted before it is written.
                CallDomainSetter(val =>
                {
                    designator.SetState_IsHidden(!val);
                }, value);

                OnPropertyChanged(nameof(DesignatorVisible));
            }
        }

        public bool CommentVisible
        {
            get => GetCommentVisible();
            set => SetCommentVisible(value);
        }

        /// <summary>
        /// A constant, so the designator lock option is always offered.
        /// </summary>
        public bool ShowDesignatorLocked => true;

        public bool DesignatorLocked
        {
            get => GetDesignatorLocked();
            set => SetDesignatorLocked(value);
        }

        public string DesignItemId
        {
            get => GetDesignItemId();
            set => SetDesignItemId(value);
        }

        private string GetDesignItemId()
        {
            // Reads the parent directly; the setter below guards with a null-conditional, this
            // getter does not.
            return ParentObject.GetState_DesignItemId();
        }

        private void SetDesignItemId(string newValue)
        {
            // An unchanged value returns early, so there is no domain call and no change
            // notification.
            if (ParentObject?.GetState_DesignItemId() == newValue)
            {
                return;
            }

            CallDomainSetter(val =>
            {
                ParentObject.SetState_DesignItemId(val);

            }, newValue);

            OnPropertyChanged(nameof(DesignItemId));
        }

        private bool GetCommentVisible()
        {
            // Inverts the cached comment parameter's hidden flag. The parameter is dereferenced
            // directly, so Initialize must have found one on the component.
            return !comment.GetState_IsHidden();
        }
        private void SetCommentVisible(bool newValue)
        {
            CallDomainSetter(val =>
            {
                comment.SetState_IsHidden(!val);
            }, newValue);

            OnPropertyChanged(nameof(CommentVisible));
        }

        private bool GetDesignatorLocked()
        {
            return ParentObject.GetState_DesignatorLocked();
        }
        private void SetDesignatorLocked(bool newValue)
        {
            // Both domain writes run inside one InvokeDomainMethod call, so the component's lock
            // flag and the parameter's read-only state change together.
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_DesignatorLocked(newValue);
                // When locked, the designator's name and value are both read-only. When unlocked,
                // only the name is read-only and the value stays editable.
                designator.SetState_ReadOnlyState(newValue ? TParameter_ReadOnlyState.eParameter_ReadOnly_ParamAndValue : TParameter_ReadOnlyState.eParameter_ReadOnly_Param);
            });

            OnPropertyChanged(nameof(DesignatorLocked));
        }
        private void SetComment(string newValue)
        {
            // Without a comment parameter the edit is dropped silently and no change event is
            // raised.
            if (comment == null)
            {
                return;
            }

            InvokeDomainMethod(() =>
            {
                comment.SetState_Text(newValue);
                // In fileless library editing, the document's current component reference follows
                // the comment text.
                if (IsFilelessMode)
                {
                    (Document as ISch_Lib)?.SetState_CurrentSchComponentLibReference(newValue);
                }
            });

            OnPropertyChanged(nameof(Comment));
        }


        public bool IsSheetComponentLinkedToVault()
        {
            // True only for a component placed on a sheet that carries a non-empty vault GUID.
            // EditFootprint uses this to choose the read-only import dialog.
            return ParentObject.InSheet() && !string.IsNullOrEmpty(ParentObject.GetState_VaultGUID());
        }

        public override void Initialize()
        {
            // After base initialization, the designator and comment parameters are cached from the
            // component; when ParentObject is not a component both stay null.
            base.Initialize();
            if (ParentObject != null)
            {
                designator = ParentObject.GetState_SchDesignator();
                comment = ParentObject.GetState_SchComment();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The cached parameters are released before the base class disposes.
            designator = null;
            comment = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Maps a domain object chosen for focus to the panel property that shows it; anything that
        /// is not a schematic parameter yields false.
        /// </summary>
        public override bool GetNestedObjectForFocus(object nestedObject, out string propertyName, out bool needToFocusWrapper, out object wrapper)
        {
            propertyName = null;
            needToFocusWrapper = false;
            wrapper = null;

            if (nestedObject is ISch_Parameter schParameter)
            {
                // Names are compared case-sensitively here, unlike GetParameterByName.
                var name= schParameter.GetState_Name();
                if (name == "Designator")
                {
                    propertyName = nameof(Designator);
                    return true;
                }
                if (name == "Comment")
                {
                    propertyName = nameof(Comment);
                    return true;
                }
                // Any other parameter is matched by reference against the objects wrapped by the
                // Parameters entries; on a hit the wrapper itself is reported so the panel can
                // focus that row.
                var wrapperParameter = Parameters.FirstOrDefault(p => (p as Melnotro.Designer.InteractiveProperties.Contracts.IBaseWrapper).WrappedObject == nestedObject);
                if (wrapperParameter != null)
                {
                    needToFocusWrapper = true;
                    wrapper = wrapperParameter;
                    propertyName = nameof(Parameters);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matching is case-insensitive through ToLower, so "designator" and "DESIGNATOR" both
        /// return the cached designator. Any other name returns null, and so does a parameter that
        /// is not an IGraphicalObject.
        /// </summary>
        public IGraphicalObject GetParameterByName(string parameterName)
        {
            if (parameterName.ToLower() == "Designator".ToLower())
            {
                return designator as IGraphicalObject;

            }
            if (parameterName.ToLower() == "Comment".ToLower())
            {
                return comment as IGraphicalObject;
            }

            return null;
        }

        #region Footprints

        /// <summary>
        /// The block flag is set before the first await, so a Footprints read during the awaited
        /// lookup returns the existing collection instead of changing the one being enumerated.
        /// </summary>
        public async Task SetGenericFootprintSelected()
        {
            if (IsFootPrintsCollectionUpdateBlocked)
            {
                return;
            }

            IsFootPrintsCollectionUpdateBlocked = true;
            try
            {
                foreach (var footprint in footprints)
                {
                    // Only generic footprint wrappers take part; plain PCBLIB wrappers are left
                    // alone.
                    if (footprint is not ISchGenericFootprint genericFootprint)
                    {
                        continue;
                    }

                    if (footprint.IsCurrent)
                    {
                        // The model revision GUID is looked up by current component type and
                        // footprint name before the component is touched.
                        string footPrintGuid = await GenericComponentParametersProvider.Instance.GetFootPrintGuid(GetCurrentComponentType(), ((SchGenericFootprintWrapper)genericFootprint).Name);

                        // UpdatePart_PreProcess and UpdatePart_PostProcess bracket the
                        // implementation update so the part change is applied as one step.
                        ParentObject.UpdatePart_PreProcess();
                        genericFootprint.FootPrintImplementation.SetState_ModelRevisionGUID(footPrintGuid);
                        genericFootprint.FootPrintImplementation.SetState_ModelName(footprint.Name);
                        ParentObject.AddImplementationToComponent(genericFootprint.FootPrintImplementation);
                        ParentObject.UpdatePart_PostProcess();
                    }
                    else
                    {
                        // A generic footprint that is not current is taken off the component.
                        ParentObject.RemoveSchImplementation(genericFootprint.FootPrintImplementation);
                    }
                }
            }
            finally
            {
                // Runs even when the lookup or a domain call throws, so a failure cannot leave the
                // collection frozen.
                IsFootPrintsCollectionUpdateBlocked = false;
            }
        }

        /// <summary>
        /// Removing a wrapper from the group editor is handled exactly like a footprint deletion.
        /// </summary>
        public void RemoveWrapper(SchFootprintWrapper wrapper)
        {
            DeleteFootprint(wrapper);
        }

        /// <summary>
        /// Synchronises the shared collection with the component. Wrappers for PCBLIB
        /// implementations and for generic names are kept or inserted, and every other entry is
        /// removed at the end.
        /// </summary>
        private SchFootprintWrapperCollection GetFootprints()
        {
            if (IsFootPrintsCollectionUpdateBlocked)
            {
                return footprints;
            }

            // Despite its name, this set collects every wrapper that should stay; anything in the
            // collection but not in it is removed later.
            var notFoundFootprints = new HashSet<SchFootprintWrapper>();
            // The iterator belongs to the component and has to be released through
            // SchIterator_Destroy, which the finally block guarantees.
            var objectIterator = ParentObject.SchIterator_Create();
            try
            {
                var filterSet = new TObjectSet(TObjectId.eFootprintModel);
                objectIterator.AddFilter_ObjectSet(ref filterSet);
                // First-level iteration limits the scan to the component's direct footprint model
                // children.
                objectIterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);

                var footprint = objectIterator.FirstSchObject() as ISch_Implementation;
                int insertIndex = 0;
                while (footprint != null)
                {
                    // A null model type yields null, which fails the "== true" test, so such
                    // implementations are skipped.
                    if (footprint.GetState_ModelType()?.Equals(DefaultModelType, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        // A fresh wrapper is built for each implementation, so Contains and the
                        // Except below depend on how SchFootprintWrapper defines equality.
                        var footprintWrapper = WrapSchFootprint(footprint);
                        if (!footprints.Contains(footprintWrapper))
                        {
                            notFoundFootprints.Add(footprintWrapper);
                            // New wrappers go in at a running index ahead of existing entries, in
                            // iteration order. For example, with [A] present and the iterator
                            // yielding A then B, A is found and B is inserted at 0, giving [B, A].
                            footprints.Insert(insertIndex, footprintWrapper);
                            insertIndex++;
                        }
                        else
                        {
                            notFoundFootprints.Add(footprintWrapper);
                        }
                    }

                    footprint = objectIterator.NextSchObject() as ISch_Implementation;
                }

                // Add generic footprint models
                var vaultGuid = EDP.Utils.GetDXPServerManager()?.GetEnterpriseVault()?.GetVaultGUID() ?? string.Empty;
                // These are the footprint names the provider offers for the current component
                // type; an empty type is passed on as an empty string.
                var genericComponentModels = GenericComponentParametersProvider.Instance.GetFootPrintsForType(GetCurrentComponentType());
                foreach(var footPrintName in genericComponentModels)
                {
                    // A name already covered by a kept wrapper is skipped, compared
                    // case-insensitively.
                    if (notFoundFootprints.Any(f => string.Equals(f.Name, footPrintName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        continue;
                    }

                    // The generic model comes from GetEmptyImplementation, not
                    // AddSchImplementation, and receives the same defaults plus the footprint name
                    // and the vault GUID, which is empty when no server or vault is available.
                    var genericFootprintModel = ParentObject.GetEmptyImplementation();
                    genericFootprintModel.SetState_ModelType(DefaultModelType);
                    genericFootprintModel.SetState_Description(DefaultModelDescription);
                    genericFootprintModel.SetState_ModelName(footPrintName);
                    genericFootprintModel.SetState_ModelVaultGUID(vaultGuid);
                    // A plain wrapper is recorded in the keep set while a generic wrapper goes
                    // into the collection, so the Except below matches the two through wrapper
                    // equality.
                    notFoundFootprints.Add(WrapSchFootprint(genericFootprintModel));
                    footprints.Insert(insertIndex, WrapGenericSchFootprint(genericFootprintModel));
                    insertIndex++;
                }
            }
            finally
            {
                // Releases the iterator even if wrapping or the provider call throws.
                ParentObject.SchIterator_Destroy(ref objectIterator);
            }

            // ToList materialises the difference first, so the removals below do not change the
            // collection while Except is still enumerating it.
            var removedFootprints = footprints.Except(notFoundFootprints).ToList();
            if (removedFootprints.Any())
            {
                foreach (var footprintToRemove in removedFootprints)
                {
                    footprints.Remove(footprintToRemove);
                }
            }

            return footprints;
        }

        /// <summary>
        /// Every wrapper is hooked to FootprintWrapperPropertyChanged so a current-footprint change
        /// on any row is coordinated here.
        /// </summary>
        private SchFootprintWrapper WrapSchFootprint(ISch_Implementation footprint)
        {
            var wrapper = new SchFootprintWrapper(footprint, this);
            wrapper.WrapperPropertyChanged += FootprintWrapperPropertyChanged;
            return wrapper;
        }

        private SchGenericFootprintWrapper WrapGenericSchFootprint(ISch_Implementation footprint)
        {
            var wrapper = new SchGenericFootprintWrapper(footprint, this);
            wrapper.WrapperPropertyChanged += FootprintWrapperPropertyChanged;
            return wrapper;
        }

        /// <summary>
        /// Keeps the sender as the current footprint. For example, if A is current and B reports
        /// IsCurrent, A.ChangeCurrent(false) and B.ChangeCurrent(true) run in one domain call.
        /// </summary>
        private void FootprintWrapperPropertyChanged(object sender, WrapperPropertyChangedEventArgs e)
        {
            if (string.Equals(nameof(ISchFootprint.IsCurrent), e.PropertyName))
            {
                var newCurrentFootprint = (ISchFootprint)sender;
                // The list of old current footprints is built before the domain call, so flipping
                // flags inside it cannot change which wrappers get cleared.
                var oldCurrentFootprints = footprints.Where(f => f.IsCurrent && f != newCurrentFootprint).ToList();
                InvokeDomainMethod(() =>
                {
                    oldCurrentFootprints.ForEach(f => { f.ChangeCurrent(false); });
                    newCurrentFootprint.ChangeCurrent(true);
                });
            }

            // Raised for every wrapper property change, not only IsCurrent, and always under the
            // IsCurrent name.
            OnPropertyChanged(nameof(ISchFootprint.IsCurrent));
        }

        /// <summary>
        /// Opens a single vault selection from this component and applies the result to every
        /// component in the array that has a parent object.
        /// </summary>
        public void ChooseFromVault(SchGenericComponentDataObject[] components)
        {
            if (ParentObject == null) return;

            // The batch begin and end notifications nest inside the transaction, so the finally
            // blocks end the batch first and then close the transaction, even on failure.
            BeginTransaction();
            try
            {
                // Collects the view notifiers of this document and of each component's document,
                // without duplicates.
                var notifiers = GatherViewNotifiers(components);
                notifiers.ForEach(notifier => notifier.Notify_BatchUpdateBegin());

                try
                {
                    var result = ParentObject.ChooseFromVault();

                    // If the dialog result does not ask for replacement, nothing is applied and
                    // the panel is not refreshed.
                    if (result.Replace)
                    {
                        foreach (var component in components.Where(x => x.ParentObject != null))
                        {
                            InvokeDomainMethod(component.ParentObject, () =>
                            {
                                // The generic template GUID is cleared before the chosen component
                                // is applied to the parent.
                                component.ParentObject.SetState_GenericComponentTemplateGuid(string.Empty);
                                component.ParentObject.ApplyChosenComponent(result.ComponentSearchResult);
                            });

                        }

                        var outData = string.Empty;
                        // After the components change, the properties module of the current view
                        // is told to refresh.
                        DXP.Utils.MessageRouterSendCommandToModule("InteractiveProperties:ForceRefreshProperties", ref outData, DXP.GlobalVars.Client.GetCurrentView());
                    }
                }
                finally
                {
                    notifiers.ForEach(notifier => notifier.Notify_BatchUpdateEnd());
                }
            }
            finally
            {
                EndTransaction();
            }
        }

        /// <summary>
        /// The HashSet removes duplicate documents. A null document gives a null notifier, which
        /// the Where filter drops.
        /// </summary>
        private List<IViewNotifier> GatherViewNotifiers(SchGenericComponentDataObject[] components)
        {
            var documents = new HashSet<ISchDocument> { CurrentDocument };
            documents.UnionWith(components.Select(component => component.CurrentDocument));

            return documents
                .Select(document => document?.GetState_ViewNotifier())
                .Where(notifier => notifier != null)
                .ToList();

        }

        #endregion

        #region Footprint Actions
        /// <summary>
        /// Adds an implementation with the defaults and opens the user import. If the import
        /// returns false, the implementation is removed again and null is returned.
        /// </summary>
        public ISch_Implementation CreateNewFootprint()
        {
            var newImplementation = ParentObject.AddSchImplementation();
            newImplementation.SetState_ModelType(DefaultModelType);
            newImplementation.SetState_Description(DefaultModelDescription);
            newImplementation.SetState_ModelName(DefaultModelName);
            var res = newImplementation.Import_FromUser();
            if (!res)
            {
                ParentObject.RemoveSchImplementation(newImplementation);
                return null;
            }

            return newImplementation;
        }

        /// <summary>
        /// Returns false when the wrapper is not a SchFootprintWrapper around an IImplementation,
        /// or when the import dialog reports no change.
        /// </summary>
        public bool EditFootprint(ISchFootprint wrapper)
        {
            var done = false;
            InvokeDomainMethod(() =>
            {
                var footprint = (wrapper as SchFootprintWrapper)?.WrappedObject as IImplementation;
                if (footprint == null)
                {
                    return;
                }
                // A sheet component linked to the vault gets the read-only import dialog.
                var action = IsSheetComponentLinkedToVault() ? footprint.Import_FromUser_ReadOnly() : footprint.Import_FromUser();
                done = action;
            });
            return done;
        }

        public void DeleteFootprint(SchFootprintWrapper wrapper)
        {
            InvokeDomainMethod(() =>
            {
                // The current flag is read before removal and disposal, because the wrapper cannot
                // be asked afterwards.
                bool isCurrent = wrapper.IsCurrent;
                ParentObject.RemoveSchImplementation((wrapper as SchFootprintWrapper)?.WrappedObject as ISch_Implementation);
                wrapper.Dispose();
                // Reading Footprints resynchronises the collection, so the deleted implementation
                // drops out before the first remaining entry is taken. That entry becomes current
                // only if the deleted one was.
                var firstFootprint = Footprints.FirstOrDefault(); //Set first of collection as current
                if (firstFootprint != null && isCurrent)
                {
                    firstFootprint.ChangeCurrent(true);
                }
            });
        }

        /// <summary>
        /// Does nothing unless both arguments are SchFootprintWrapper instances wrapping schematic
        /// implementations.
        /// </summary>
        public void CopyFootprint(ISchFootprint source, ISchFootprint destination)
        {
            if ((source as SchFootprintWrapper)?.WrappedObject is not ISch_Implementation sourceFootprint ||
                (destination as SchFootprintWrapper)?.WrappedObject is not ISch_Implementation destFootprint) return;

            InvokeDomainMethod(() =>
            {
                // The destination is reset to the defaults first; the copy that follows overwrites
                // whichever of these fields the source carries.
                destFootprint.SetState_ModelType(DefaultModelType);
                destFootprint.SetState_Description(DefaultModelDescription);
                destFootprint.SetState_ModelName(DefaultModelName);
                ((IImplementation)sourceFootprint).I_CopyTo_ForgetOriginal((IImplementation)destFootprint);
            });
        }

        /// <summary>
        /// Adds a new implementation to the component with the defaults, then copies the given
        /// footprint over it; a null argument is ignored.
        /// </summary>
        public void ReplicateFootprint(ISch_Implementation footprintToReplicate)
        {
            if (footprintToReplicate == null) return;

            InvokeDomainMethod(() =>
            {
                var newFootprint = ParentObject.AddSchImplementation();
                newFootprint.SetState_ModelType(DefaultModelType);
                newFootprint.SetState_Description(DefaultModelDescription);
                newFootprint.SetState_ModelName(DefaultModelName);
                ((IImplementation)footprintToReplicate).I_CopyTo_ForgetOriginal((IImplementation)newFootprint);
            });
        }
        
        /// <summary>
        /// Returns the value of the first parameter named "Component Type", compared
        /// case-insensitively. Returns an empty string when Parameters is null, no such parameter
        /// exists, or its value is null.
        /// </summary>
        public string GetCurrentComponentType()
        {
            return Parameters?
                .Where(p => string.Equals(p.Name,"Component Type", StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Value)
                .FirstOrDefault() ?? string.Empty;
        }

        #endregion

        #region Sch stuff

        /// <summary>
        /// Hides the base ParentObject with a component-typed view, which is null when the wrapped
        /// object is not an ISch_Component; most domain getters below dereference it directly.
        /// </summary>
        protected ISch_Component ParentObject => base.ParentObject as ISch_Component;

        #region Generated Properties

        public override int ObjectId => 926;
                            public TRotationBy90 Rotation
        {
            get { return GetRotation(); }
            set { SetRotation(value); }
        }
        public string Description
        {
            get { return GetDescription(); }
            set { SetDescription(value); }
        }
        public TComponentKind ComponentKind
        {
            get { return GetComponentKind(); }
            set { SetComponentKind(value); }
        }
        /// <summary>
        /// The getter reads the cached designator parameter without a null check, so it relies on
        /// Initialize.
        /// </summary>
        public string Designator
        {
            get { return GetDesignator(); }
            set { SetDesignator(value); }
        }
        public string SourceLibraryName
        {
            get { return GetSourceLibraryName(); }
            set { SetSourceLibraryName(value); }
        }
        public bool UseLibraryName
        {
            get { return GetUseLibraryName(); }
            set { SetUseLibraryName(value); }
        }
        public string DatabaseTableName
        {
            get { return GetDatabaseTableName(); }
            set { SetDatabaseTableName(value); }
        }
        public bool UseDBTableName
        {
            get { return GetUseDBTableName(); }
            set { SetUseDBTableName(value); }
        }
        public string VaultGUID
        {
            get { return GetVaultGUID(); }
            set { SetVaultGUID(value); }
        }
        public string ItemGUID
        {
            get { return GetItemGUID(); }
            set { SetItemGUID(value); }
        }
        public string RevisionGUID
        {
            get { return GetRevisionGUID(); }
            set { SetRevisionGUID(value); }
        }
        /// <summary>
        /// Read-only: no setter is exposed for the library identifier or the library path.
        /// </summary>
        public string LibraryIdentifier
        {
            get { return GetLibraryIdentifier(); }
        }
        public string LibraryPath
        {
            get { return GetLibraryPath(); }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Both constructors run OnCreating, so the footprint collection exists before any
        /// Footprints read.
        /// </summary>
        public SchGenericComponentDataObject()
        {
            OnCreating();
        }

        public SchGenericComponentDataObject(ISch_Component parentObject,
            IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }
        private void OnCreating()
        {
            // The collection is given this data object as its single owner.
            footprints = new SchFootprintWrapperCollection(new[] { this });
        }
        #endregion
        
        
        #region Domain Properties Methods

        private TRotationBy90 GetRotation()
        {
            return ParentObject.GetState_Orientation();
        }
        
        

        /// <summary>
        /// Each setter in this region follows the same pattern: write through CallDomainSetter,
        /// then raise the change for its own property.
        /// </summary>
        private void SetRotation(TRotationBy90 newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_Orientation(val); }, newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private string GetDescription()
        {
            return ParentObject.GetState_ComponentDescription();
        }

        private void SetDescription(string newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_ComponentDescription(val); }, newValue);
            OnPropertyChanged(nameof(Description));
        }

        private TComponentKind GetComponentKind()
        {
            return ParentObject.GetState_ComponentKind();
        }

        private void SetComponentKind(TComponentKind newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_ComponentKind(val); }, newValue);
            OnPropertyChanged(nameof(ComponentKind));
        }

        private string GetDesignator()
        {
            return designator.GetState_Text();
        }

        private void SetDesignator(string newValue)
        {
            // Unlike the other setters, this one passes the designator parameter itself to
            // WrapAndCallDomainSetter and casts the value back to string.
            WrapAndCallDomainSetter(designator, val => { designator.SetState_Text((string)val); }, newValue);
            OnPropertyChanged(nameof(Designator));
        }

        private string GetSourceLibraryName()
        {
            return ParentObject.GetState_SourceLibraryName();
        }

        private void SetSourceLibraryName(string newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_SourceLibraryName(val); }, newValue);
            OnPropertyChanged(nameof(SourceLibraryName));
        }

        private bool GetUseLibraryName()
        {
            return ParentObject.GetState_UseLibraryName();
        }

        private void SetUseLibraryName(bool newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_UseLibraryName(val); }, newValue);
            OnPropertyChanged(nameof(UseLibraryName));
        }

        private string GetDatabaseTableName()
        {
            return ParentObject.GetState_DatabaseTableName();
        }

        private void SetDatabaseTableName(string newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_DatabaseTableName(val); }, newValue);
            OnPropertyChanged(nameof(DatabaseTableName));
        }

        private bool GetUseDBTableName()
        {
            return ParentObject.GetState_UseDBTableName();
        }

        private void SetUseDBTableName(bool newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_UseDBTableName(val); }, newValue);
            OnPropertyChanged(nameof(UseDBTableName));
        }

        private string GetVaultGUID()
        {
            return ParentObject.GetState_VaultGUID();
        }

        private void SetVaultGUID(string newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_VaultGUID(val); }, newValue);
            OnPropertyChanged(nameof(VaultGUID));
        }

        private string GetItemGUID()
        {
            return ParentObject.GetState_ItemGUID();
        }

        private void SetItemGUID(string newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_ItemGUID(val); }, newValue);
            OnPropertyChanged(nameof(ItemGUID));
        }

        private string GetRevisionGUID()
        {
            return ParentObject.GetState_RevisionGUID();
        }

        private void SetRevisionGUID(string newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_RevisionGUID(val); }, newValue);
            OnPropertyChanged(nameof(RevisionGUID));
        }

        private string GetLibraryIdentifier()
        {
            return ParentObject.GetState_LibraryIdentifier();
        }

        private string GetLibraryPath()
        {
            return ParentObject.GetState_LibraryPath();
        }

        #endregion
        #endregion
    }
}
