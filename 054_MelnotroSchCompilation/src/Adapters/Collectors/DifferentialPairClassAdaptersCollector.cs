/*
 * Builds differential pair classes from net parameters, but only when manual net classes are
 * enabled in the project class options. For every differential pair in the flattened document, the
 * parameters of its positive net and then of its negative net are scanned. Each parameter named
 * DifferentialPairClassName, in any case, supplies class names. The pair is added to each named
 * class, and a class is created the first time its name appears. With the option off, the result
 * is empty.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters.Collectors;

public class DifferentialPairClassAdaptersCollector : ObjectClassAdaptersCollector
{
  private readonly DocumentFlattenedAdapter documentFlattenedAdapter;

  private readonly ProjectClassGenOptions classGenOptions;

  public DifferentialPairClassAdaptersCollector(DocumentFlattenedAdapter documentFlattenedAdapter)
  {
    this.documentFlattenedAdapter = documentFlattenedAdapter;
    this.classGenOptions = documentFlattenedAdapter.Project.ProjectOptions.ClassGenOptions;
  }

  public IReadOnlyList<DifferentialPairClassAdapter> CollectDifferentialPairClassAdapters()
  {
    List<DifferentialPairClassAdapter> diffPairClasses = new List<DifferentialPairClassAdapter>();
    if (this.classGenOptions.NetClassManualEnabled)
    {
      foreach (IDifferentialPair differentialPair in UDMUtils.GetObjects<IDifferentialPair>(this.documentFlattenedAdapter.DM_DifferentialPairCount(), i => this.documentFlattenedAdapter.DM_DifferentialPairs(i)))
      {
        // Both nets are scanned independently. A class named on both nets of a pair therefore has
        // AddDifferentialPair called twice for that pair.
        this.CollectDifferentialPairClassAdaptersFromNet(differentialPair.DM_PositiveNet(), differentialPair, diffPairClasses);
        this.CollectDifferentialPairClassAdaptersFromNet(differentialPair.DM_NegativeNet(), differentialPair, diffPairClasses);
      }
    }
    this.SortObjectClassAdapters<DifferentialPairClassAdapter>(diffPairClasses);
    return diffPairClasses;
  }

  private void CollectDifferentialPairClassAdaptersFromNet(
    INet net,
    IDifferentialPair diffPair,
    List<DifferentialPairClassAdapter> diffPairClasses)
  {
    // If a pair lacks one of its nets, only the other net's parameters contribute.
    if (net == null)
      return;
    foreach (IParameter parameter in UDMUtils.GetObjects<IParameter>(net.DM_ParameterCount(), new Func<int, IParameter>(net.DM_Parameters)))
      this.CollectDifferentialPairClassAdaptersFromParameter(parameter, diffPair, diffPairClasses);
  }

  private void CollectDifferentialPairClassAdaptersFromParameter(
    IParameter parameter,
    IDifferentialPair diffPair,
    List<DifferentialPairClassAdapter> diffPairClasses)
  {
    if (!"DifferentialPairClassName".Equals(parameter.DM_Name(), StringComparison.OrdinalIgnoreCase))
      return;
    foreach (string className in CreateClassNameList(parameter.DM_Value()))
      this.GetOrCreateDifferentialPairClassAdapter(className, diffPairClasses).AddDifferentialPair((object) diffPair as DifferentialPairAdapter, diffPair.DM_Name());
  }

  private DifferentialPairClassAdapter GetOrCreateDifferentialPairClassAdapter(
    string diffPairClassName,
    List<DifferentialPairClassAdapter> diffPairClasses)
  {
    // Names match case-insensitively, so "HS" and "hs" resolve to one class, which keeps the
    // spelling seen first.
    DifferentialPairClassAdapter diffPairClass = diffPairClasses.Find(diffPairClassItem => string.Equals(diffPairClassItem.Name, diffPairClassName, StringComparison.OrdinalIgnoreCase));
    if (diffPairClass == null)
    {
      diffPairClass = new DifferentialPairClassAdapter(Layer3Id.Create(), diffPairClassName, this.documentFlattenedAdapter);
      diffPairClasses.Add(diffPairClass);
    }
    return diffPairClass;
  }
}
