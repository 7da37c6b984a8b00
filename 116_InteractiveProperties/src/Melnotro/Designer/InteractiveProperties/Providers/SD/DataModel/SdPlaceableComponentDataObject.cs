/*
 * Extends the parametrized data object with a placeable component's comment text, its entries and
 * its vault linkage. The comment works like the base class's designator: a linked property source
 * is fetched once from the parent and cached, and X, Y and autoposition edits are rebuilt from the
 * whole CommentPosition. The vault and library strings come from the component's schematic
 * component on every read, and Source reports Vault or Project from the vault GUID.
 * UpdateToVaultItemRevision re-points the component and refreshes its entries inside one
 * InvokeDomainMethod call.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Services;
using Melnotro.Edp.Classes.Vault;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public class SdPlaceableComponentDataObject : SdParametrizedDataObject, IVaultItemRevision
    {
        /// <summary>
        /// Cached after the first non-null GetComment result; a null result is asked for again on
        /// the next read.
        /// </summary>
        private Rt_SystemDesign.ILinkedPropertySource commentSource;
        /// <summary>
        /// Built once from the comment source's font and reused afterwards.
        /// </summary>
        private SdFontWrapper commentFont;

        #region Comment & Entries

        public Rt_SystemDesign.ILinkedPropertySource CommentSource => commentSource ??=
            ParentObject?.GetComment();

        /// <summary>
        /// A new collection is built on each read from the parent's current entries.
        /// </summary>
        public ViewModelWrapperCollection<SdEntryWrapper> Entries => GetEntries();

        private ViewModelWrapperCollection<SdEntryWrapper> GetEntries()
        {
            // This object is passed as the collection's only owner.
            var collection = new ViewModelWrapperCollection<SdEntryWrapper>(new[] { this });
            // With no parent, or a parent that is not a placeable component, the
            // CollectionHelper.Empty result is used instead.
            var entries = ParentObject?.GetEntries() ?? CollectionHelper.Empty<Rt_SystemDesign.IDrawingObjectEntry>();
            foreach (var entry in entries)
            {
                var wrapper = new SdEntryWrapper(entry);
                collection.Add(wrapper);
            }
            return collection;
        }

        public double CommentPositionX
        {
            get => CommentPosition.X;
            set
            {
                // Only a changed X goes further. Example: X is 5, so assigning 5 does nothing.
                // Assigning 8 builds a new position from the current one with positionX 8, stores
                // it through CommentPosition (raising CommentPosition changed), then raises
                // CommentPositionX changed.
                if (CommentPosition.X != value)
                {
                    CommentPosition = PositionService.GetChangedPosition(CommentPosition, positionX: value);
                    OnPropertyChanged(nameof(CommentPositionX));
                }
            }
        }

        public double CommentPositionY
        {
            get => CommentPosition.Y;
            set
            {
                if (CommentPosition.Y != value)
                {
                    CommentPosition = PositionService.GetChangedPosition(CommentPosition, positionY: value);
                    OnPropertyChanged(nameof(CommentPositionY));
                }
            }
        }

        public bool CommentAutoposition
        {
            get => CommentPosition.Autoposition;
            set
            {
                // Only the autoposition flag is passed on, following the same pattern as the X and
                // Y setters above.
                if (CommentPosition.Autoposition != value)
                {
                    CommentPosition = PositionService.GetChangedPosition(CommentPosition, autoposition: value);
                    OnPropertyChanged(nameof(CommentAutoposition));
                }
            }
        }

        public SdFontWrapper CommentFont
        {
            get
            {
                // A missing comment source yields null, which is not cached, so a later read can
                // still create the wrapper.
                if (CommentSource is null) return null;
                return commentFont ??= new SdFontWrapper(CommentSource.GetPrimitiveFont());
            }
        }
        #endregion
        
        /// <summary>
        /// Each vault and library string asks the parent for its schematic component on every read,
        /// and returns null when that call returns null.
        /// </summary>
        public string VaultGUID => ParentObject.GetSchComponent()?.GetState_VaultGUID();

        public string RevisionGUID => ParentObject.GetSchComponent()?.GetState_RevisionGUID();

        public string ItemGUID => ParentObject.GetSchComponent()?.GetState_ItemGUID();

        public string LibraryIdentifier => ParentObject.GetSchComponent()?.GetState_LibraryIdentifier();

        public string LibraryPath => ParentObject.GetSchComponent()?.GetState_LibraryPath();

        public string SourceLibraryName => ParentObject.GetSchComponent()?.GetState_SourceLibraryName();

        public string DesignItemId => ParentObject.GetSchComponent()?.GetState_DesignItemId();

        public string DatabaseTableName => ParentObject.GetSchComponent()?.GetState_DatabaseTableName();

        public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
        {
            // Both steps run inside one InvokeDomainMethod call. The schematic component is first
            // pointed at the given vault, item and revision, and only afterwards are the parent's
            // entries updated.
            InvokeDomainMethod(
                () =>
                {
                    VaultUtils.UpdateToVaultItemRevision(ParentObject.GetSchComponent(), updateData.VaultGuid,
                        updateData.ItemGuid, updateData.RevisionGuid, updateData.RevisionHrid, updateData.VaultHrid);
                    ParentObject.UpdateEntries();
                });
        }

        public void ValidateLink()
        {
            // Delegates straight to the schematic component, outside InvokeDomainMethod.
            ParentObject.GetSchComponent().ValidateLink();
        }

        public ComponentSource Source
        {
            get
            {
                // A non-empty VaultGUID means Vault. A null or empty one means Project, including
                // when there is no schematic component.
                if (!string.IsNullOrEmpty(VaultGUID))
                    return ComponentSource.Vault;
                return ComponentSource.Project;
            }
            set
            {
                ParentObject.GetSchComponent().SetState_DesignItemId("");
                ParentObject.GetSchComponent().SetState_SourceLibraryName("");
            }
        }

        #region Constructors

        public SdPlaceableComponentDataObject()
            : base()
        {
        }

        /// <summary>
        /// Accepts only a placeable component parent, which the ParentObject cast below relies on.
        /// </summary>
        public SdPlaceableComponentDataObject(Rt_SystemDesign.IPlaceableComponentDrawingObject parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Hides the base's ParentObject with a placeable-component view; the as cast makes any
        /// other parent read as null.
        /// </summary>
        protected Rt_SystemDesign.IPlaceableComponentDrawingObject ParentObject => base.ParentObject as Rt_SystemDesign.IPlaceableComponentDrawingObject;

        /// <summary>
        /// Fixed identifier this class reports to the base.
        /// </summary>
        public override int ObjectId => 17;

        public string Comment
        {
            get => GetComment();
            set => SetComment(value);
        }

        public bool CommentVisible
        {
            get => GetCommentVisible();
            set => SetCommentVisible(value);
        }

        public Rt_SystemDesign.FontStyle CommentFontStyle
        {
            get => GetCommentFontStyle();
            set => SetCommentFontStyle(value);
        }

        public Rt_SystemDesign.Position CommentPosition
        {
            get => GetCommentPosition();
            set => SetCommentPosition(value);
        }

        public bool CommentLockPropertyValue
        {
            get => GetCommentLockPropertyValue();
            set => SetCommentLockPropertyValue(value);
        }

        /// <summary>
        /// Unlike the designator, the comment also exposes whether its property name is shown.
        /// </summary>
        public bool CommentShowPropertyName
        {
            get => GetCommentShowPropertyName();
            set => SetCommentShowPropertyName(value);
        }

        #endregion
        #region Getters and Setters

        private string GetComment()
        {
            return CommentSource.GetValue();
        }

        private void SetComment(string newValue)
        {
            // As with the designator, the write goes through CallDomainSetter, and PropertyChanged
            // is raised afterwards even if the value did not change.
            base.CallDomainSetter(val => CommentSource.SetValue(val), newValue);
            OnPropertyChanged(nameof(Comment));
        }

        private bool GetCommentVisible()
        {
            return CommentSource.GetVisible();
        }

        private void SetCommentVisible(bool newValue)
        {
            base.CallDomainSetter(val => CommentSource.SetVisible(val), newValue);
            OnPropertyChanged(nameof(CommentVisible));
        }

        private Rt_SystemDesign.FontStyle GetCommentFontStyle()
        {
            return CommentSource.GetFontStyle();
        }

        private void SetCommentFontStyle(Rt_SystemDesign.FontStyle newValue)
        {
            base.CallDomainSetter(val => CommentSource.SetFontStyle(val), newValue);
            OnPropertyChanged(nameof(CommentFontStyle));
        }

        private Rt_SystemDesign.Position GetCommentPosition()
        {
            return CommentSource.GetPosition();
        }

        private void SetCommentPosition(Rt_SystemDesign.Position newValue)
        {
            // Setting the whole position raises only CommentPosition; the X, Y and autoposition
            // setters add their own notification after calling this.
            base.CallDomainSetter(val => CommentSource.SetPosition(val), newValue);
            OnPropertyChanged(nameof(CommentPosition));
        }

        private bool GetCommentLockPropertyValue()
        {
            return CommentSource.GetLockPropertyValue();
        }

        private void SetCommentLockPropertyValue(bool newValue)
        {
            base.CallDomainSetter(val => CommentSource.SetLockPropertyValue(val), newValue);
            OnPropertyChanged(nameof(CommentLockPropertyValue));
        }

        private bool GetCommentShowPropertyName()
        {
            return CommentSource.GetShowPropertyName();
        }

        private void SetCommentShowPropertyName(bool newValue)
        {
            base.CallDomainSetter(val => CommentSource.SetShowPropertyName(val), newValue);
            OnPropertyChanged(nameof(CommentShowPropertyName));
        }

        #endregion
    }
}
