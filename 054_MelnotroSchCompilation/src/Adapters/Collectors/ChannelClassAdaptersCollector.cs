/*
 * Builds one channel class for each logical schematic that has more than one physical copy in the
 * flattened design. Each class lists every physical copy of that schematic under the copy's room
 * name. The classes are returned after the inherited sort.
 */
using System.Collections.Generic;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters.Collectors;

public class ChannelClassAdaptersCollector : ObjectClassAdaptersCollector
{
  private readonly DocumentFlattenedAdapter documentFlattenedAdapter;

  public ChannelClassAdaptersCollector(DocumentFlattenedAdapter documentFlattenedAdapter)
  {
    this.documentFlattenedAdapter = documentFlattenedAdapter;
  }

  public IReadOnlyList<ChannelClassAdapter> CollectChannelClassAdapters()
  {
    List<ChannelClassAdapter> adapters = new List<ChannelClassAdapter>();
    foreach (DocumentLogicalAdapter documentLogicalAdapter in this.documentFlattenedAdapter.Project.GetDocumentLogicalAdapters())
    {
      // A count of one or zero produces no class. A schematic placed three times yields one class
      // with three members.
      if (documentLogicalAdapter.DM_PhysicalDocumentCount() > 1)
      {
        ChannelClassAdapter channelClassAdapter = new ChannelClassAdapter(Layer3Id.Create(), documentLogicalAdapter.Schematic.GetName(), this.documentFlattenedAdapter);
        foreach (DocumentPhysicalAdapter physicalAdapter in documentLogicalAdapter.GetDocumentPhysicalAdapters())
          channelClassAdapter.AddDocumentPhysical(physicalAdapter, physicalAdapter.DM_PhysicalRoomName());
        adapters.Add(channelClassAdapter);
      }
    }
    this.SortObjectClassAdapters<ChannelClassAdapter>(adapters);
    return adapters;
  }
}
