/*
 * Turns each differential pair description held by the compiled data into a pair adapter and
 * returns the pairs after the inherited sort. The nets of the pair's positive and negative signals
 * are attached by looking up each signal's id through the supplied net provider. If the compiled
 * data or its pair collector is null, the result is an empty list.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters.Collectors;

public class DifferentialPairAdaptersCollector : ObjectClassAdaptersCollector
{
  private readonly DocumentBaseAdapter documentBaseAdapter;

  private readonly CompiledData compiledData;

  private readonly System.Func<Layer3Id, NetAdapter> netsProvider;

  public DifferentialPairAdaptersCollector(
    DocumentBaseAdapter documentBaseAdapter,
    CompiledData compiledData,
    System.Func<Layer3Id, NetAdapter> netsProvider)
  {
    this.documentBaseAdapter = documentBaseAdapter;
    this.compiledData = compiledData;
    this.netsProvider = netsProvider;
  }

  public IReadOnlyList<DifferentialPairAdapter> CollectDifferentialPairAdapters()
  {
    void AddNetToDifferentialPair(DifferentialPairInfoSignal signal, DifferentialPairAdapter differentialPair)
    {
      // A missing signal, or one whose id the provider cannot resolve, is skipped. The pair is
      // still added to the result, so it may end up with one net or none.
      if (signal == null)
        return;
      NetAdapter netAdapter = this.netsProvider(signal.Info.Id);
      if (netAdapter == null)
        return;
      differentialPair.AddNet(netAdapter, signal.Info.FullNameInfo.FullName, signal.Type);
    }

    List<DifferentialPairAdapter> adapters = new List<DifferentialPairAdapter>();
    DifferentialPairInfosCollector pairInfosCollector = this.compiledData?.GetDifferentialPairInfosCollector();
    if (pairInfosCollector != null)
    {
      foreach (DifferentialPairInfo differentialPairInfo in pairInfosCollector.GetDifferentialPairInfos())
      {
        DifferentialPairAdapter differentialPair = new DifferentialPairAdapter(Layer3Id.Create(), differentialPairInfo.Name, this.documentBaseAdapter, differentialPairInfo);
        // The positive net is added before the negative one, each with its full name and signal
        // type.
        AddNetToDifferentialPair(differentialPairInfo.PositiveSignal, differentialPair);
        AddNetToDifferentialPair(differentialPairInfo.NegativeSignal, differentialPair);
        adapters.Add(differentialPair);
      }
    }
    this.SortObjectClassAdapters<DifferentialPairAdapter>(adapters);
    return adapters;
  }
}
