using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;

namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel
{
    /// <summary>
    /// The technology options page of a constraints document.
    /// </summary>
    public class ConstraintSetDataObject : BaseCmDataObject
    {
        public ConstraintSetDataObject(IConstraintsManagerEntity parentObject)
            : base(parentObject)
        {
        }
    }
}
