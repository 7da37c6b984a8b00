/*
 * Contract for a value that holds an expression string and yields an untyped result from Compute.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts.Common;

public interface ISmartNumericValue
{
    object Compute();

    void SetNumericParam(object oldValue);

    string Expression { get; set; }
    
    bool IsCalculated { get; }
    
    bool IsDependsOnProperty { get; set; }
}
