using System;
using System.Collections.Generic;
using InteractiveProperties.Providers.VM.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.Views
{
    /// <summary>
    /// The Groups properties of the variant manager's selection; the behaviour shows the option and
    /// component parts only while they are available.
    /// </summary>
    public class GroupsViewModel : StrictlyTypedViewModel
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(GroupsDataObject);

        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new[] { typeof(GroupsBehavior) };

        public bool IsOptionAvailable => (bool?)GetDataObjectPropertyValue(nameof(IsOptionAvailable)) ?? false;

        public bool IsComponentAvailable => (bool?)GetDataObjectPropertyValue(nameof(IsComponentAvailable)) ?? false;
    }
}
