/*
 * Four parameter kinds with implicit values counting from zero, so Parameter is 0 and Class is 3.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public enum ParameterType
    {
        Parameter,
        Link,
        Rule,
        Class
    }
}
