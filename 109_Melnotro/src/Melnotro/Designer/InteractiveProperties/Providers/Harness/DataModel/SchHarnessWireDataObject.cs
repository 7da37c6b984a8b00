/*
 * Backs the properties panel for one schematic harness wire: its colors, designator, comment, net,
 * component kind, parameters and library or vault link. OnCreating reroutes parameter creation,
 * removal and listing to methods that use the wire's compound wire when CompoundWire finds one,
 * and the wire itself otherwise. Property setters write through the base domain-setter helpers and
 * then call OnPropertyChanged. That method forwards color and comment changes to the compound
 * wire, raises the base notification and saves the wire's properties. Library selection runs
 * inside a transaction and applies a chosen component to each affected compound wire at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.SchParameter;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Edp.Classes.Vault;
using InteractiveProperties.Providers.Harness.DataModel.Helpers;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using Rt_Schematic;
using RT_ComponentSearch;
using RT_SafeInterfaceList;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    /// <summary>
    /// Wraps an ISch_HarnessWire through the SchWireWithParamsDataObject base, adding parameter
    /// navigation, document navigation and vault item revision members.
    /// </summary>
    public class SchHarnessWireDataObject :  SchWireWithParamsDataObject,
        INavigableToParameterDataObject, INavigableDataObject, IVaultItemRevision
	{
		#region Private properties

        /// <summary>
        /// Parameter whose text is read and written as Net and whose hidden state gives NetVisible.
        /// </summary>
        private ISch_Parameter netName;
        /// <summary>
        /// Supplies the designator and comment parameters, their visible and locked flags, and
        /// lookup by special name. It is created only by the two-argument constructor and reports
        /// its changes through this class's OnPropertyChanged, so they take the same sync-and-save
        /// path as other properties.
        /// </summary>
        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;

	    /// <summary>
	    /// Null when the wrapped wire is not an ISch_LibraryComponent, which is why the library
	    /// members below use null-conditional calls or early returns and then do nothing.
	    /// </summary>
	    private ISch_LibraryComponent LibraryComponent => ParentObject as ISch_LibraryComponent;

	    /// <summary>
	    /// Only Color, Secondary Color, Tertiary Color and Border, matched case-insensitively, are
	    /// created on the compound wire, and then null is returned because no parameter is added to
	    /// this wire here. Any other name, or any name when there is no compound wire, is added
	    /// directly to the wire and the new parameter is returned. Example: "color" on a wire
	    /// inside a compound wire goes to the compound wire and yields null, while "Length" is
	    /// added to the wire itself.
	    /// </summary>
	    private ISch_Parameter CreateParameter(string name, string value)
	    {
	        // Changes to those parameters should also be propagated to IHarnessCompoundWire
	        bool shouldSynchronize = name.Equals("Color", StringComparison.OrdinalIgnoreCase) ||
	                                 name.Equals("Tertiary Color", StringComparison.OrdinalIgnoreCase) ||
	                                 name.Equals("Secondary Color", StringComparison.OrdinalIgnoreCase) ||
	                                 name.Equals("Border", StringComparison.OrdinalIgnoreCase);

	        // CompoundWire performs a lookup on each read, so it is read once and reused.
	        var compoundWire = CompoundWire;
            if (compoundWire == null || !shouldSynchronize)
            {
                ParentObject.Add_Parameter(name, value, out ISch_Parameter schParameter);
                return schParameter;
            }

            compoundWire.CreateParameter(name, value);
            return null;
        }

        /// <summary>
        /// Unlike creation, removal goes through the compound wire for every parameter name
        /// whenever one exists.
        /// </summary>
        private void RemoveParameter(ISch_Parameter schParameter)
        {
            var compoundWire = CompoundWire;
            if (compoundWire == null)
            {
                ParentObject.Remove_Parameter(schParameter);
                return ;
            }

            compoundWire.RemoveParameter(schParameter);
        }

        /// <summary>
        /// As an iterator this runs lazily, so whether a compound wire exists is decided when the
        /// caller enumerates, not when the delegate is called. includeExceptionParameters only
        /// affects the direct path. With a compound wire, indexes 0 to count-1 are read with this
        /// wire passed in and null entries are skipped, so fewer items than the count can come
        /// back.
        /// </summary>
        private IEnumerable<ISch_Parameter> GetAllParameters(bool includeExceptionParameters)
        {
            var compoundWire = CompoundWire;

            if (compoundWire == null)
            {
                var allParameters = SchHelper.GetAllParameters(ParentObject, includeExceptionParameters);
                foreach (ISch_Parameter x in allParameters)
                    yield return x;
            }
            else
            {
                var parametersCount = compoundWire.GetParametersCount();

                for (int i = 0; i < parametersCount; i++)
                {
                    var parameter = compoundWire.GetParameter(i, ParentObject);
                    if(parameter !=null)
                        yield return parameter;
                }
            }
        }

		/// <summary>
		/// The wire is passed as the wrappers' override container only while it belongs to a
		/// compound wire; otherwise the builder gets null.
		/// </summary>
		protected override ISchParameterWrapperBuilder CreateSchParameterWrapperBuilder() => new SchHarnessWireParameterWrapperBuilder(CompoundWire != null ? ParentObject : null);

        /// <summary>
        /// Synchronization to the compound wire runs before the base notification, and
        /// SaveProperties runs on every call whatever the property name.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            UpdateColorInCompoundWire(propertyName);
            UpdateCommentInCompoundWire(propertyName);
            base.OnPropertyChanged(propertyName);
            this.ParentObject.SaveProperties();
        }

        /// <summary>
        /// Runs only when there is both a compound wire and a comment parameter; a change of
        /// Comment or CommentLocked pushes the comment parameter object rather than only its text.
        /// </summary>
        private void UpdateCommentInCompoundWire(string propertyName)
        {
            var compoundWire = CompoundWire;
            if (compoundWire == null || comment == null)
            {
                return;
            }

            var shouldUpdateComment = propertyName == nameof(Comment) || propertyName == nameof(CommentLocked);
            if (shouldUpdateComment)
            {
                compoundWire.SynchronizeComment(comment);
            }
        }

        /// <summary>
        /// Each of the four color property names maps to its own synchronize call, passing the
        /// value read back from the wire; any other name passes through with no effect.
        /// </summary>
        private void UpdateColorInCompoundWire(string propertyName)
        {
           
            if(this.CompoundWire == null)
                return;

            if(propertyName == nameof(Color))
                CompoundWire.SynchronizeColorPrimary(Color);

            if (propertyName == nameof(SecondaryColor))
                CompoundWire.SynchronizeColorSecondary(SecondaryColor);

            if(propertyName == nameof(TertiaryColor))
                CompoundWire.SynchronizeColorTertiary(TertiaryColor);

            if (propertyName == nameof(BorderColor))
                CompoundWire.SynchronizeColorBorder(BorderColor);
        }

        /// <summary>
        /// Designator and comment are resolved by designatorAndCommentImplementation first.
        /// Otherwise the wire's own parameters are scanned case-insensitively, bypassing the
        /// compound-wire route used by GetAllParameters. Each non-matching parameter is released as
        /// it is passed, and the match is returned unreleased, or as null if it is not an
        /// IGraphicalObject. Null also comes back when nothing matches.
        /// </summary>
        public IGraphicalObject GetParameterByName(string name)
        {
            // if it is special property - do not iterate over children.
            var specialProperty = this.designatorAndCommentImplementation.GetParameterByName(name);
            if (specialProperty != null)
            {
                return specialProperty;
            }

            var allParameters = SchHelper.GetAllParameters(ParentObject);
            foreach (ISch_Parameter x in allParameters)
            {
                if (string.Equals(x.GetState_Name(), name, StringComparison.OrdinalIgnoreCase))
                    return x as IGraphicalObject;

                ComObjectReleaser.ReleaseComObject(x);
            }

            return null;
        }

        #region Components

        private ISch_Parameter designator
        {
            get { return this.designatorAndCommentImplementation.Designator; }
        }

        private ISch_Parameter comment
        {
            get { return this.designatorAndCommentImplementation.Comment; }
        }

        /// <summary>
        /// Outside SinglePropertyChange mode it asks the harness data-model utilities on every
        /// read; callers treat a null result as "work on this wire directly".
        /// </summary>
        public IHarnessCompoundWire CompoundWire
        {
            get
            {
                if (this.DisplayMode == PropertiesPanelDisplayMode.SinglePropertyChange) // If this is form single property change (from double click from dataTips or code) we don't want the compound wire (so it won't update others)
                    return null;
                return HarnessHelper.GetHarnessDataModelUtils().GetCompoundWireFromPartialWire(ParentObject as ISchHarnessWire);
            }
        }

        #endregion // Components

        #endregion // Private properties
		
		#region Construct/Destruct
        /// <summary>
        /// Installs the parameter delegates only; designatorAndCommentImplementation stays null, so
        /// the designator, comment and flag members need an instance built with the two-argument
        /// constructor.
        /// </summary>
        public SchHarnessWireDataObject()
        {
            OnCreating();
        }

        /// <summary>
        /// The base receives the wire as an ISch_Wire; if the wire does not implement
        /// ISch_HarnessDesignatorAndCommentOwner, the helper receives null. The helper is built
        /// before OnCreating and gets OnPropertyChanged as its change callback.
        /// </summary>
        public SchHarnessWireDataObject(ISch_HarnessWire parentObject, IDataObjectHelper DataObjectHelper)
            : base((ISch_Wire)parentObject, DataObjectHelper)
        {
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
            OnCreating();
        }

        /// <summary>
        /// Calls the base notification directly, so a parameter reload is announced without
        /// compound-wire sync or SaveProperties.
        /// </summary>
        public override void ReloadParameters()
        {
            base.ReloadParameters();
            base.OnPropertyChanged(nameof(Parameters));
        }

        #endregion // Construct/Destruct

        /// <summary>
        /// Gets the wrapped object.
        /// </summary>
        protected ISch_HarnessWire ParentObject
        {
            // Hides the base property with the harness type; null if the base holds something that
            // is not an ISch_HarnessWire.
            get { return base.ParentObject as ISch_HarnessWire; }
        }

        /// <summary>
        /// Gets the unique object ID.
        /// </summary>
        /// <value>The unique object ID.</value>
        public override int ObjectId
        {
            get { return 82; }
        }
        /// <summary>
        /// The Secondary Color property of the harness wire.
        /// </summary>
        public UInt32 SecondaryColor
        {
            // The color properties are raw UInt32 values read from and written to the wire
            // unchanged.
            get { return this.GetSecondaryColor(); }
            set { this.SetSecondaryColor(value); }
        }
        /// <summary>
        /// The TertiaryColor property of the harness wire.
        /// </summary>
        public UInt32 TertiaryColor
        {
            get { return this.GetTertiaryColor(); }
            set { this.SetTertiaryColor(value); }
        }
        /// <summary>
        /// The BorderColor property of the harness wire.
        /// </summary>
        public UInt32 BorderColor
        {
            get { return this.GetBorderColor(); }
            set { this.SetBorderColor(value); }
        }
        /// <summary>
        /// The Designator property of the harness wire.
        /// </summary>
        public string Designator
        {
            // Designator, Comment and Net read the text of their parameter objects, so those
            // parameters must already exist when read.
            get { return this.GetDesignator(); }
            set { this.SetDesignator(value); }
        }
        /// <summary>
        /// The Comment property of the harness wire.
        /// </summary>
        public string Comment
        {
            get { return this.GetComment(); }
            set { this.SetComment(value); }
        }
        /// <summary>
        /// The Net property of the harness wire.
        /// </summary>
        public string Net
        {
            get { return this.GetNet(); }
            set { this.SetNet(value); }
        }
        /// <summary>
        /// Gets or sets the ComponentKind.
        /// </summary>
        /// <value>The ComponentKind.</value>
        public TComponentKind ComponentKind
        {
            get { return this.GetComponentKind(); }
            set { this.SetComponentKind(value); }
        }

        /// <summary>
        /// Replaces the parameter delegates of the base's parametrizedGroupImplementation, so
        /// generic parameter listing, creation and removal run through the compound-wire-aware
        /// methods above. Both constructors call it, the two-argument one after base construction.
        /// </summary>
        void OnCreating()
        {
            this.parametrizedGroupImplementation.GetParameters =  GetAllParameters;
            this.parametrizedGroupImplementation.RemoveParameterImpl = RemoveParameter;
            this.parametrizedGroupImplementation.CreateParameterImpl = CreateParameter;
        }

        #region Getters

        /// <summary>
        /// Gets the Secondary Color property of the harness wire.
        /// </summary>
        /// <returns>The Secondary Color.</returns>
        private UInt32 GetSecondaryColor()
        {
            return ParentObject.GetState_SecondaryColor();
        }
        /// <summary>
        /// Gets the TertiaryColor property of the harness wire.
        /// </summary>
        /// <returns>The TertiaryColor.</returns>
        private UInt32 GetTertiaryColor()
        {
            return ParentObject.GetState_TertiaryColor();
        }
        /// <summary>
        /// Gets the BorderColor property of the harness wire.
        /// </summary>
        /// <returns>The BorderColor.</returns>
        private UInt32 GetBorderColor()
        {
            return ParentObject.GetState_BorderColor();
        }
        /// <summary>
        /// Gets the Designator property of the harness wire.
        /// </summary>
        /// <returns>The Designator.</returns>
        private string GetDesignator()
        {
            return designator.GetState_Text();
        }
        /// <summary>
        /// Gets the Comment property of the harness wire.
        /// </summary>
        /// <returns>The Comment.</returns>
        private string GetComment()
        {
            return comment.GetState_Text();
        }
        /// <summary>
        /// Gets the Net property of the harness wire.
        /// </summary>
        /// <returns>The Net.</returns>
        private string GetNet()
        {
            return netName.GetState_Text();
        }
        /// <summary>
        /// Returns the ComponentKind.
        /// </summary>
        /// <returns>The ComponentKind.</returns>
        private TComponentKind GetComponentKind()
        {
            return ParentObject.GetState_ComponentKind();
        }


        #endregion

        #region Setters

        /// <summary>
        /// Sets the SecondaryColor.
        /// </summary>
        private void SetSecondaryColor(UInt32 newValue)
        {
            this.CallDomainSetter(val => ParentObject.SetState_SecondaryColor(val), newValue);
            // The name string must equal nameof(SecondaryColor) or UpdateColorInCompoundWire will
            // not forward the value; the same holds for the other color setters.
            this.OnPropertyChanged("SecondaryColor");

        }
        /// <summary>
        /// Sets the TertiaryColor.
        /// </summary>
        private void SetTertiaryColor(UInt32 newValue)
        {
            this.CallDomainSetter(val => ParentObject.SetState_TertiaryColor(val), newValue);
            this.OnPropertyChanged("TertiaryColor");
        }
        /// <summary>
        /// Sets the BorderColor.
        /// </summary>
        private void SetBorderColor(UInt32 newValue)
        {
            this.CallDomainSetter(val => ParentObject.SetState_BorderColor(val), newValue);
            this.OnPropertyChanged("BorderColor");
        }
        /// <summary>
        /// Sets the Designator.
        /// </summary>
        private void SetDesignator(String newValue)
        {
            // Unlike the color setters, the parameter object is handed over with the lambda.
            // Designator changes are saved but not forwarded to the compound wire.
            this.WrapAndCallDomainSetter(designator, val => designator.SetState_Text((string)val), newValue);
            this.OnPropertyChanged("Designator");
        }
        /// <summary>
        /// Sets the Comment.
        /// </summary>
        private void SetComment(String newValue)
        {
            this.WrapAndCallDomainSetter(comment, val => comment.SetState_Text((string)val), newValue);
            // This name is one of the two that trigger UpdateCommentInCompoundWire.
            this.OnPropertyChanged("Comment");
        }
        /// <summary>
        /// Sets the Net.
        /// </summary>
        private void SetNet(String newValue)
        {
            this.WrapAndCallDomainSetter(netName, val => netName.SetState_Text((string)val), newValue);
            this.OnPropertyChanged("Net");
        }
        /// <summary>
        /// Sets the ComponentKind.
        /// </summary>
        private void SetComponentKind(TComponentKind newValue)
        {
            // Not forwarded to the compound wire; only the wire's own state changes and is saved.
            this.CallDomainSetter(val => ParentObject.SetState_ComponentKind(val), newValue);
            this.OnPropertyChanged("ComponentKind");
        }
        #endregion

        #region Interface bridge methods

        /// <summary>
        /// Explicit implementations that expose the base members through INavigableDataObject.
        /// </summary>
        ISchDocument INavigableDataObject.CurrentDocument
        {
            get { return base.CurrentDocument; }
        }

        IGraphicalObject INavigableDataObject.WrappedGraphicalObject
        {
            get { return base.WrappedGraphicalObject; }
        }

        IGraphicalObject INavigableDataObject.WrappedContainerGraphicalObject
        {
            get { return base.WrappedContainerGraphicalObject; }
        }
        #endregion // Interface bridge methods


        /// <summary>
        /// The flag properties delegate to designatorAndCommentImplementation, which reports
        /// changes through the callback given in the constructor.
        /// </summary>
        public bool DesignatorVisible
        {
            set
            {
                this.designatorAndCommentImplementation.DesignatorVisible = value;
            }
            get
            {
                return this.designatorAndCommentImplementation.DesignatorVisible;
            }
        }

        public bool DesignatorLocked
        {
            set
            {
                this.designatorAndCommentImplementation.DesignatorLocked = value;
            }
            get
            {
                return this.designatorAndCommentImplementation.DesignatorLocked;
            }
        }

        public bool CommentVisible
        {
            set
            {
                this.designatorAndCommentImplementation.CommentVisible = value;
            }
            get
            {
                return this.designatorAndCommentImplementation.CommentVisible;
            }
        }

        /// <summary>
        /// When the callback reports CommentLocked, UpdateCommentInCompoundWire pushes the comment
        /// to the compound wire.
        /// </summary>
        public bool CommentLocked
        {
            set
            {
                this.designatorAndCommentImplementation.CommentLocked = value;
            }
            get
            {
                return this.designatorAndCommentImplementation.CommentLocked;
            }
        }

        public bool NetVisible
        {
            // Visibility is the inverse of the net parameter's hidden state.
            get { return !netName.GetState_IsHidden(); }
        }

        public bool IsSingleComponentMode
        {
            get
            {
                // False when the current document is not a schematic library.
                var libDocument = this.Document as ISch_Lib;
                return libDocument?.GetState_IsSingleComponentMode() ?? false;
            }
        }

        public bool IsDocumentFileLessEditing
        {
            get
            {
                var libDocument = this.Document as ISch_Lib;
                // Checked against the library document's name through DXP.Edms; false outside a
                // schematic library.
                return libDocument != null && DXP.Edms.IsDocumentFileLessEditing(libDocument.GetState_DocumentName());
            }
        }

        /// <summary>
        /// True only inside a schematic library that is in single-component mode or file-less
        /// editing.
        /// </summary>
        public bool IsFilelessMode => this.IsInSchLibrary && (this.IsSingleComponentMode || this.IsDocumentFileLessEditing);

        #region Library Component

        public void ValidateLink()
        {
            LibraryComponent?.ValidateLink();
        }

        #region Change to vault/library

        /// <summary>
        /// Collects the wrapped wires of all given data objects and performs the change inside
        /// InvokeSourceChangeAction. The result is set by the closure and stays false if the action
        /// is not run.
        /// </summary>
        public bool ChangeComponentLibraryToVault(IEnumerable<SchHarnessWireDataObject> components, string vaultGuid, bool allowSelectNew)
        {
            bool result = false;

            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                // The wires are copied into a new object list wrapped in SafeInterfaceList for the
                // SCH data-model utilities.
                var safeInterfaceList = new SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToVault(safeInterfaceList, vaultGuid, allowSelectNew);
            });

            return result;
        }

        /// <summary>
        /// Same flow as the vault variant, but targeting a library name and table.
        /// </summary>
        public bool ChangeComponentLibraryToLibrary(IEnumerable<SchHarnessWireDataObject> components, string libraryName, string tableName, bool allowSelectNew)
        {
            bool result = false;

            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                var safeInterfaceList = new SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToLibrary(safeInterfaceList, libraryName, tableName, allowSelectNew);
            });

            return result;
        }

        #endregion //Change to vault/library

        /// <summary>
        /// The whole selection runs in one transaction; the finally block ends it and saves this
        /// wire's properties even if a step throws.
        /// </summary>
        public void ChooseFromLibrary(SchHarnessWireDataObject[] components)
        {
            if (this.ParentObject == null)
            {
                return;
            }

            BeginTransaction();
            try
            {
                // Stays null when neither a compound wire nor a library component makes the
                // choice, and then nothing is applied.
                TReplaceComponentResult? chooseResult = null;

                // To avoid updating the same compound wire more than once
                var updatedCompoundWires = new HashSet<IHarnessCompoundWire>();

                // The compound wire makes the choice itself and is recorded as updated, so the
                // loop below does not apply the result to it again.
                IHarnessCompoundWire compoundWire = CompoundWire;
                if (compoundWire != null)
                {
                    chooseResult = compoundWire.ChooseFromLibrary(LibraryComponent);
                    updatedCompoundWires.Add(compoundWire);
                }
                else
                {
                    chooseResult = LibraryComponent?.ChooseFromLibrary();
                }

                if (chooseResult != null)
                {
                    var p = chooseResult.Value; //if chooseResult != null, then HasValue is true

                    // Only a result that asks for replacement is applied to the given components.
                    if (p.Replace)
                    {
                        // Wires outside a compound wire get the chosen search result through
                        // InvokeDomainMethod, and wires inside one are handled through their
                        // compound wire. Example: this wire and B share compound wire W1, and C is
                        // in W2. W1 is already in the set from the choice, so B is skipped and W2
                        // gets ApplyFromLibrary once.
                        foreach (var component in components.Where(x => x.ParentObject != null))
                        {
                            var curCompoundWire = component.CompoundWire;
                            if (curCompoundWire == null)
                            {
                                InvokeDomainMethod(component.ParentObject, () => { component.ApplyChosenComponent(p.ComponentSearchResult); });
                            }
                            else
                            {
                                // Several partial wires may belong to the same compound wire;
                                // each compound wire is updated only once.
                                if(updatedCompoundWires.Add(curCompoundWire))
                                    curCompoundWire.ApplyFromLibrary(p);
                            }
                        }
                    }
                }
            }
            finally
            {
                EndTransaction();
                ParentObject.SaveProperties();
            }
        }

        /// <summary>
        /// Does nothing when the wire is not a library component.
        /// </summary>
        private void ApplyChosenComponent(TComponentSearchResult componentSearchResult)
        {
            LibraryComponent?.ApplyChosenComponent(componentSearchResult);
        }

        public void ShowInVaultExplorer()
        {
            LibraryComponent?.ShowInVaultExplorer();
        }

        public void ShowLibraryInExplorer()
        {
            LibraryComponent?.ShowLibraryInExplorer();
        }

        /// <summary>
        /// This setter and the other GUID and library setters return early when there is no library
        /// component or the value is unchanged, so a no-op assignment raises no notification and no
        /// save.
        /// </summary>
        public string VaultGUID
        {
            get { return LibraryComponent?.GetState_VaultGUID(); }
            set
            {
                if(LibraryComponent == null || LibraryComponent.GetState_VaultGUID() == value) return;

                CallDomainSetter(val => LibraryComponent.SetState_VaultGUID(val), value);
                OnPropertyChanged(nameof(VaultGUID));
            }
        }

        public string RevisionGUID
        {
            get { return LibraryComponent?.GetState_RevisionGUID(); }
            set
            {
                if(LibraryComponent == null || LibraryComponent.GetState_RevisionGUID() == value) return;

                CallDomainSetter(val => LibraryComponent.SetState_RevisionGUID(val), value);
                OnPropertyChanged(nameof(RevisionGUID));
            }
        }

        public string ItemGUID
        {
            get { return LibraryComponent?.GetState_ItemGUID(); }
            set
            {
                if(LibraryComponent == null || LibraryComponent.GetState_ItemGUID() == value) return;

                CallDomainSetter(val => LibraryComponent.SetState_ItemGUID(val), value);
                OnPropertyChanged(nameof(ItemGUID));
            }
        }

        public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
        {
            // Uses the same cast as LibraryComponent and passes the five identifiers from
            // updateData; nothing happens for a wire that is not a library component.
            var parentLibraryItem = ParentObject as ISch_LibraryComponent;
            if (parentLibraryItem != null)
            {
                InvokeDomainMethod(() => { VaultUtils.UpdateToVaultItemRevision(parentLibraryItem, updateData.VaultGuid, updateData.ItemGuid, updateData.RevisionGuid, updateData.RevisionHrid, updateData.VaultHrid); });
            }
        }

        public ComponentSource Source
        {
            get
            {
                // VaultLocalCopy when a vault GUID is set, otherwise LocalLibrary. That includes a
                // wire with no library component, since a null GUID counts as empty.
                return !String.IsNullOrEmpty(LibraryComponent?.GetState_VaultGUID()) ? ComponentSource.VaultLocalCopy : ComponentSource.LocalLibrary;
            }
            set
            {
                // The assigned value is not read. The setter clears the design item id and source
                // library name, writing them directly without CallDomainSetter or a change
                // notification.
                if (LibraryComponent == null)
                {
                    return;
                }

                //Source - we can handle it only when we become empty component; in other cases
                // it is changed automatically by chosing component or library (changing its Source, VaultGUID etc) and not actual implementation of changing these properties
                LibraryComponent.SetState_DesignItemId("");
                LibraryComponent.SetState_SourceLibraryName("");
            }
        }

        public string DesignItemId
        {
            get { return LibraryComponent?.GetState_DesignItemId(); }
            set
            {
                if(LibraryComponent == null || LibraryComponent.GetState_DesignItemId() == value) return;

                CallDomainSetter(val => LibraryComponent.SetState_DesignItemId(val), value);
                OnPropertyChanged(nameof(DesignItemId));
            }
        }

        public string SourceLibraryName
        {
            get { return LibraryComponent?.GetState_SourceLibraryName(); }
            set
            {
                if(LibraryComponent == null || LibraryComponent.GetState_SourceLibraryName() == value) return;

                CallDomainSetter(val => LibraryComponent.SetState_SourceLibraryName(val), value);
                OnPropertyChanged(nameof(SourceLibraryName));
            }
        }

        /// <summary>
        /// Read-only library details; null when there is no library component.
        /// </summary>
        public string LibraryIdentifier => LibraryComponent?.GetState_LibraryIdentifier();

        public string LibraryPath => LibraryComponent?.GetState_LibraryPath();

        #endregion //Library Component

        /// <summary>
        /// Builds parameter wrappers for the base class; OverrideContainer is the wire only in
        /// compound mode, as set by CreateSchParameterWrapperBuilder.
        /// </summary>
        private class SchHarnessWireParameterWrapperBuilder : ISchParameterWrapperBuilder
        {
            public ISch_HarnessWire OverrideContainer { get; }

            public SchHarnessWireParameterWrapperBuilder(ISch_HarnessWire overrideContainer)
            {
                OverrideContainer = overrideContainer;
            }

            public SchParameterWrapper CreateWrapper(ISch_Parameter parameter, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
            {
                if (parameter == null)
                    return null;

                // A parameter named CrossRef, in any letter case, gets a cross-reference wrapper
                // without the override container; every other non-null parameter gets a harness
                // wrapper carrying it.
                if (string.Equals(parameter.GetState_Name(), "CrossRef", StringComparison.OrdinalIgnoreCase))
                    return new SchCrossReferenceWrapper(parameter, dataObject);

                return new SchHarnessWireParameterWrapper(parameter, dataObject) { OverrideContainer = (ISch_BasicContainer)OverrideContainer };
            }
        }
    }
}
