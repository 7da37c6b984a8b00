using System;
using System.Collections.Generic;
using InteractiveProperties.Providers.VM.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.Views
{
    /// <summary>
    /// The Variants properties of the variant manager's selection; the behaviour shows each part
    /// only while the variant, component or variant component is available.
    /// </summary>
    public class VariantsViewModel : StrictlyTypedViewModel
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(VariantsDataObject);

        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new[] { typeof(VariantsBehavior) };

        public bool IsVariantComponentAvailable => (bool?)GetDataObjectPropertyValue(nameof(IsVariantComponentAvailable)) ?? false;

        public bool IsVariantAvailable => (bool?)GetDataObjectPropertyValue(nameof(IsVariantAvailable)) ?? false;

        public bool IsComponentAvailable => (bool?)GetDataObjectPropertyValue(nameof(IsComponentAvailable)) ?? false;
    }
}
