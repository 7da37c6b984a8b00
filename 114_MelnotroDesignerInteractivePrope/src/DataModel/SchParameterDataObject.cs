using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a parameter text placed on a sheet, shown by its location; the
    /// designator derives from it.
    /// </summary>
    public class SchParameterDataObject : SchComplexTextDataObject
    {
        public SchParameterDataObject() { }

        public SchParameterDataObject(ISch_Parameter parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        protected new ISch_Parameter ParentObject => base.ParentObject as ISch_Parameter;

        public override int ObjectId => (int)TObjectId.eParameter;

        /// <summary>Whether the value may not be edited: a locked value stays read-only, an unlocked one editable.</summary>
        public virtual bool ValueIsLocked
        {
            get => ParentObject.GetState_ValueIsReadOnly();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_ReadOnlyState(val
                    ? TParameter_ReadOnlyState.eParameter_ValueIsReadOnly
                    : TParameter_ReadOnlyState.eParameter_EditIsEnabled), value);
                OnPropertyChanged();
            }
        }
    }
}
