namespace Melnotro.Performance;

using System;

/// <summary>
/// Common parameters. It can be used in exporter/importer.
/// </summary>
[CLSCompliant(false)]
public interface IParameters
{
    /// <summary>
    /// Gets the number parameters in the collection.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Gets a parameter value given a parameter name.
    /// </summary>
    /// <param name="key">A parameter name.</param>
    /// <param name="value">A parameter value if found in the parameter list.</param>
    /// <returns>A boolean value that means if the value was found in the parameter list.</returns>
    bool TryGetValue(string key, out IParameterValue value);

    /// <summary>
    /// Checks if a parameter name exist in the parameter list.
    /// </summary>
    /// <param name="key">A parameter name.</param>
    /// <returns>True if the parameter name exists in the parameter list.</returns>
    bool ContainsKey(string key);

    /// <summary>
    /// Gets a parameter name by index into the parameter list.
    /// </summary>
    /// <param name="index">An index of the parameter.</param>
    /// <returns>A parameter name.</returns>
    string GetKey(int index);

    /// <summary>
    /// Gets a parameter value by index into the parameter list.
    /// </summary>
    /// <param name="index">An index of the parameter.</param>
    /// <returns>A parameter value.</returns>
    IParameterValue GetValue(int index);

    /// <summary>
    /// Clears the list.
    /// </summary>
    void Clear();

    /// <summary>
    /// Sets the string value in the parameter list.
    /// </summary>
    /// <param name="key">A string parameter name.</param>
    /// <param name="value">The string value.</param>
    void SetStringValue(string key, string value);

    /// <summary>
    /// Sets the double value in the parameter list.
    /// </summary>
    /// <param name="key">A double parameter name.</param>
    /// <param name="value">The double value.</param>
    void SetDoubleValue(string key, double value);

    /// <summary>
    /// Sets the integer 64-bit signed value in the parameter list.
    /// </summary>
    /// <param name="key">An integer parameter name.</param>
    /// <param name="value">The integer value.</param>
    void SetIntegerValue(string key, long value);

    /// <summary>
    /// Sets the boolean value in the parameter list.
    /// </summary>
    /// <param name="key">A boolean parameter name.</param>
    /// <param name="value">The boolean value.</param>
    void SetBooleanValue(string key, bool value);

    /// <summary>
    /// Gets the string value given a parameter name.
    /// </summary>
    /// <param name="key">A string parameter name.</param>
    /// <returns>A string parameter value.</returns>
    string GetStringValue(string key);

    /// <summary>
    /// Gets the double value given a parameter name.
    /// </summary>
    /// <param name="key">A double parameter name.</param>
    /// <returns>A double parameter value.</returns>
    double GetDoubleValue(string key);

    /// <summary>
    /// Gets the integer 64-bit signed value given a parameter name.
    /// </summary>
    /// <param name="key">An integer parameter name.</param>
    /// <returns>An integer parameter value.</returns>
    long GetIntegerValue(string key);

    /// <summary>
    /// Gets the boolean value given a parameter name.
    /// </summary>
    /// <param name="key">A boolean parameter name.</param>
    /// <returns>A boolean parameter value.</returns>
    bool GetBooleanValue(string key);

    /// <summary>
    /// Export all DebugParameters to a XML.
    /// </summary>
    /// <returns>An XML string.</returns>
    string GetAsXml();

    /// <summary>
    /// Load all DebugParameters from a XML.
    /// </summary>
    /// <param name="value">An XML string.</param>
    void SetFromXml(string value);

    /// <summary>
    /// Compares this instance with a specified parameter list value.
    /// </summary>
    /// <param name="other">Another parameter list object.</param>
    /// <returns>True if the 'other' value and this are equals.</returns>
    bool IsEqualTo(IParameters other);
}
