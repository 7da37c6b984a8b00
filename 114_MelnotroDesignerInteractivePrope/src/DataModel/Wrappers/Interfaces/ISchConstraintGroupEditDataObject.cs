using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.Interfaces
{
    /// <summary>
    /// Group edit of constraint parameters that belong to one owner parameter set.
    /// </summary>
    public interface ISchConstraintGroupEditDataObject : IWrapperGroupEditDataObject<IConstraintParameter>
    {
        /// <summary>
        /// Parameter set that owns the edited constraints.
        /// </summary>
        ISch_ParameterSet OwnerParameterSet { get;}

        /// <summary>
        /// Gets the visibility for the specific constraint
        /// </summary>
        /// <param name="constraintParameterWrapper">ConstraintParameter wrapper</param>
        bool GetConstraintObjectVisibility(IConstraintParameter constraintParameterWrapper);

        /// <summary>
        /// Updates the visibility setting for the object.  A value of false also implies that all related Text objects become visible as well.
        /// </summary>
        /// <param name="constraintParameterWrapper">ConstraintParameter wrapper</param>
        /// /// <param name="isVisible">Flag defines whether the constraint object will be visible or not</param>
        void SetConstraintObjectVisibility(IConstraintParameter constraintParameterWrapper, bool isVisible);

        /// <summary>
        /// Sets the name of the constraint class related to the constraint MM wraper
        /// </summary>
        /// <param name="constraintParameterWrapper">ConstraintParameter wrapper</param>
        /// <param name="newClassName">New ConstraintClassName value</param>
        bool SetConstraintClassName(IConstraintParameter constraintParameterWrapper, string newClassName);
    }
}
