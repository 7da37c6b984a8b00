using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a parameter text placed on a sheet, shown by its location; the
    /// designator derives from it.
    /// </summary>
    public class SchParameterDataObject : SchComplexTextDataObject, INavigableDataObject
    {
        public SchParameterDataObject() { }

        public SchParameterDataObject(ISch_Parameter parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        protected new ISch_Parameter ParentObject => base.ParentObject as ISch_Parameter;

        public override int ObjectId => (int)TObjectId.eParameter;

        public ISchDocument CurrentDocument => Document as ISchDocument;

        public IGraphicalObject WrappedGraphicalObject => ParentObject as IGraphicalObject;

        /// <summary>The object the parameter belongs to, such as its component.</summary>
        public IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as IGraphicalObject;

        /// <summary>
        /// A cross-reference parameter ("CrossRef", as SchParameterWrapperBuilder names it) is kept
        /// by the program while automatic cross references are on.
        /// </summary>
        public bool IsAutomaticParameter =>
            string.Equals(ParentObject?.GetState_Name(), "CrossRef", StringComparison.OrdinalIgnoreCase)
            && SchFeaturesHelper.IsAutomaticCrossReferencesEnabled();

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
