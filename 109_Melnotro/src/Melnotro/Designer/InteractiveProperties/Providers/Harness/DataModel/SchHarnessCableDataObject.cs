/*
 * Exposes a harness cable's schematic state as bindable properties: rotation, designator, comment
 * and component kind, plus its library-link operations. It extends the bunch data object and
 * supplies the cable's connected wire ids through two overrides. Designator and comment are
 * delegated to the same kind of helper that bundles use. Library actions go through the cable
 * viewed as ISch_LibraryComponent and do nothing when that view is null. ChooseFromLibrary runs
 * the library choice once and applies the result to each object passed in, inside a single
 * transaction.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using RT_ComponentSearch;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessCableDataObject : SchHarnessBunchDataObject, INavigableToParameterDataObject
    {
        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;
        private ISch_LibraryComponent LibraryComponent => ParentObject as ISch_LibraryComponent;

        /// <summary>
        /// Only the designator/comment helper is consulted here. Other parameters of the cable are
        /// not searched.
        /// </summary>
        public SCHInterfaces.IGraphicalObject GetParameterByName(string name)
        {
            return designatorAndCommentImplementation.GetParameterByName(name);
        }

        private ISch_Parameter designator => designatorAndCommentImplementation.Designator;
        private ISch_Parameter comment => designatorAndCommentImplementation.Comment;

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

        /// <summary>
        /// Returns false when the document is not a schematic library.
        /// </summary>
        public bool IsSingleComponentMode => (Document as ISch_Lib)?.GetState_IsSingleComponentMode() ?? false;
        public bool IsDocumentFileLessEditing => ((Document as ISch_Lib) != null) && DXP.Edms.IsDocumentFileLessEditing((Document as ISch_Lib).GetState_DocumentName());
        /// <summary>
        /// True only inside a schematic library that is either in single-component mode or being
        /// edited without a file.
        /// </summary>
        public bool IsFilelessMode => IsInSchLibrary && (IsSingleComponentMode || IsDocumentFileLessEditing);

        /// <summary>
        /// The wire count is the number of combined connected wire ids, and falls to 0 when the
        /// object is not a cable.
        /// </summary>
        protected override int GetNumberOfWiresInBunch(ISch_BasicContainer bunchObjInterface)
            => (bunchObjInterface as ISchHarnessCable)?.GetState_CombinedConnectedWiresUniqueIdsCount() ?? 0;

        /// <summary>
        /// Returns an empty string instead of null when the object is not a cable.
        /// </summary>
        protected override string GetWireId(ISch_BasicContainer bunchObjInterface, int index)
            => (bunchObjInterface as ISchHarnessCable)?.GetState_CombinedConnectedWireUniqueId(index) ?? string.Empty;

        public void ShowInVaultExplorer()
        {
            LibraryComponent?.ShowInVaultExplorer();
        }

        /// <summary>
        /// Returns early when there is no cable. Otherwise the transaction opens before the choice,
        /// and the finally block closes it even if the choice returns nothing. The chosen search
        /// result is applied only when Replace is set. It then goes to every passed object with a
        /// non-null parent, each through InvokeDomainMethod on that object's own parent. This
        /// object is included only if it is in the array.
        /// </summary>
        public void ChooseFromLibrary(SchHarnessCableDataObject[] components)
        {
            if (ParentObject == null)
                return;

            BeginTransaction();
            try
            {
                TReplaceComponentResult? result = LibraryComponent?.ChooseFromLibrary();
                if (result == null || !result.HasValue)
                    return;

                if (result.Value.Replace)
                {
                    foreach (var component in components.Where(x => x.ParentObject != null))
                    {
                        InvokeDomainMethod(component.ParentObject, () =>
                        {
                            component.ApplyChosenComponent(result.Value.ComponentSearchResult);
                        });
                    }
                }
            }
            finally
            {
                EndTransaction();
            }
        }

        /// <summary>
        /// Applies to this object's own cable, viewed as a library component. Nothing happens if
        /// that view is null.
        /// </summary>
        private void ApplyChosenComponent(TComponentSearchResult componentSearchResult)
        {
            LibraryComponent?.ApplyChosenComponent(componentSearchResult);
        }

        public void ValidateLink()
        {
            LibraryComponent?.ValidateLink();
        }

        public SchHarnessCableDataObject() : base() { }
        /// <summary>
        /// Passes OnPropertyChanged to the helper, so visibility and lock changes made through it
        /// notify listeners of this cable.
        /// </summary>
        public SchHarnessCableDataObject(ISch_HarnessCable parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
        }
        /// <summary>
        /// Typed view of the base object. It is null when the wrapped object is not an
        /// ISch_HarnessCable, which the library methods rely on through LibraryComponent.
        /// </summary>
        protected ISch_HarnessCable ParentObject
        {
            get { return base.ParentObject as ISch_HarnessCable; }
        }
        public override int ObjectId
        {
            get { return 98; }
        }
        public TRotationBy90 Rotation
        {
            get { return GetRotation(); }
            set { SetRotation(value); }
        }
        public string Designator
        {
            get { return GetDesignator(); }
            set { SetDesignator(value); }
        }
        public string Comment
        {
            get { return GetComment(); }
            set { SetComment(value); }
        }
        public TComponentKind ComponentKind
        {
            get { return GetComponentKind(); }
            set { SetComponentKind(value); }
        }
        private TRotationBy90 GetRotation()
        {
            return ParentObject.GetState_Orientation();
        }
        /// <summary>
        /// Rotation is stored as the cable's orientation. Like the component kind setter, it writes
        /// through CallDomainSetter and then raises a notification.
        /// </summary>
        private void SetRotation(TRotationBy90 newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Orientation(val), newValue);
            OnPropertyChanged("Rotation");
        }
        private string GetDesignator()
        {
            return designator.GetState_Text();
        }
        /// <summary>
        /// Targets the designator parameter rather than the cable itself. The value is cast back to
        /// string inside the lambda; the comment setter does the same.
        /// </summary>
        private void SetDesignator(string newValue)
        {
            WrapAndCallDomainSetter(designator, val => designator.SetState_Text((string)val), newValue);
            OnPropertyChanged("Designator");
        }
        private string GetComment()
        {
            return comment.GetState_Text(); ;
        }
        private void SetComment(string newValue)
        {
            WrapAndCallDomainSetter(comment, val => comment.SetState_Text((string)val), newValue);
            OnPropertyChanged("Comment");
        }
        private TComponentKind GetComponentKind()
        {
            return ParentObject.GetState_ComponentKind();
        }
        private void SetComponentKind(TComponentKind newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_ComponentKind(val), newValue);
            OnPropertyChanged("ComponentKind");
        }
    }
}
