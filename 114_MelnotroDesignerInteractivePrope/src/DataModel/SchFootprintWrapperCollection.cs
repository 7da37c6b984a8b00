/*
 * Builds a group-edit collection of footprints from a set of data objects and adds nothing to its
 * base collection.
 */
using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchFootprintWrapperCollection : SchViewModelWrapperGroupEditCollection<ISchFootprint>
    {
        public SchFootprintWrapperCollection(IEnumerable<IDataObject> dataObjects)
            : base(dataObjects)
        {
        }
    }
}
