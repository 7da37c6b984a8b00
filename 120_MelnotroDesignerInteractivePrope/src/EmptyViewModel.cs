/*
 * Placeholder view model that reports zero objects, EmptyDataObject as its data type and IsEmpty
 * as always true.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using System;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class EmptyViewModel : StrictlyTypedViewModel, IEmptyViewModel
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(EmptyDataObject);

        [ViewGeneratorIgnore]
        public override int ObjectCount => 0;

        [ViewGeneratorIgnore]
        public bool IsEmpty => true;
    }
}
