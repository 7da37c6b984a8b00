using System;
using Melnotro.Sch.SignalCreator.Extensions;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
  /// <summary>
  /// Parameter change adapter class.
  /// </summary>
  public class ParameterChangeAdapter : IParameterChange
  {
    /// <summary>
    /// The parameter to adapt.
    /// </summary>
    readonly ParameterAdapter parameter;
    string originalName;
    bool originalExists;
    string originalValue;
    bool isSystem;
    string newName;
    bool newExists;
    string newValue;
    bool visibleOnAdd;
    bool enabled;

    /// <summary>
    /// Creates a new ParameterChangeAdapter instance with the specified parameter.
    /// </summary>
    /// <param name="parameter">The parameter to adapt.</param>
    public ParameterChangeAdapter(ParameterAdapter parameter)
    {
      this.parameter = parameter;
    }

    /// <summary>
    /// Gets the parameter for this change.
    /// </summary>
    /// <returns>The parameter for this change.</returns>
    public IParameter GetParameter()
    {
      return this.parameter;
    }

    /// <summary>
    /// The original name of this parameter.
    /// </summary>
    /// <returns>The original name of this parameter.</returns>
    public string GetOrigName()
    {
      return this.originalName;
    }

    /// <summary>
    /// Sets the original name of this parameter.
    /// </summary>
    /// <param name="value">The original name of this parameter.</param>
    public void SetOrigName(string value)
    {
      this.originalName = value;
    }

    /// <summary>
    /// Determines whether the original parameter exists.
    /// </summary>
    /// <returns>true if the parameter exists; otherwise false.</returns>
    public bool GetOrigExists()
    {
      return this.originalExists;
    }

    /// <summary>
    /// Sets whether the original parameter exists.
    /// </summary>
    /// <param name="value">true if the parameter exists; otherwise false.</param>
    public void SetOrigExists(bool value)
    {
      this.originalExists = value;
    }

    /// <summary>
    /// Gets the original value for this parameter.
    /// </summary>
    /// <returns>The original parameter value.</returns>
    public string GetOrigValue()
    {
      return this.originalValue;
    }

    /// <summary>
    /// Sets the original value for this parameter.
    /// </summary>
    /// <param name="value">The new parameter value.</param>
    public void SetOrigValue(string value)
    {
      this.originalValue = value;
    }

    /// <summary>
    /// Determines whether the original parameter is a system parameter.
    /// </summary>
    /// <returns>true if the parameter is a system paramete.r; otherwise false.</returns>
    public bool GetIsSystem()
    {
      return this.isSystem;
    }

    /// <summary>
    /// Determines whether the original parameter is a system parameter.
    /// </summary>
    /// <param name="value">true if the parameter is a system paramete.r; otherwise false.</param>
    public void SetIsSystem(bool value)
    {
      this.isSystem = value;
    }

    /// <summary>
    /// Gets the new name of this parameter.
    /// </summary>
    /// <returns>The new parameter name.</returns>
    public string GetNewName()
    {
      return this.newName;
    }


    /// <summary>
    /// Sets the new name of this parameter.
    /// </summary>
    /// <param name="value">The new parameter name.</param>
    public void SetNewName(string value)
    {
      this.newName = value;
    }

    /// <summary>
    /// Determines whether the bew parameter exists.
    /// </summary>
    /// <returns>true if the parameter exists; otherwise false.</returns>
    public bool GetNewExists()
    {
      return this.newExists;
    }

    /// <summary>
    /// Sets whether the new parameter exists.
    /// </summary>
    /// <param name="value">true if the parameter exists; otherwise false.</param>
    public void SetNewExists(bool value)
    {
      this.newExists = value;
    }

    public string GetNewValue()
    {
      return this.newValue;
    }

    public void SetNewValue(string value)
    {
      this.newValue = value;
    }

    public bool GetVisibleOnAdd()
    {
      return this.visibleOnAdd;
    }

    public void SetVisibleOnAdd(bool value)
    {
      this.visibleOnAdd = value;
    }

    public bool GetEnabled()
    {
      return this.enabled;
    }

    public void SetEnabled(bool value)
    {
      this.enabled = value;
    }

    /// <summary>
    /// Restores only existence and value; the new name and the enabled flag are left as they are,
    /// so a rename stays pending after a revert.
    /// </summary>
    public void Revert()
    {
      this.newExists = this.originalExists;
      this.newValue = this.originalValue;
    }

    /// <summary>
    /// A disabled change reports the original value, so callers see the parameter as if the change
    /// were not applied.
    /// </summary>
    public string Value()
    {
      if (!this.enabled)
      {
        return this.originalValue;
      }
      return this.newValue;
    }

    /// <summary>
    /// Determines whether this parameter exists.
    /// </summary>
    /// <returns>true if the parameter exists; otherwise false.</returns>
    public bool Exists()
    {
      if (!this.enabled)
      {
        return this.originalExists;
      }
      return this.newExists;
    }

    /// <summary>
    /// Uses the enabled-aware Exists, so a disabled add never counts as an add; the disabled case
    /// is reported by IsDisabledAdd instead.
    /// </summary>
    public bool IsAdd()
    {
      return Exists() && !this.originalExists;
    }

    public bool IsRemove()
    {
      return !Exists() && this.originalExists;
    }
      
    /// <summary>
    /// Values are compared ignoring case, so changing "10k" to "10K" is not a value change.
    /// Requires the original parameter to exist, so an add never counts here.
    /// </summary>
    public bool IsValueChange()
    {
      return enabled && !string.Equals(this.originalValue, this.newValue, StringComparison.OrdinalIgnoreCase) && this.originalExists;
    }

    /// <summary>
    /// Names are compared ignoring case, so changing only letter case is not a rename.
    /// </summary>
    public bool IsRename()
    {
      return enabled && !string.Equals(this.originalName, this.newName, StringComparison.OrdinalIgnoreCase) && this.originalExists;
    }

    public bool IsDisabledAdd()
    {
      return !enabled && !this.originalExists && this.newExists;
    }

    public bool IsDisabledRemove()
    {
      return !enabled && this.originalExists && !this.newExists;
    }

    /// <summary>
    /// Unlike IsValueChange this does not require the original to exist, so a disabled add with a
    /// non-empty value also matches.
    /// </summary>
    public bool IsDisabledValueChange()
    {
      return !enabled && !string.Equals(this.originalValue, this.newValue, StringComparison.OrdinalIgnoreCase);
    }


    /// <summary>
    /// True when nothing would differ after applying the change; the enabled flag is ignored, so a
    /// disabled change can still be non-null.
    /// </summary>
    public bool IsNull()
    {
      return string.Equals(this.originalName, this.newName, StringComparison.OrdinalIgnoreCase)
             && string.Equals(this.originalValue, this.newValue, StringComparison.OrdinalIgnoreCase)
             && this.originalExists == this.newExists;
    }
  }
}
