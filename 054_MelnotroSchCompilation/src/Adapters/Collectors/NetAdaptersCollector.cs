#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Compilation.Adapters.Comparators;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

using NetItemHarnessEntryAdapter = Melnotro.Sch.Compilation.Adapters.NetItemHarnessEntryAdapter;

#endregion

#nullable enable

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
  public class NetAdaptersCollector
  {
    #region Properties

    private readonly IProjectAdapter projectAdapter;

    private readonly CompiledData compiledData;

    private readonly DocumentBaseAdapter ownerDocument;

    private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider;

    private readonly NetIndexCollector netIndexCollector;

    private IReadOnlyDictionary<Layer3Id, NetItemPinAdapter>? pinAdapters;

    private IReadOnlyDictionary<Layer3Id, NetItemAdapter>? netItemAdapters;

    private IReadOnlyDictionary<Layer3Id, NetItemAdapter>? removedNetItemAdapters;

    private readonly Dictionary<Layer3Id, NetAdapter> netAdapters = new ();

    private readonly Dictionary<HierarchyObjId, Dictionary<Layer3Id, NetAdapter>> schematicHIdToNetsDictionary = new ();

    private readonly Dictionary<Layer3Id, List<NetAdapter>> globalToLocalNetAdapters = new ();

    private readonly List<BusAdapter> busAdapters = new ();

    private readonly Dictionary<HierarchyObjId, List<BusAdapter>> schematicHIdToBusesList = new ();

    private readonly List<HarnessNetAdapter> harnessNetAdapters = new ();

    private readonly Dictionary<HierarchyObjId, List<HarnessNetAdapter>> schematicHIdToHarnessNetsList = new ();

    private readonly Dictionary<HierarchyObjId, List<LineAdapter>> connectionHIdToLines = new ();

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor of <see cref="NetAdaptersCollector"/>.
    /// </summary>
    /// <param name="projectAdapter"><see cref="ProjectAdapter"/> being collector of <see cref="NetAdapter"/>s.</param>
    /// <param name="compiledData"><see cref="CompiledData"/> that will be used during building process.</param>
    /// <param name="ownerDocument">Parent document of processed <see cref="CompiledData"/>.</param>
    /// <param name="documentsProvider">Provider of <see cref="DocumentAdapter"/>s for deviant source documents.</param>
    public NetAdaptersCollector(
      IProjectAdapter projectAdapter,
      CompiledData compiledData,
      DocumentBaseAdapter ownerDocument,
      Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider)
    {
      this.projectAdapter = projectAdapter;
      this.compiledData = compiledData;
      this.ownerDocument = ownerDocument;
      this.documentsProvider = documentsProvider;

      this.netIndexCollector = new NetIndexCollector();
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Returns <see cref="NetAdapter"/> with provided id from the global (document's level) dictionary
    /// of <see cref="NetAdapter"/>s for that <see cref="CompiledData"/>. This implies that <see cref="NetAdapter"/>s of
    /// local nets should not be searched out from here, as there is a difference between global nets with the same id
    /// in different schematic documents in project level.
    /// </summary>
    /// <param name="netAdapterId">Id of requested <see cref="NetAdapter"/>.</param>
    /// <returns></returns>
    public NetAdapter? GetNetAdapter(Layer3Id netAdapterId)
    {
      this.netAdapters.TryGetValue(netAdapterId, out var netAdapter);

      return netAdapter;
    }

    public NetAdapter? GetNetAdapter(Layer3Id netAdapterId, SignalInfo relatedSignal)
    {
      var netAdapter = this.GetNetAdapter(netAdapterId);

      // When the global lookup misses, a local signal's id is looked up again among the nets of
      // its own sheet and hierarchy path, since a local id is unique only within that key. The
      // method returns null when neither lookup finds a net.
      if (netAdapter == null && relatedSignal is LocalSignalInfo localSignal)
      {
        var netSignalHId = new HierarchyObjId(localSignal.SchematicData.Id, localSignal.HierarchyPath);

        if (this.schematicHIdToNetsDictionary.TryGetValue(netSignalHId, out var netAdapters))
        {
          netAdapters.TryGetValue(netAdapterId, out netAdapter);
        }
      }
      
      return netAdapter;
    }

    /// <summary>
    /// Returns collection of <see cref="NetAdapter"/> corresponding to the collection of <see cref="SignalInfo"/> in
    /// the current <see cref="CompiledData"/>, including nets in hierarchy.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyDictionary<Layer3Id, NetAdapter> GetNetAdapters()
    {
      return this.netAdapters;
    }

    /// <summary>
    /// Returns dictionary containing key-item combinations where a key is a schematic <see cref="HierarchyObjId"/>
    /// and item is dictionary containing <see cref="Layer3Id"/> keys and <see cref="NetAdapter"/> values. <see cref="NetAdapter"/>s
    /// collection associated with <see cref="CompiledData"/>s.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyDictionary<HierarchyObjId, Dictionary<Layer3Id, NetAdapter>> GetSchematicHIdToNetsDictionary()
    {
      return this.schematicHIdToNetsDictionary;
    }

    /// <summary>
    /// Returns dictionary containing key-item combinations where a key is a global <see cref="NetAdapter"/> <see cref="Layer3Id"/>
    /// and item is a list of <see cref="NetAdapter"/>s collection.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyDictionary<Layer3Id, List<NetAdapter>> GetGlobalToLocalNetAdapters() => this.globalToLocalNetAdapters;

    /// <summary>
    /// Returns collection of <see cref="BusAdapter"/> corresponding to the collection of <see cref="BusSignalInfo"/> in
    /// the current <see cref="CompiledData"/>.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyList<BusAdapter> GetBusAdapters()
    {
      return this.busAdapters;
    }

    /// <summary>
    /// Returns dictionary containing key-item combinations where a key is a <see cref="HierarchyObjId"/> the tutorial (<see cref="BusSignalInfo"/>) where the collection of <see cref="BusAdapter"/>s is placed in.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyDictionary<HierarchyObjId, List<BusAdapter>> GetSchematicHIdToBusesList() => this.schematicHIdToBusesList;

    /// <summary>
    /// Returns collection of <see cref="HarnessNetAdapter"/> corresponding to the collection of <see cref="HarnessSignalInfo"/> in
    /// the current <see cref="CompiledData"/>.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyList<HarnessNetAdapter> GetHarnessNetAdapters()
    {
      return this.harnessNetAdapters;
    }

    /// <summary>
    /// Returns dictionary containing key-item combinations where a key is a <see cref="HierarchyObjId"/> the tutorial (<see cref="HarnessSignalInfo"/>) where the collection of <see cref="HarnessNetAdapter"/>s is placed in.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyDictionary<HierarchyObjId, List<HarnessNetAdapter>> GetSchematicHIdToHarnessNetsList()
    {
      return this.schematicHIdToHarnessNetsList;
    }

    /// <summary>
    /// Returns dictionary containing key-item combinations where a key is a <see cref="HierarchyObjId"/> of <see cref="ConnectionLink"/> and an item is a list of <see cref="LineAdapter"/>s of the <see cref="ConnectionLink"/> object.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyDictionary<HierarchyObjId, List<LineAdapter>> GetConnectionHIdToLines() => this.connectionHIdToLines;

    /// <summary>
    /// Disposable method. Creates <see cref="NetAdapter"/>s based on CompiledData <see cref="SignalInfo"/>s.
    /// </summary>
    /// <param name="pinAdapters"><see cref="IReadOnlyDictionary{TKey,TValue}"/> of <see cref="NetItemPinAdapter"/>s 
    /// needed for creating <see cref="NetAdapter"/>s for CompiledData <see cref="SignalInfo"/>s.</param>
    /// <param name="netItemAdapters"><see cref="IReadOnlyDictionary{TKey,TValue}"/> of <see cref="NetItemPinAdapter"/>s 
    /// needed for creating <see cref="NetAdapter"/>s for CompiledData <see cref="SignalInfo"/>s.</param>
    /// <param name="removedNetItemAdapters"><see cref="IReadOnlyDictionary{TKey,TValue}"/> of <see cref="NetItemPinAdapter"/>s 
    /// needed for creating <see cref="NetAdapter"/>s for CompiledData <see cref="SignalInfo"/>s.</param>
    public void CollectNetAdapters(IReadOnlyDictionary<Layer3Id, NetItemPinAdapter> pinAdapters,
      IReadOnlyDictionary<Layer3Id, NetItemAdapter> netItemAdapters, IReadOnlyDictionary<Layer3Id, NetItemAdapter> removedNetItemAdapters)

    {
      // These dictionaries must be set before Build runs, because Build dereferences them without
      // checking. Calling this method a second time throws on the first duplicate id added to
      // netAdapters.
      this.pinAdapters = pinAdapters;
      this.netItemAdapters = netItemAdapters;
      this.removedNetItemAdapters = removedNetItemAdapters;

      foreach (var signal in this.compiledData.GetSignals())
      {
        // Build picks the adapter type from the signal's own SignalType, so this check fails when
        // GetSignals yields a signal whose type maps to something other than NetAdapter.
        if (this.Build(signal) is not NetAdapter netAdapter)
        {
          throw new ArgumentException(
            $"Build method that was called for signal with ID = {signal.Id} returned NetBaseAdapter of type other than NetAdapter.");
        }

        // Dictionary.Add throws on a duplicate id, so signals and wide signals must have distinct
        // ids across both loops. Wide nets are stored in the same dictionary as plain nets.
        this.netAdapters.Add(netAdapter.Id, netAdapter);
      }

      foreach (var wideSignal in this.compiledData.GetWideSignals())
      {
        if (this.Build(wideSignal) is not WideNetAdapter wideNetAdapter)
        {
          throw new ArgumentException(
            $"Build method that was called for wideSignal with ID = {wideSignal.Id} returned NetBaseAdapter of type other than WideNetAdapter.");
        }

        this.netAdapters.Add(wideNetAdapter.Id, wideNetAdapter);
      }

      foreach (var busSignal in this.compiledData.GetBusSignals())
      {
        if (this.Build(busSignal) is not BusAdapter busAdapter)
        {
          throw new ArgumentException(
            $"Build method that was called for busSignal with ID = {busSignal.Id} returned NetBaseAdapter of type other than BusAdapter.");
        }

        this.busAdapters.Add(busAdapter);
      }

      foreach (var harnessSignal in this.compiledData.GetHarnessSignals())
      {
        if (this.Build(harnessSignal) is not HarnessNetAdapter harnessNetAdapter)
        {
          throw new ArgumentException(
            $"Build method that was called for harnessSignal with ID = {harnessSignal.Id} returned NetBaseAdapter of type other than HarnessNetAdapter.");
        }
        
        this.harnessNetAdapters.Add(harnessNetAdapter);
      }
      
      // Sorting and indexing run only once every signal kind has been built, because local nets
      // are collected during Build and must exist before they are numbered.
      this.SortCollections();
    }

    #endregion

    #region NetAdapter collection

    /// <summary>
    /// Creates <see cref="NetBaseAdapter"/> based on passed signal base <see cref="SignalInfo"/> object.
    /// </summary>
    /// <param name="signal"><see cref="SignalInfo"/> object needed to build its <see cref="NetBaseAdapter"/> analogue,
    ///   e.g. <see cref="NetAdapter"/> for <see cref="SignalInfo">base signal</see> with relative pins and links.</param>
    /// <returns></returns>
    private NetBaseAdapter Build(SignalInfo signal)
    {
      var netBaseAdapter = this.CreateNetAdapter(signal);

      // Test points count as pins here, so they get linked to the net as well. Every pin the
      // signal reports must already have an adapter, or the whole collection fails.
      foreach (var signalPinInfo in signal.GetPins(withNonConnectionPin: true))
      {
        if (!this.pinAdapters!.TryGetValue(signalPinInfo.Id, out var netItemPinAdapter))
        {
          throw new ArgumentException(
            $"NetItemPinAdapter with ID = {signalPinInfo.Id} & HierarchyPath = {signalPinInfo.HierarchyPath} doesn't exist in ProjectAdapter.");
        }

        // Duplicate pins go into the net's removed items but still receive the owner net and the
        // index provider, just like other pins.
        if (netItemPinAdapter.IsDuplicate == false)
        {
          this.LinkNetWithNetItem(netBaseAdapter, netItemPinAdapter);
        }
        else
        {
          this.LinkNetWithRemovedNetItem(netBaseAdapter, netItemPinAdapter);
        }
        
        // The provider is handed over as a delegate and is not called here, so the indices it
        // returns are the ones SortCollections assigns later.
        netItemPinAdapter.SetNetsIndicesProvider(this.netIndexCollector.GetIndexFor);
      }

      foreach (var signalObjectInfo in signal.Objects)
      {
        var objectType = signalObjectInfo.Type;
        // Object types not listed here fall through and are ignored without error.
        switch (objectType)
        {
          case Rt_Schematic.TObjectId.CONNECTION:
          case Rt_Schematic.TObjectId.LINE:
          case Rt_Schematic.TObjectId.BUS_ENTRY:
            // When the value is not a ConnectionLink, or its schematic cannot be resolved, the
            // object is skipped silently with no error.
            if (signalObjectInfo.Value is ConnectionLink link
                && link.GetSchematic(this.projectAdapter.Schematics) is SchematicData schematic)
            {
              var isInferredFromNetlabelObject = UDMUtils.IsInferredObject(signalObjectInfo);
              var isInferredFromHarnessObject = UDMUtils.IsInferredFromHarness(signalObjectInfo);
              var isInferredWithRepeatObject = signalObjectInfo.RepeatValue.HasValue;

              // This list is rebuilt for every connection object. It holds only the sheet keys
              // that this object created in connectionHIdToLines, so only the first object to
              // reach a sheet's key adds lines under it.
              var addedSchematicIds = new List<HierarchyObjId>();
              var processedSegments = link
                                      .GetSegmentsActive(schematic)
                                      .Where(segment => segment.IsEmpty() == false);

              foreach (var segment in processedSegments)
              {
                var docOwner = segment.OwnerObject;
                var hierarchyObjId = new HierarchyObjId(docOwner.Id, signalObjectInfo.HierarchyPath);
                // Each line gets a fresh id, so building the same signal again yields lines with
                // new ids.
                var lineAdapter = new LineAdapter(Layer3Id.Create(), docOwner, signalObjectInfo.HierarchyPath, segment.GetPoint1(), segment.GetPoint2(),
                  isInferredFromNetlabelObject, isInferredFromHarnessObject, isInferredWithRepeatObject, this.documentsProvider);

                // Every segment is added to the net, inferred ones included. Only the map below
                // excludes inferred lines.
                netBaseAdapter.AddLine(lineAdapter);

                if (!isInferredFromNetlabelObject && !isInferredFromHarnessObject) // we store only owned connections and lines
                {
                  if (!this.connectionHIdToLines.TryGetValue(hierarchyObjId, out var linesList))
                  {
                    this.connectionHIdToLines.Add(hierarchyObjId, linesList = new List<LineAdapter>());
                    addedSchematicIds.Add(hierarchyObjId);
                  }
                  
                  // this condition is needed when we have many connection link each mapped to its signal. This condition ensure
                  // that lines from only one "main" signal are stored in case when connection links overlay each other. This way
                  // each visio connection object from the same schematic sheet will have all overlapping lines.
                  if (addedSchematicIds.Contains(hierarchyObjId))
                  {
                    linesList.Add(lineAdapter);  
                  }
                }
              }
            }
            break;
          case Rt_Schematic.TObjectId.COMPONENT:
            if (this.netItemAdapters!.TryGetValue(signalObjectInfo.Id, out var netItemComponentAdapter))
            {
              this.LinkNetWithNetItem(netBaseAdapter, netItemComponentAdapter);
              netItemComponentAdapter.SetNetsIndicesProvider(this.netIndexCollector.GetIndexFor);
            }
            else
            {
              throw new ArgumentException(
                $"Couldn't find NetItemAdapter for ObjectInfo with ID = {signalObjectInfo.Id} & of type = {signalObjectInfo.Type}.");
            }
            break;
          case Rt_Schematic.TObjectId.PORT:
            if (this.netItemAdapters!.TryGetValue(signalObjectInfo.Id, out var netItemPortAdapter))
            {
              this.LinkNetWithNetItem(netBaseAdapter, netItemPortAdapter);
              netItemPortAdapter.SetNetsIndicesProvider(this.netIndexCollector.GetIndexFor);
            }
            else
            {
              throw new ArgumentException(
                $"Couldn't find NetItemAdapter for ObjectInfo with ID = {signalObjectInfo.Id} & of type = {signalObjectInfo.Type}.");
            }
            break;
          case Rt_Schematic.TObjectId.NETLABEL:
            if (this.netItemAdapters!.TryGetValue(signalObjectInfo.Id, out var netItemNetlabelAdapter))
            {
              this.LinkNetWithNetItem(netBaseAdapter, netItemNetlabelAdapter);
              netItemNetlabelAdapter.SetNetsIndicesProvider(this.netIndexCollector.GetIndexFor);
            }
            else
            {
              throw new ArgumentException(
                $"Couldn't find NetItemAdapter for ObjectInfo with ID = {signalObjectInfo.Id} & of type = {signalObjectInfo.Type}.");
            }
            break;
          case Rt_Schematic.TObjectId.POWER_PORT:
            if (this.netItemAdapters!.TryGetValue(signalObjectInfo.Id, out var netItemPowerPortAdapter))
            {
              this.LinkNetWithNetItem(netBaseAdapter, netItemPowerPortAdapter);
              netItemPowerPortAdapter.SetNetsIndicesProvider(this.netIndexCollector.GetIndexFor);
            }
            else if (this.removedNetItemAdapters!.TryGetValue(signalObjectInfo.Id, out netItemPowerPortAdapter))
            {
              if (signal is LocalSignalInfo || this.ownerDocument is DocumentLogicalAdapter)
              {
                this.LinkNetWithNetItem(netBaseAdapter, netItemPowerPortAdapter);
              }
              else
              {
                this.LinkNetWithRemovedNetItem(netBaseAdapter, netItemPowerPortAdapter);
              }
              netItemPowerPortAdapter.SetNetsIndicesProvider(this.netIndexCollector.GetIndexFor);
            }
            else
            { 
              throw new ArgumentException(
                $"Couldn't find NetItemAdapter for ObjectInfo with ID = {signalObjectInfo.Id} & of type = {signalObjectInfo.Type}.");
            }
            
            break;
          case Rt_Schematic.TObjectId.GENERIC_NO_ERC:
            if (this.netItemAdapters!.TryGetValue(signalObjectInfo.Id, out var netItemGenericNoErcAdapter))
            {
              this.LinkNetWithNetItem(netBaseAdapter, netItemGenericNoErcAdapter);
              netItemGenericNoErcAdapter.SetNetsIndicesProvider(this.netIndexCollector.GetIndexFor);
            }
            else if(this.removedNetItemAdapters!.TryGetValue(signalObjectInfo.Id, out netItemGenericNoErcAdapter))
            {
              if (signal is LocalSignalInfo || this.ownerDocument is DocumentLogicalAdapter)
              {
                this.LinkNetWithNetItem(netBaseAdapter, netItemGenericNoErcAdapter);
              }
              else
              {
                this.LinkNetWithRemovedNetItem(netBaseAdapter, netItemGenericNoErcAdapter);
              }
              netItemGenericNoErcAdapter.SetNetsIndicesProvider(this.netIndexCollector.GetIndexFor);
            }
            else
            {
              throw new ArgumentException(
                $"Couldn't find NetItemAdapter for ObjectInfo with ID = {signalObjectInfo.Id} & of type = {signalObjectInfo.Type}.");
            }
            break;
          case Rt_Schematic.TObjectId.SHEET_ENTRY:
          case Rt_Schematic.TObjectId.SIGNAL_HARNESS:
          case Rt_Schematic.TObjectId.HARNESS_ENTRY:
            // These directive objects must be NetItemDirectiveAdapter instances. They are added as
            // directives and not as items, but the net still becomes their owner.
            if (this.netItemAdapters!.TryGetValue(signalObjectInfo.Id, out var netItemDirectiveAdapter)
                && netItemDirectiveAdapter is NetItemDirectiveAdapter objectAdapter)
            {
              netBaseAdapter.AddDirectiveObject(objectAdapter);
              this.TrySetOwnerNetOfNetItem(objectAdapter, netBaseAdapter);
            }
            else
            {
              throw new ArgumentException(
                $"Couldn't find NetItemAdapter for ObjectInfo with ID = {signalObjectInfo.Id} & of type = {signalObjectInfo.Type}.");
            }
            break;
          case Rt_Schematic.TObjectId.HARNESSENTRY:
            // A HARNESSENTRY object is valid only on a signal that is not a harness. Finding one
            // on a harness signal throws, even when its adapter exists.
            if (signal.GetSignalType() != SignalType.Harness &&
                this.netItemAdapters!.TryGetValue(signalObjectInfo.Id, out var netItemHarnessEntryAdapter) &&
                netItemHarnessEntryAdapter is NetItemHarnessEntryAdapter netHarnessEntryAdapter)
            {
              this.LinkNetWithRemovedHarnessEntry(netBaseAdapter, netHarnessEntryAdapter);
            }
            else
            {
              throw new ArgumentException(
                $"Couldn't find NetItemAdapter for ObjectInfo with ID = {signalObjectInfo.Id} & of type = {signalObjectInfo.Type}.");
            }
            break;
          case Rt_Schematic.TObjectId.SIGNALHARNESSENTRY:
            // A SIGNALHARNESSENTRY object, the reverse case, is valid only on harness signals.
            if (signal.GetSignalType() == SignalType.Harness && 
                this.netItemAdapters!.TryGetValue(signalObjectInfo.Id, out netItemHarnessEntryAdapter) &&
                netItemHarnessEntryAdapter is NetItemHarnessEntryAdapter netHarnessSignalEntryAdapter)
            {
              this.LinkNetWithRemovedHarnessEntry(netBaseAdapter, netHarnessSignalEntryAdapter);
            }
            else
            {
              throw new ArgumentException(
                $"Couldn't find NetItemAdapter for ObjectInfo with ID = {signalObjectInfo.Id} & of type = {signalObjectInfo.Type}.");
            }
            break;
        }
      }

      // Initialization is finished before local signals are built, so the global adapter is
      // complete when the local nets are collected under it.
      netBaseAdapter.FinishInitialization();

      // Collecting local net adapters.
      if (signal is GlobalSignalInfo globalSignal && ownerDocument is not DocumentLogicalAdapter)
      {
        this.CollectLocalNetAdapters(globalSignal.LocalSignals, netBaseAdapter);
      }

      return netBaseAdapter;
    }

    /// <summary>
    /// Creates <see cref="NetBaseAdapter"/> from passed signal base <see cref="SignalInfo"/> object. Returned object has the same
    /// type as signal that was passed in (e.g. <see cref="NetAdapter"/> for <see cref="NetSignalInfo"/>).
    /// </summary>
    /// <param name="signal"><see cref="SignalInfo"/> object needed to build its <see cref="NetBaseAdapter"/> analogue,
    ///   e.g. <see cref="NetAdapter"/> for <see cref="SignalInfo">base signal</see> with relative pins and links.</param>
    /// <returns></returns>
    private NetBaseAdapter CreateNetAdapter(SignalInfo signal) => signal.GetSignalType() switch
    {
      SignalType.Net => new NetAdapter(signal.Id, signal, this.GetOwnerDocument),
      SignalType.SubNet => new SubNetAdapter(
        signal.Id, signal, this.GetOwnerDocument, signal.Context as SubSignalContext, this.GetNetAdapter),
      SignalType.WideNet => new WideNetAdapter(
        signal.Id, signal, this.GetOwnerDocument, signal.Context as WideSignalContext, this.GetNetAdapter),
      SignalType.BusNet => new BusAdapter(
        signal.Id, signal, this.GetOwnerDocument, signal.Context as BusSignalContext, this.GetNetAdapter),
      SignalType.Harness => new HarnessNetAdapter(
        signal.Id, signal, this.GetOwnerDocument, signal.Context as HarnessSignalContext),

      _ => throw new ArgumentOutOfRangeException($"Unhandled value for signal type: {signal.GetSignalType()}")
    };

    /// <summary>
    /// A global signal belongs to the owner document, while a local signal resolves to its own
    /// sheet at its hierarchy path through the provider.
    /// </summary>
    private DocumentBaseAdapter GetOwnerDocument(SignalInfo signal) => signal switch
    {
      GlobalSignalInfo _ => this.ownerDocument,
      LocalSignalInfo localSignal => this.documentsProvider(localSignal.SchematicData.Id, localSignal.HierarchyPath),
      _ => throw new ArgumentOutOfRangeException($"Unhandled value for signal: {signal.GetType()}")
    };

    private void LinkNetWithNetItem(NetBaseAdapter netBaseAdapter, NetItemAdapter netItemAdapter)
    {
      netBaseAdapter.AddItem(netItemAdapter);
      this.TrySetOwnerNetOfNetItem(netItemAdapter, netBaseAdapter);
    }
    private void LinkNetWithRemovedNetItem(NetBaseAdapter netBaseAdapter, NetItemAdapter removedNetItemAdapter)
    {
      netBaseAdapter.AddRemovedItem(removedNetItemAdapter);
      this.TrySetOwnerNetOfNetItem(removedNetItemAdapter, netBaseAdapter);
    }

    private void LinkNetWithRemovedHarnessEntry(NetBaseAdapter netBaseAdapter, NetItemHarnessEntryAdapter removedHarnessEntryAdapter)
    {
      netBaseAdapter.AddRemovedHarnessEntry(removedHarnessEntryAdapter);
      this.TrySetOwnerNetOfNetItem(removedHarnessEntryAdapter, netBaseAdapter);
    }

    private void TrySetOwnerNetOfNetItem(NetItemAdapter netItemAdapter, NetBaseAdapter netBaseAdapter)
    {
      // Only NetAdapter owners are set on items. For a bus the item is still added to the net, but
      // its owner net stays unchanged.
      if (netBaseAdapter is NetAdapter netAdapter)
      {
        netItemAdapter.SetOwnerNet(netAdapter);
      }
    }

    /// <summary>
    /// Collects all local <see cref="NetBaseAdapter"/> <see cref="SignalInfo"/> related 
    /// to global <see cref="NetBaseAdapter"/> <see cref="SignalInfo"/>.
    /// </summary>
    /// <param name="localSignals">Collection of related local <see cref="SignalInfo"/>s.</param>
    /// <param name="globalNetBaseAdapter">Related global <see cref="NetBaseAdapter"/>.</param>
    private void CollectLocalNetAdapters(IEnumerable<LocalSignalInfo> localSignals, NetBaseAdapter globalNetBaseAdapter)
    {
      foreach (var localSignal in localSignals)
      {
        var schematicId = new HierarchyObjId(localSignal.SchematicData.Id, localSignal.HierarchyPath);
        // This call is recursive: Build collects local signals again only for GlobalSignalInfo,
        // and a LocalSignalInfo never reaches that branch. The local adapters built here are kept
        // out of netAdapters and busAdapters and are stored only in the per-sheet maps.
        var netBaseAdapter = this.Build(localSignal);

        if (netBaseAdapter is NetAdapter netAdapter)
        {
          // A harness net is stored per sheet in the harness list, but it is still added to the
          // global-to-local map below, because it is also a NetAdapter.
          if (netAdapter is HarnessNetAdapter harnessNetAdapter)
          {
            if (!this.schematicHIdToHarnessNetsList.TryGetValue(schematicId, out var harnessNetAdaptersList))
            {
              this.schematicHIdToHarnessNetsList.Add(schematicId, harnessNetAdaptersList = new List<HarnessNetAdapter>());
            }
            harnessNetAdaptersList.Add(harnessNetAdapter);
          }
          else
          {
            if (!this.schematicHIdToNetsDictionary.TryGetValue(schematicId, out var netAdaptersDictionary))
            {
              this.schematicHIdToNetsDictionary.Add(schematicId, netAdaptersDictionary = new Dictionary<Layer3Id, NetAdapter>());
            }
            // Add throws if two local signals on the same sheet share an id.
            netAdaptersDictionary.Add(netAdapter.Id, netAdapter);
          }

          // A global signal built as a bus or harness adapter records no global-to-local entry. A
          // wide net does record one, because it is a NetAdapter.
          if (globalNetBaseAdapter is NetAdapter globalNetAdapter)
          {
            if (!this.globalToLocalNetAdapters.TryGetValue(globalNetAdapter.Id, out var localNetAdapters))
            {
              this.globalToLocalNetAdapters.Add(globalNetAdapter.Id, localNetAdapters = new List<NetAdapter>());
            }
            localNetAdapters.Add(netAdapter);
          }
        }
        else if (netBaseAdapter is BusAdapter busAdapter)
        {
          if (!this.schematicHIdToBusesList.TryGetValue(schematicId, out var busAdapterList))
          {
            this.schematicHIdToBusesList.Add(schematicId, busAdapterList = new List<BusAdapter>());
          }
          busAdapterList.Add(busAdapter);
        }
      }
    }

    #endregion

    #region Sorting

    /// <summary>
    /// Sorts all collections that is accessible outside NetAdaptersCollector class.
    /// </summary>
    private void SortCollections()
    {
      var i = 1;
      // Top-level nets get consecutive 1-based indices in comparator order, so a set of 3 nets
      // receives 1, 2 and 3 regardless of the order signals were compiled in. AssignNetIndices
      // runs right after each Index is set, so the net index collector sees indices in that same
      // order.
      var orderedNetAdapters = this.netAdapters.Values.OrderBy(net => net, NetAdaptersComparator.Instance);
      foreach (var netAdapter in orderedNetAdapters)
      {
        netAdapter.Index = i++;
        netAdapter.AssignNetIndices(this.netIndexCollector);
      }

      // To address the case where document owners is not DocumentLogicalAdapter. In this cas the schematicHIdToNetsDictionary is not empty (in case
      // when it sholdn't) and indexes computed in previus loop for all nets in compiled data aren't correct in all aspects.
      if (this.ownerDocument is not DocumentLogicalAdapter)
      {
        i = 1;
        foreach(var documentAdapter in this.projectAdapter.GetDocumentPhysicalAdapters())
        {
          var schematicHid = documentAdapter.GetSchematicHId();
          // Sheets with no local nets are skipped. Local nets stored under a key that no physical
          // document reports are never indexed here.
          if (this.schematicHIdToNetsDictionary.ContainsKey(schematicHid))
          {
            var orderedLocalNetAdapters = this.schematicHIdToNetsDictionary[schematicHid].Values.OrderBy(net => net, NetAdaptersComparator.Instance);
            foreach (var localNetAdapter in orderedLocalNetAdapters)
            {
              localNetAdapter.Index = i++;
              localNetAdapter.AssignNetIndices(this.netIndexCollector);
            }
          }
        }
      }

      
      // Buses and harness nets keep the Index they had before; this pass only reorders them. Only
      // harness nets get AssignNetIndices, and they get it after sorting.
      this.busAdapters.Sort(BusAdapter.Compare);
      foreach (var busSchematicKvp in this.schematicHIdToBusesList)
      {
        busSchematicKvp.Value.Sort(BusAdapter.Compare);
      }

      this.harnessNetAdapters.Sort(HarnessNetAdapter.Compare);
      this.harnessNetAdapters.ForEach(harnessNet => harnessNet.AssignNetIndices(this.netIndexCollector));
      foreach (var harnessSchematicKvp in this.schematicHIdToHarnessNetsList)
      {
        harnessSchematicKvp.Value.Sort(HarnessNetAdapter.Compare);
        harnessSchematicKvp.Value.ForEach(schHarnessNet => schHarnessNet.AssignNetIndices(this.netIndexCollector));
      }
    }
    
    #endregion
  }
}
