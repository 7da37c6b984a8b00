using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_Workspace;
namespace Melnotro.Sch.Compilation.Adapters
{
  /// <summary>
  /// Parameter adapter for design parameters.
  /// </summary>
  public class PartParameterAdapter : ParameterAdapter
  {
    /// <summary>
    /// Shared empty result, so parameters without varied values do not each allocate a list.
    /// </summary>
    private static readonly IReadOnlyList<VariedValueItemAdapter> EmptyVariedValueItems = new List<VariedValueItemAdapter>();

    private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider;
    private readonly Lazy<IReadOnlyList<VariedValueItemAdapter>> variedValueItems;

    /// <summary>
    /// Gets the part owning this parameter.
    /// </summary>
    protected PartAdapter OwnerObject => base.OwnerObject as PartAdapter;

    /// <summary>
    /// Creates a new PartParameterAdapter instance with the specified data.
    /// </summary>
    /// <param name="id">The id of this parameter.</param>
    /// <param name="parameter">The parameter information..</param>
    /// <param name="ownerObject">The owner part.</param>
    /// <param name="ownerDocumentProvider">The owner document provider.</param>
    public PartParameterAdapter(Layer3Id id, ParameterInfo parameter, PartAdapter ownerObject, Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider) : base(id, parameter, ownerObject, null)
    {
      this.ownerDocumentProvider = ownerDocumentProvider;

      // Variant infos are computed when the parameter is accessed for the first time - in some situations (while searching for a matching parameter)
      // only a small amount of parameter get accessed
      this.variedValueItems = new Lazy<IReadOnlyList<VariedValueItemAdapter>>(this.CollectVariedValueItems);
    }

    /// <summary>
    /// Sorts by variant name and then by value with ordinal comparison, so two parameters with the
    /// same varied values list them at the same indices. For example ("B","1"), ("A","2") becomes
    /// ("A","2"), ("B","1").
    /// </summary>
    private IReadOnlyList<VariedValueItemAdapter> CollectVariedValueItems()
    {
      // VariedValues is ordered unspecified
      var varValues = this.Parameter.VariedValues;
      if (varValues.Count == 0)
      {
        return EmptyVariedValueItems;
      }

      var res = new List<VariedValueItemAdapter>();
      foreach (var (item1, item2) in varValues.OrderBy(varValue => varValue.Item1, StringComparer.Ordinal).ThenBy(varValue => varValue.Item2, StringComparer.Ordinal))
      {
        res.Add(new VariedValueItemAdapter(item1, item2));
      }
      return res;
    }

    /// <inheritdoc />
    public override IDocument DM_OwnerDocument()
    {
      var partInfo = this.OwnerObject.PartInfo;
      // The part's schematic id and hierarchy path select the owning document.
      return this.ownerDocumentProvider(partInfo.Part.GetSchematicId(), partInfo.HierarchyPath);
    }

    /// <inheritdoc />
    public override IVariedValueItem DM_VariedValueItems(int index)
    {
      // Throws for an index outside 0 to DM_VariedValueItemCount() - 1; the first call builds the
      // sorted list.
      return this.variedValueItems.Value[index];
    }

    /// <inheritdoc />
    public override int DM_VariedValueItemCount()
    {
      return this.variedValueItems.Value.Count;
    }

    /// <inheritdoc />
    public override bool DM_AreVariedValuesEqual(IParameter other)
    {
      // Assumes the other parameter also returns its items in a matching order; otherwise equal
      // sets with a different order compare unequal.
      var res = true;
      var varValueCount = this.variedValueItems.Value.Count;
      if (varValueCount != other.DM_VariedValueItemCount())
      {
        res = false;
      }
      else
      {
        // Index-based comparison. Varied values are guaranteed to be ordered.
        // We can't use Enumerable.SequenceEqual since it does not feature the necessary comparer functions.
        for (var i = 0; i < varValueCount; i++)
        {
          var varValue = this.variedValueItems.Value[i];
          var otherVarValue = other.DM_VariedValueItems(i);
          // Variant names are compared ignoring case while values are compared by exact case, and
          // null counts the same as empty in both.
          if (!StringUtils.EqualsConsideringNullsAndEmptyValuesAsEqual(varValue.DM_VariantName(), otherVarValue.DM_VariantName(), StringComparison.OrdinalIgnoreCase)
              || !StringUtils.EqualsConsideringNullsAndEmptyValuesAsEqual(varValue.DM_VariedValue(), otherVarValue.DM_VariedValue(), StringComparison.Ordinal))
          {
            res = false;
            break;
          }
        }
      }
      return res;
    }
  }
}
