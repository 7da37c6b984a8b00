/*
 * Wraps a schematic harness layout label for the property grid. It exposes orientation, text,
 * alignment, first-line display, component kind, font, text colour, designator, comment,
 * parameters and library-link fields. Reads call GetState_ methods on the wrapped ParentObject.
 * Writes go through CallDomainSetter, WrapAndCallDomainSetter or InvokeDomainMethod, and most
 * setters then raise OnPropertyChanged. Designator, comment and parameter-list work is delegated
 * to two helper objects that only the two-argument constructor creates, so the parameterless
 * constructor leaves them null. Library-link members cast the parent to ISch_LibraryComponent and
 * return null or do nothing when that cast fails. The bulk methods take a set of sibling data
 * objects and apply one choice to each of them.
 */
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using RT_ComponentSearch;
using RT_Workspace;
using Rt_Schematic;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessLayoutLabelDataObject : SchGraphicalObjectDataObject, INavigableToParameterDataObject, ISchFont, IWrapperGroupEditDataObject<SchParameterWrapper>, ISchParametrizedGroupDataObject, IVaultItemRevision
    {
        #region Local Data Controls and Methods
        /// <summary>
        /// Created only by the two-argument constructor, from the parent cast to
        /// ISch_HarnessDesignatorAndCommentOwner and with this object's OnPropertyChanged as its
        /// change callback. It supplies the designator and comment parameters and their visible and
        /// locked flags.
        /// </summary>
        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;
        /// <summary>
        /// Created in the same constructor with IsSupportedParameter as its filter; it owns the
        /// Parameters and Rules collections used by every parameter-list method below.
        /// </summary>
        private SchParametrizedGroupDataObjectImplementation parametrizedGroupImplementation;
        /// <summary>
        /// Lazily filled by Font and never reset in this class.
        /// </summary>
        private SchFontWrapper font;

        /// <summary>
        /// Null-safe: this is false whenever the document is not an ISch_Lib.
        /// </summary>
        public bool IsSingleComponentMode => (Document as ISch_Lib)?.GetState_IsSingleComponentMode() ?? false;
        /// <summary>
        /// The pattern match binds lib only when the document is an ISch_Lib; otherwise the result
        /// is false and Edms is never asked.
        /// </summary>
        public bool IsDocumentFileLessEditing => (Document as ISch_Lib) is { } lib && DXP.Edms.IsDocumentFileLessEditing(lib.GetState_DocumentName());
        /// <summary>
        /// True only inside a schematic library when single-component mode or file-less editing is
        /// on; both checks are re-evaluated on every read.
        /// </summary>
        public bool IsFilelessMode => IsInSchLibrary && (IsSingleComponentMode || IsDocumentFileLessEditing);

        public SCHInterfaces.ISchDocument CurrentDocument => Document as SCHInterfaces.ISchDocument;
        public SCHInterfaces.IGraphicalObject WrappedGraphicalObject => ParentObject as SCHInterfaces.IGraphicalObject;
        /// <summary>
        /// Null when there is no parent or when the parent's container is not an IGraphicalObject.
        /// </summary>
        public SCHInterfaces.IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as SCHInterfaces.IGraphicalObject;

        public SCHInterfaces.IGraphicalObject GetParameterByName(string name)
        {
            return designatorAndCommentImplementation.GetParameterByName(name);
        }

        /// <summary>
        /// These accessors assume the helper was created; the Designator and Comment properties
        /// read and write their text through them.
        /// </summary>
        private ISch_Parameter designator => designatorAndCommentImplementation.Designator;
        private ISch_Parameter comment => designatorAndCommentImplementation.Comment;

        /// <summary>
        /// The visible and locked flags pass straight to the helper. No notification is raised
        /// here, because the helper was handed OnPropertyChanged in the constructor.
        /// </summary>
        public bool DesignatorVisible
        {
            get => designatorAndCommentImplementation.DesignatorVisible;
            set => designatorAndCommentImplementation.DesignatorVisible = value;
        }
        public bool DesignatorLocked
        {
            get => designatorAndCommentImplementation.DesignatorLocked;
            set => designatorAndCommentImplementation.DesignatorLocked = value;
        }

        public bool CommentVisible
        {
            get => designatorAndCommentImplementation.CommentVisible;
            set => designatorAndCommentImplementation.CommentVisible = value;
        }
        public bool CommentLocked
        {
            get => designatorAndCommentImplementation.CommentLocked;
            set => designatorAndCommentImplementation.CommentLocked = value;
        }

        public SchParameterWrapperCollection Parameters => parametrizedGroupImplementation.Parameters;

        public SchParameterWrapperCollection Rules => parametrizedGroupImplementation.Rules;

        /// <summary>
        /// This is the filter handed to the parameter-group helper. A parameter is kept only when
        /// SchParameterHelper classifies it as ParameterType.Parameter; any other type is left out
        /// of the lists.
        /// </summary>
        private bool IsSupportedParameter(ISch_Parameter parameter)
        {
            return SchParameterHelper.GetParameterType(parameter) == ParameterType.Parameter;
        }

        /// <summary>
        /// This and the following list operations forward unchanged to the group helper, so they
        /// all act on the same Parameters and Rules collections.
        /// </summary>
        public void ReloadParameters()
        {
            parametrizedGroupImplementation.ReloadParameters();
        }

        public SchParameterWrapper AddParameter(string name, string value)
        {
            return parametrizedGroupImplementation.AddParameter(name, value);
        }

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter)
        {
            return parametrizedGroupImplementation.AddParameterCopy(parameter);
        }

        public bool EditParameter(SchParameterWrapper parameter)
        {
            return parametrizedGroupImplementation.EditParameter(parameter);
        }

        public bool ExistsParameterName(string parameterName)
        {
            return parametrizedGroupImplementation.ExistsParameterName(parameterName);
        }

        public void UpdateParameter(SchParameterWrapper source, SchParameterWrapper destination)
        {
            parametrizedGroupImplementation.UpdateParameter(source, destination);
        }

        public void RemoveWrapper(SchParameterWrapper parameter)
        {
            parametrizedGroupImplementation.RemoveWrapper(parameter);
        }

        public string FontPropertyName => "Font";

        /// <summary>
        /// The first access builds the wrapper from this object and caches it. Later reads return
        /// the cached instance, and SetFontId does not clear it.
        /// </summary>
        public SchFontWrapper Font => font ?? (font = SchFontWrapper.GetFont(this));
        /// <summary>
        /// Unlike SetFontId, this has no null check, so it needs a wrapped label.
        /// </summary>
        public int GetFontId() => ParentObject.GetState_FontId();

        public void SetFontId(int fontId)
        {
            // Nothing happens when there is no wrapped label; otherwise the write runs inside
            // InvokeDomainMethod.
            if (ParentObject != null)
            {
                InvokeDomainMethod(() => ParentObject.SetState_FontId(fontId));
            }
        }

        public uint GetTextColor() => ParentObject.GetState_TextColor();

        public void SetTextColor(uint textColor)
        {
            if (ParentObject != null)
            {
                InvokeDomainMethod(() => ParentObject.SetState_TextColor(textColor));
            }
        }

        public void ValidateLink()
        {
            LibraryComponent?.ValidateLink();
        }

        /// <summary>
        /// This object's own library component drives the selection. The result is then applied to
        /// every given data object, which normally includes this one. Nothing happens when this
        /// object has no parent.
        /// </summary>
        public void ChooseFromLibrary(SchHarnessLayoutLabelDataObject[] components)
        {
            if (ParentObject is null)
            {
                return;
            }
            // The transaction spans both the selection and every apply step. The finally block
            // ends it even if the selection or an apply throws.
            BeginTransaction();
            try
            {
                // The type pattern covers both a null library component and a non-result return.
                // When Replace is false, nothing is applied.
                if (LibraryComponent?.ChooseFromLibrary() is TReplaceComponentResult result)
                {
                    if (result.Replace)
                    {
                        // Entries without a parent are skipped. Each apply runs as a domain method
                        // bound to that entry's own parent, not to this object's parent.
                        foreach (var component in components.Where(x=>x.ParentObject is not null))
                        {
                            InvokeDomainMethod(component.ParentObject, () =>
                            {
                                component.ApplyChosenComponent(result.ComponentSearchResult);
                            });
                        }
                    }
                }
            }
            finally { EndTransaction(); }
        }

        private void ApplyChosenComponent(TComponentSearchResult componentSearchResult)
        {
            LibraryComponent?.ApplyChosenComponent(componentSearchResult);
        }

        /// <summary>
        /// Null when the parent is not a library component. Every library member below handles that
        /// case by returning null or returning early.
        /// </summary>
        private ISch_LibraryComponent LibraryComponent => this.ParentObject as ISch_LibraryComponent;
        public string LibraryIdentifier
        {
            get
            {
                return GetLibraryIdentifier();
            }
        }

        public string LibraryPath
        {
            get
            {
                return GetLibraryPath();
            }
        }
        
        /// <summary>
        /// This setter pattern is shared by DesignItemId, ItemGUID, VaultGUID, RevisionGUID and
        /// SetItemGUID. It returns early when there is no library component or the value is
        /// unchanged; otherwise it writes through CallDomainSetter and raises one change. For
        /// example, assigning the current name again raises nothing.
        /// </summary>
        public string SourceLibraryName
        {
            get => LibraryComponent?.GetState_SourceLibraryName();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_SourceLibraryName() == value)
                {
                    return;
                }
                CallDomainSetter<string>(val => LibraryComponent.SetState_SourceLibraryName(val), value);
                OnPropertyChanged(nameof(SourceLibraryName));
            }
        }
        
        public string DesignItemId
        {
            get => LibraryComponent?.GetState_DesignItemId();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_DesignItemId() == value)
                {
                    return;
                }
                CallDomainSetter<string>(val => LibraryComponent.SetState_DesignItemId(val), value);
                OnPropertyChanged(nameof(DesignItemId));
            }
        }

        public ComponentSource Source
        {
            // The source is derived only from VaultGUID: any non-empty GUID gives Vault, and a
            // null or empty one gives SchLib.
            get { return !string.IsNullOrEmpty(VaultGUID) ? ComponentSource.Vault : ComponentSource.SchLib; }
            // The assigned value is ignored. Any assignment clears both the design item id and the
            // source library name directly on the component, bypassing CallDomainSetter, and
            // raises no property change.
            set
            {
                if (LibraryComponent == null)
                {
                    return;
                }
                LibraryComponent.SetState_DesignItemId(string.Empty);
                LibraryComponent.SetState_SourceLibraryName(string.Empty);
            }
        }
        public string ItemGUID
        {
            get => LibraryComponent?.GetState_ItemGUID();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_ItemGUID() == value)
                {
                    return;
                }
                CallDomainSetter<string>(val => LibraryComponent.SetState_ItemGUID(val), value);
                OnPropertyChanged(nameof(ItemGUID));
            }
        }
        public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
        {
            // Does nothing unless the parent is a library component. All five identifiers from
            // updateData are passed in a single domain call.
            if (this.ParentObject is ISch_LibraryComponent parentLibraryItem)
            {
                InvokeDomainMethod(() =>
                    VaultUtils.UpdateToVaultItemRevision(parentLibraryItem, updateData.VaultGuid,
                        updateData.ItemGuid,
                        updateData.RevisionGuid, updateData.RevisionHrid, updateData.VaultHrid));
            }
        }
        public string VaultGUID
        {
            get => LibraryComponent?.GetState_VaultGUID();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_VaultGUID() == value)
                {
                    return;
                }
                CallDomainSetter<string>(val => LibraryComponent.SetState_VaultGUID(val), value);
                OnPropertyChanged(nameof(VaultGUID));
            }
        }
        public string RevisionGUID
        {
            get => LibraryComponent?.GetState_RevisionGUID();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_RevisionGUID() == value)
                {
                    return;
                }
                CallDomainSetter<string>(val => LibraryComponent.SetState_RevisionGUID(val), value);
                OnPropertyChanged(nameof(RevisionGUID));
            }
        }

        /// <summary>
        /// Same steps as the ItemGUID setter, including the unchanged-value early return.
        /// </summary>
        private void SetItemGUID(string newValue)
        {
            if (LibraryComponent == null || LibraryComponent.GetState_ItemGUID() == newValue)
            {
                return;
            }
            CallDomainSetter<string>(val => LibraryComponent.SetState_ItemGUID(val), newValue);
            OnPropertyChanged(nameof(ItemGUID));
        }

        private string GetLibraryIdentifier()
        {
            return LibraryComponent?.GetState_LibraryIdentifier();
        }

        private string GetLibraryPath()
        {
            return LibraryComponent?.GetState_LibraryPath();
        }

        /// <summary>
        /// Collects each data object's parent as an ISch_GraphicalObject; Cast throws if a non-null
        /// parent is not one. The result stays false unless the action runs and the utility reports
        /// success.
        /// </summary>
        public bool ChangeComponentLibraryToVault(IEnumerable<SchHarnessLayoutLabelDataObject> components, string vaultGuid, bool allowSelectNew)
        {
            var result = false;
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                // The list is wrapped in a SafeInterfaceList for the data-model utility, which
                // processes all the components in one call.
                var c = new RT_SafeInterfaceList.SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToVault(c, vaultGuid, allowSelectNew);
            });
            return result;
        }

        /// <summary>
        /// Same flow as ChangeComponentLibraryToVault, but the target is a library name plus a
        /// table name.
        /// </summary>
        public bool ChangeComponentLibraryToLibrary(IEnumerable<SchHarnessLayoutLabelDataObject> components, string libraryName, string tableName, bool allowSelectNew)
        {
            var result = false;
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                var c = new RT_SafeInterfaceList.SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToLibrary(c, libraryName,tableName, allowSelectNew);
            });
            return result;
        }
        #endregion

        #region 
        public SchHarnessLayoutLabelDataObject()
            : base()
        {
        }

        /// <summary>
        /// Both helpers are built here. The designator helper receives null as its owner if the
        /// parent is not an ISch_HarnessDesignatorAndCommentOwner. The explicit cast to
        /// ISch_ParametrizedGroup throws if a non-null parent is not one.
        /// </summary>
        public SchHarnessLayoutLabelDataObject(ISch_HarnessLayoutLabel parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject,DataObjectHelper)
        {
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
            parametrizedGroupImplementation = new SchParametrizedGroupDataObjectImplementation(this, (ISch_ParametrizedGroup)ParentObject, IsSupportedParameter);
        }

        /// <summary>
        /// You can use ParentObject whenever you need object encapsulated by data object
        /// </summary>
        protected new ISch_HarnessLayoutLabel ParentObject => base.ParentObject as ISch_HarnessLayoutLabel;
        /// <summary>
        /// Unique Melnotro identifier of target object
        /// DO NOT CHANGE THIS CONSTANT VALUE!!!
        /// </summary>
        public override int ObjectId => 84;

    #endregion
        
        #region Rotation

        /// <summary>
        /// Method returns value of 'Rotation' property
        /// </summary>
        /// <returns>value of 'Rotation' property</returns>
        public TRotationBy90 Rotation
        {
            get => GetRotation();
            set => SetRotation(value);
        }

        private TRotationBy90 GetRotation()
        {
            // The Rotation, Text, Alignment, ShowOnlyFirstLine and ComponentKind getters have no
            // null check, so they need a wrapped label.
            return ParentObject.GetState_Orientation();
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            // There is no equality check here, unlike the library fields, so every assignment
            // calls the domain setter and raises a change even if the value is the same.
            CallDomainSetter<TRotationBy90>(val => ParentObject.SetState_Orientation(val), newValue);
            OnPropertyChanged(nameof(Rotation));
        }
        #endregion

        #region Text

        /// <summary>
        /// Method returns value of 'Text' property
        /// </summary>
        /// <returns>value of 'Text' property</returns>
        public string Text
        {
            get => GetText();
            set => SetText(value);
        }

        private string GetText()
        {
            return ParentObject.GetState_Text();
        }

        private void SetText(string newValue)
        {
            CallDomainSetter<string>(val => ParentObject.SetState_Text(val), newValue);
            OnPropertyChanged(nameof(Text));
        }
        #endregion

        #region Designator

        public string Designator
        {
            get => GetDesignator();
            set => SetDesignator(value);
        }

        private string GetDesignator()
        {
            // The text comes from the designator parameter held by the helper, not from the
            // label's own Text.
            return designator.GetState_Text();
        }

        private void SetDesignator(string newValue)
        {
            // WrapAndCallDomainSetter is given the designator parameter itself, so the write is
            // made on that parameter object. The lambda casts the boxed value back to string.
            WrapAndCallDomainSetter(designator, val => designator.SetState_Text((string) val), newValue);
            OnPropertyChanged(nameof(Designator));
        }
        #endregion

        #region Comment

        public string Comment
        {
            get => GetComment();
            set => SetComment(value);
        }

        private string GetComment()
        {
            return comment.GetState_Text();
        }

        private void SetComment(string newValue)
        {
            // As with Designator, the write targets the comment parameter object rather than the
            // label.
            WrapAndCallDomainSetter(comment, val => comment.SetState_Text((string) val), newValue);
            OnPropertyChanged(nameof(Comment));
        }
        #endregion
        
        #region Alignment

        /// <summary>
        /// Method returns value of 'Alignment' property
        /// </summary>
        /// <returns>value of 'Alignment' property</returns>
        public THorizontalAlign Alignment
        {
            get => GetAlignment();
            set => SetAlignment(value);
        }

        private THorizontalAlign GetAlignment()
        {
            return ParentObject.GetState_Alignment();
        }

        private void SetAlignment(THorizontalAlign newValue)
        {
            // Writes through CallDomainSetter and always raises the change, with no comparison to
            // the old value.
            CallDomainSetter<THorizontalAlign>(val => ParentObject.SetState_Alignment(val), newValue);
            OnPropertyChanged(nameof(Alignment));
        }
        #endregion

        #region ShowOnlyFirstLine

        /// <summary>
        /// Method returns value of 'ShowOnlyFirstLine' property
        /// </summary>
        /// <returns>value of 'ShowOnlyFirstLine' property</returns>
        public bool ShowOnlyFirstLine
        {
            get => GetShowOnlyFirstLine();
            set => SetShowOnlyFirstLine(value);
        }

        private bool GetShowOnlyFirstLine()
        {
            return ParentObject.GetState_ShowOnlyFirstLine();
        }

        private void SetShowOnlyFirstLine(bool newValue)
        {
            // Same unconditional write-and-notify pattern as the other label properties.
            CallDomainSetter<bool>(val => ParentObject.SetState_ShowOnlyFirstLine(val), newValue);
            OnPropertyChanged(nameof(ShowOnlyFirstLine));
        }
        #endregion
        
        #region ComponentKind

        /// <summary>
        /// Method returns value of 'ComponentKind' property
        /// </summary>
        /// <returns>value of 'ComponentKind' property</returns>
        public TComponentKind ComponentKind
        {
            get => GetComponentKind();
            set => SetComponentKind(value);
        }

        private TComponentKind GetComponentKind()
        {
            return ParentObject.GetState_ComponentKind();
        }

        private void SetComponentKind(TComponentKind newValue)
        {
            // Same unconditional write-and-notify pattern; the value is stored on the label, not
            // on the library component.
            CallDomainSetter<TComponentKind>(val => ParentObject.SetState_ComponentKind(val), newValue);
            OnPropertyChanged(nameof(ComponentKind));
        }
        #endregion
        
    }
}
