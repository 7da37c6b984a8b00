/*
 * Exposes whether a schematic designator's value is locked, as a bindable property on the
 * parameter data object it extends. The lock follows the owning component found through
 * SchParameterHelper when there is one, and otherwise the designator's own read-only state. Writes
 * run through InvokeDomainMethod and then raise a change notification.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt = Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Data object to support interactive-properties for Designator schematic object.
    /// </summary>
    public class SchDesignatorDataObject : SchParameterDataObject
    {
        #region --- Properties ---

        /// <summary>
        /// Indication if object value is locked.
        /// </summary>
        public override bool ValueIsLocked
        {
            // With a parent component, its designator-locked flag alone decides the result.
            // Without one, a Total or Partial read-only state counts as locked. A null
            // ParentObject makes both comparisons false, so the result is false.
            get
            {
                // Check parent component R/O state.
                Rt.ISch_Component parentComponent = ParentObject == null ? null : SchParameterHelper.GetParentComponent(ParentObject);
                if (parentComponent != null)
                    return parentComponent.GetState_DesignatorLocked();

                // No parent component, check self R/O state.
                return ((ParentObject?.GetState_ReadOnlyState() == Rt.TParameter_ReadOnlyState.eReadOnly_Total) ||
                        (ParentObject?.GetState_ReadOnlyState() == Rt.TParameter_ReadOnlyState.eReadOnly_Partial));
            }
            // Locking sets the component flag and eReadOnly_Total. Unlocking sets
            // eReadOnly_ValueOnly, which the getter reads as unlocked even without a component, so
            // a read after a write agrees in both cases.
            set
            {
                // Change state of parent component.
                InvokeDomainMethod(() =>
                {
                    Rt.ISch_Component parentComponent = ParentObject == null ? null : SchParameterHelper.GetParentComponent(ParentObject);
                    if (parentComponent != null)
                        parentComponent.SetState_DesignatorLocked(value);

                    // Change object R/O state.
                    ParentObject?.SetState_ReadOnlyState(value ? Rt.TParameter_ReadOnlyState.eReadOnly_Total : Rt.TParameter_ReadOnlyState.eReadOnly_ValueOnly);
                });
                // Raised after the domain call so listeners re-read the updated state.
                OnPropertyChanged(nameof(ValueIsLocked));
            }
        }

        #endregion --- Properties ---

        #region --- Construction ---

        public SchDesignatorDataObject() { }

        public SchDesignatorDataObject(Rt.ISch_Designator parentObject, IDataObjectHelper DataObjectHelper)
                      : base(parentObject, DataObjectHelper) { }

        #endregion --- Construction ---

        #region --- Domain ---

        protected Rt.ISch_Designator ParentObject
        {
            // Returns null when the base object is not a designator.
            get { return base.ParentObject as Rt.ISch_Designator; }
        }

        public override int ObjectId
        {
            get { return (int)Rt.TObjectId.eSchDesignator; }
        }

        #endregion --- Domain ---
    }
}
