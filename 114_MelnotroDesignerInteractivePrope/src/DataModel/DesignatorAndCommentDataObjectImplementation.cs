using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Provides access to the <see cref="ISch_HarnessDesignatorAndCommentOwner.GetState_SchDesignator"/> and <see cref="ISch_HarnessDesignatorAndCommentOwner.GetState_SchComment"/>
    /// properties of a hosted <see cref="ISch_HarnessDesignatorAndCommentOwner"/> instance.
    /// </summary>
    public sealed class DesignatorAndCommentDataObjectImplementation
    {
        /// <summary>
        /// The lock setter writes both the owner and the designator parameter. The other setters
        /// write only the parameter.
        /// </summary>
        private readonly SchGraphicalObjectDataObject dataObject;
        private readonly ISch_HarnessDesignatorAndCommentOwner designatorOwner;
        private readonly Action<String> onPropertyChanged;
        private readonly ISch_Parameter designator;
        private readonly ISch_Parameter comment;

        /// <summary>
        /// Gets the hosted Harness Designator text's Interactive Properties object.
        /// </summary>
        public ISch_Parameter Designator => designator;

        /// <summary>
        /// Gets the hosted Harness Comment text's Interactive Properties object.
        /// </summary>
        public ISch_Parameter Comment => comment;

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignatorAndCommentDataObjectImplementation"/> class.
        /// </summary>
        /// <param name="dataObject">The data object that owns "Designator" and "Comment" sub-objects.</param>
        /// <param name="designatorOwner">The object hosting the "Designator" and "Comment" properties.</param>
        /// <param name="onPropertyChanged">An action that should be called to notify host about changes to "Designator" or "Comment" sub-objects.</param>
        public DesignatorAndCommentDataObjectImplementation(
            SchGraphicalObjectDataObject dataObject,
            ISch_HarnessDesignatorAndCommentOwner designatorOwner,
            Action<String> onPropertyChanged)
        {
            this.dataObject = dataObject;
            this.designatorOwner = designatorOwner;
            this.onPropertyChanged = onPropertyChanged;

            // Both sub-objects are fetched once, here. Without an owner both stay null, and the
            // fields are never re-read afterwards.
            this.designator = this.designatorOwner?.GetState_SchDesignator();
            this.comment = this.designatorOwner?.GetState_SchComment();
        }

        /// <summary>
        /// Returns parameter object by name.
        /// </summary>
        public SCHInterfaces.IGraphicalObject GetParameterByName(String parameterName)
        {
            // Names match regardless of case, so "designator" resolves too. Any other name, or a
            // parameter that is not an IGraphicalObject, returns null.
            if (String.Equals(parameterName, nameof(Designator), StringComparison.OrdinalIgnoreCase))
                return designator as SCHInterfaces.IGraphicalObject;

            if (String.Equals(parameterName, nameof(Comment), StringComparison.OrdinalIgnoreCase))
                return comment as SCHInterfaces.IGraphicalObject;

            return null;
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether "Designator" sub-object is visible or hidden.
        /// </summary>
        /// <inheritdoc cref="ISch_HarnessDesignatorAndCommentOwner.GetState_DesignatorVisible"/>
        /// <inheritdoc cref="ISch_Parameter.SetState_IsHidden" path="/param[@name='value']"/>
        public Boolean DesignatorVisible
        {
            // Visibility is stored as the inverse hidden flag, so true here means IsHidden is
            // false.
            get => !this.designator.GetState_IsHidden();
            set
            {
                // The change goes through CallDomainSetter so it is recorded as an undoable edit.
                // The host is notified only afterwards, when the new state can already be read
                // back.
                this.dataObject.CallDomainSetter(
                    val =>
                    {
                        this.designator.SetState_IsHidden(!val);
                    }, value);

                this.onPropertyChanged(nameof(DesignatorVisible));
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether designator is locked and the "Designator" sub-object becomes read-only.
        /// </summary>
        /// <inheritdoc cref="ISch_HarnessDesignatorAndCommentOwner.GetState_DesignatorLocked"/>
        /// <inheritdoc cref="ISch_HarnessDesignatorAndCommentOwner.SetState_DesignatorLocked" path="/param[@name='Value']"/>
        public Boolean DesignatorLocked
        {
            // Without an owner the designator reads as unlocked.
            get => this.designatorOwner?.GetState_DesignatorLocked() ?? false;
            set
            {
                // With no owner there is nothing to lock, so the value is dropped and no
                // notification is raised.
                if (this.designatorOwner is null)
                    return;

                // The owner's lock flag and the designator's read-only state are set inside one
                // call, so they form a single edit and stay in step.
                this.dataObject.InvokeDomainMethod(
                    () =>
                    {
                        this.designatorOwner.SetState_DesignatorLocked(value);
                        // Locking maps to ValueIsReadOnly and unlocking to EditIsEnabled.
                        this.designator.SetState_ReadOnlyState(value ? TParameter_ReadOnlyState.eParameter_ValueIsReadOnly : TParameter_ReadOnlyState.eParameter_EditIsEnabled);
                    });

                this.onPropertyChanged(nameof(DesignatorLocked));
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether "Comment" sub-object is visible or hidden.
        /// </summary>
        /// <inheritdoc cref="ISch_HarnessDesignatorAndCommentOwner.GetState_CommentVisible"/>
        /// <inheritdoc cref="ISch_Parameter.SetState_IsHidden" path="/param[@name='value']"/>
        public Boolean CommentVisible
        {
            get => !this.comment.GetState_IsHidden();
            set
            {
                this.dataObject.CallDomainSetter(
                    val =>
                    {
                        this.comment.SetState_IsHidden(!val);
                    }, value);

                this.onPropertyChanged(nameof(CommentVisible));
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether "Comment" sub-object is locked and becomes read-only.
        /// </summary>
        /// <inheritdoc cref="ISch_HarnessDesignatorAndCommentOwner.GetState_CommentLocked"/>
        /// <inheritdoc cref="ISch_HarnessDesignatorAndCommentOwner.SetState_CommentLocked" path="/param[@name='Value']"/>
        public Boolean CommentLocked
        {
            // The comment's lock is its own read-only flag. Nothing is read from or written to the
            // owner.
            get => this.comment.GetState_ValueIsReadOnly();
            set
            {
                this.dataObject.InvokeDomainMethod(
                    () => this.comment.SetState_ReadOnlyState(value ? TParameter_ReadOnlyState.eParameter_ValueIsReadOnly : TParameter_ReadOnlyState.eParameter_EditIsEnabled));

                this.onPropertyChanged(nameof(CommentLocked));
            }
        }
    }
}
