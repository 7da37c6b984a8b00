/*
 * Builds a group-edit collection of constraint parameters from a set of data objects, optionally
 * tied to a view model. It adds an edit flag and a data scope string, which the shown code only
 * stores and returns.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Edp.Classes.Utils;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class ConstraintParameterWrapperCollection : SchViewModelWrapperGroupEditCollection<IConstraintParameter>
    {
        public bool CanEditConstrainParameters { get; set; }
        public string DataScope { get; set; }
        public ConstraintParameterWrapperCollection(IEnumerable<IDataObject> dataObjects)
            : base(dataObjects)
        {

        }
        public ConstraintParameterWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel)
            : base(dataObjects, viewModel)
        {

        }
    }
}
