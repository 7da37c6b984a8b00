/*
 * Presents one custom scope expression as a row, reading its name and expression text from the
 * wrapped scope data on each access.
 */
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers
{
    public class CustomExpressionWrapper : BaseWrapper<ExpressionScopeData>, ICustomExpressionWrapper
    {
        public CustomExpressionWrapper(ExpressionScopeData expression)
            : base(expression)
        {
        }

        public string Name => WrappedObject.Name;

        public string Expression => WrappedObject.Expression;
    }
}
