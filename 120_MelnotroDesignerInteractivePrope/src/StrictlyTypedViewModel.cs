using Melnotro.Designer.InteractiveProperties.DataModel;
using System;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Default data object type is BaseDataObject. Subclasses override it with their own type.
    /// </summary>
    public abstract class StrictlyTypedViewModel : BaseViewModel
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(BaseDataObject);
    }
}
