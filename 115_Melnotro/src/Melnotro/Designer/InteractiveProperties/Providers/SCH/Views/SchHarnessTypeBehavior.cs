/*
 * Keeps the harness type field read-only while the harness type is inferred. The field is
 * refreshed whenever the inferred flag changes and once when the panel opens.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchHarnessTypeBehavior : SchBaseBehavior
    {
        public SchHarnessTypeBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Does not call the base implementation, so block-object restrictions are not applied.
        /// Without a HarnessTypeInferred property the field stays enabled; when present, its value
        /// is unboxed directly to bool.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            if (propertyName == "HarnessType")
            {
                var isInferredProp = ViewModel.GetPropertyByName("HarnessTypeInferred");

                if (isInferredProp is not null)
                {
                    return !(bool)isInferredProp.Value;
                }
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == "HarnessTypeInferred")
            {
                UpdatePropertyEnabled("HarnessType");
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties("HarnessTypeInferred");
        }
    }
}
