namespace Melnotro.Performance;

/// <summary>
/// The types of parameter values.
/// </summary>
public enum ParameterValueType
{
    /// <summary>
    /// The parameter is String Type.
    /// </summary>
    String = 0,

    /// <summary>
    /// The parameter is Double Type.
    /// </summary>
    Double,

    /// <summary>
    /// The parameter is 64-bit signed integer type.
    /// </summary>
    Integer,

    /// <summary>
    /// The parameter is Boolean Type.
    /// </summary>
    Boolean,
}

/// <summary>
/// The interface of the common parameter value.
/// </summary>
public interface IParameterValue
{
    /// <summary>
    /// Gets the value type.
    /// </summary>
    ParameterValueType ValueType { get; }

    /// <summary>
    /// Gets the string value.
    /// </summary>
    /// <returns>A String Value.</returns>
    string AsString();

    /// <summary>
    /// Gets the double value.
    /// </summary>
    /// <returns>A Double Value.</returns>
    double AsDouble();

    /// <summary>
    /// Gets the integer value.
    /// </summary>
    /// <returns>An Integer Value (64-bit signed integer).</returns>
    long AsInteger();

    /// <summary>
    /// Gets the boolean value.
    /// </summary>
    /// <returns>A Boolean Value.</returns>
    bool AsBoolean();

    /// <summary>
    /// Compares this instance with a specified parameter value.
    /// </summary>
    /// <param name="other">Another parameter value object.</param>
    /// <returns>True if the 'other' value and this are equals.</returns>
    bool IsEqualTo(IParameterValue other);
}
