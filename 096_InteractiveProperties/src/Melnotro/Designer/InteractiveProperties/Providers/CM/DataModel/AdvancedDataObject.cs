/*
 * Exposes the document's custom scope expressions as wrapped rows and passes the page's scope
 * commands straight to the entity.
 */
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel
{
    /// <summary>
    /// The advanced page: the document's custom scope expressions.
    /// </summary>
    public class AdvancedDataObject : BaseCmDataObject
    {
        public AdvancedDataObject(IConstraintsManagerEntity parentObject)
            : base(parentObject)
        {
        }

        /// <summary>
        /// Each read asks the entity again and builds new wrappers, so the array shows the document
        /// at that moment and holds no state of its own.
        /// </summary>
        public ICustomExpressionWrapper[] Expressions =>
            ParentObject.GetCustomExpressions().Select(expression => new CustomExpressionWrapper(expression)).ToArray<ICustomExpressionWrapper>();

        public void OpenCustomScopesManager() => ParentObject.OpenCustomScopesManager();

        public void ImportCustomScopes() => ParentObject.ImportCustomScopes();

        public void ExportCustomScopes() => ParentObject.ExportCustomScopes();
    }
}
