/*
 * Parameter entry that also records the parameter's value as text.
 */
namespace Melnotro.Comparison.Serialization
{
    public class ParameterChangedObject : ChangedObject
    {
        public string Value { get; set; }
    }
}
