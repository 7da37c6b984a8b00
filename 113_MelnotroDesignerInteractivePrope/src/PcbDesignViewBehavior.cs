/*
 * Makes the DocumentPath row of a PCB design view editable only while Source equals
 * SpecifyDocument. SetInitialState and every Source change request a fresh enabled state for that
 * row.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbDesignViewBehavior : BaseBehavior
    {
        public PcbDesignViewBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case "DocumentPath":
                    var value = this.GetPropertyValue<PcbDesignViewSource>("Source");
                    return value == PcbDesignViewSource.SpecifyDocument;
                default:
                    // Every other row is enabled without consulting the base class.
                    return true;
            }
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "Source":
                    UpdatePropertyEnabled("DocumentPath");
                    break;
            }
        }

        public override void SetInitialState()
        {
            // Reuses the Source handler so the DocumentPath row starts in the right state.
            UpdateDependentProperties("Source");
        }
    }
}
