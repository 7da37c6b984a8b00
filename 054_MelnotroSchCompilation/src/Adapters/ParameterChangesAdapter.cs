using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.SignalCreator.Extensions;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
  /// <summary>
  /// Parameter changes adapter class.
  /// </summary>
  public class ParameterChangesAdapter : IParameterChanges
  {
    /// <summary>
    /// The adapter to adapt the change to.
    /// </summary>
    readonly BaseAdapter adapter;
    /// <summary>
    /// The list of parameters to change.
    /// </summary>
    readonly List<ParameterChangeAdapter> parameterChanges;

    /// <summary>
    /// Creates a new ParameterChangesAdapter instance for the specified object.
    /// </summary>
    /// <param name="adapter">The object for which to create a parameter change adapter.</param>
    public ParameterChangesAdapter(BaseAdapter adapter)
    {
      this.adapter = adapter;
      this.parameterChanges = new List<ParameterChangeAdapter>();
    }

    /// <summary>
    /// Clears this parameter changes adapter.
    /// </summary>
    public void Clear()
    {
      this.parameterChanges.Clear();
    }

    /// <summary>
    /// Adds a change to the end of this parameter changes adapter.
    /// </summary>
    /// <param name="origName">The original name of the parameter to change.</param>
    /// <param name="newName">The new name of the parameter to change,</param>
    /// <param name="newValue">The new value of the parameter to change.</param>
    /// <param name="newExists">Determines whether the new parameter exists.</param>
    /// <param name="enabled">Determines whether the change is enabled.</param>
    /// <param name="visibleOnAdd">Sets the new parameter visibility.</param>
    public void AddChange(string origName, string newName, string newValue, bool newExists, bool enabled, bool visibleOnAdd)
    {
      // Do not bother adding duplications
      if (this.parameterChanges.Any(c => c.GetOrigName().Equals(origName ?? string.Empty, System.StringComparison.OrdinalIgnoreCase)))
      {
        return;
      }

      // A null result means the parameter does not exist yet, which marks this change as an
      // addition.
      ParameterAdapter origParam = this.adapter.DM_GetParameterByName(origName) as ParameterAdapter;
      ParameterChangeAdapter adapter = new ParameterChangeAdapter(origParam);

      // Names and values are stored with null replaced by empty, so the case-insensitive
      // comparisons in the change class never see null here.
      adapter.SetOrigName(origName ?? string.Empty);
      adapter.SetOrigExists(origParam != null);
      if (origParam != null)
      {
        adapter.SetOrigValue(origParam.DM_Value() ?? string.Empty);
        adapter.SetIsSystem(origParam.Parameter.IsSystemParameter());
      }
      else
      {
        // A parameter that does not exist yet is never treated as a system parameter.
        adapter.SetIsSystem(false);
      }
      adapter.SetNewName(newName ?? string.Empty);
      adapter.SetNewValue(newValue ?? string.Empty);
      adapter.SetNewExists(newExists);
      adapter.SetEnabled(enabled);
      adapter.SetVisibleOnAdd(visibleOnAdd);

      this.parameterChanges.Add(adapter);
    }

    /// <summary>
    /// Returns the parameter change for the specified orignal parameter name.
    /// </summary>
    /// <param name="origName">The original parameter name.</param>
    /// <returns>A IParameterChange instance.</returns>
    public IParameterChange ChangeForOrigName(string origName)
    {
      // Returns null when no change matches; a null origName throws because Equals is called on
      // the stored name.
      return this.parameterChanges.FirstOrDefault(c => c.GetOrigName().Equals(origName, System.StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Gets the number of parameter changes.
    /// </summary>
    /// <returns>The number of parameter changes.</returns>
    public int ChangesCount()
    {
      return this.parameterChanges.Count;
    }

    /// <summary>
    /// Geta the parameter change at the specified index.
    /// </summary>
    /// <param name="index">The index of the requested parameter change.</param>
    /// <returns>A IParameterChange instance.</returns>
    public IParameterChange GetChange(int index)
    {
      // Throws for an index outside 0 to ChangesCount() - 1.
      return this.parameterChanges[index];
    }

    /// <summary>
    /// Gets a count of all non null changes.
    /// </summary>
    /// <returns>The number of non null changes.</returns>
    public int NonNullChangesCount()
    {
      // Counts changes whose IsNull is false, whether enabled or not.
      return this.parameterChanges.Count(p => !p.IsNull());
    }
  }
}
