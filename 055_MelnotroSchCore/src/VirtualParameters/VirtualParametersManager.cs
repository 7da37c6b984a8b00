/*
 * Attaches text-and-colour labels to parts, pins and nets found by physical name, and keeps them
 * across document reloads. Each set call records the label in a dictionary keyed by the object's
 * Layer2Id. When the object's schematic owner can hold a label, the call also applies it there and
 * tracks that owner in a set. The show methods toggle the hidden flag and repaint. DocumentOpen
 * replays the dictionary onto a newly opened schematic, while DocumentClose and ProcessObjects
 * only drop owners from the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.DesignUtils;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Sch.Core.VirtualParameters
{
  public class VirtualParametersManager : IVirtualParametersManager
  {
    /// <summary>
    /// Owners that currently carry a label. The set keeps an owner from appearing twice when it is
    /// labelled again, and it drives ClearVirtualParameters and the all-objects branches of the
    /// show methods.
    /// </summary>
    private readonly HashSet<ISchVirtualParametersContainer> virtualParametersContainers =
      new HashSet<ISchVirtualParametersContainer>();

    /// <summary>
    /// Label data by object id. It is kept when documents close, so DocumentOpen can reapply it.
    /// </summary>
    private readonly Dictionary<Layer2Id, VirtualParameterInfo> virtualParametersInfo =
      new Dictionary<Layer2Id, VirtualParameterInfo>();

    private readonly Func<IGetObjectsByPhysicalName> objectsByPhysicalNameProvider;
    private readonly Func<Layer2Id, CoreObject> dataProvider;


    public VirtualParametersManager(Func<IGetObjectsByPhysicalName> objectsByPhysicalNameProvider, Func<Layer2Id, CoreObject> dataProvider)
    {
      this.objectsByPhysicalNameProvider = objectsByPhysicalNameProvider;
      this.dataProvider = dataProvider;
    }

    /// <summary>
    /// The Add methods call the Set methods with isHidden false, so the label is added or
    /// overwritten as visible.
    /// </summary>
    public void AddComponentVirtualParameter(string physicalName, string text, uint color)
    {
      SetComponentVirtualParameter(physicalName, text, color, false);
    }

    public void AddNetVirtualParameter(string physicalName, string text, uint color)
    {
      SetNetVirtualParameter(physicalName, text, color, false);
    }

    public void AddPinVirtualParameter(string physicalName, string text, uint color)
    {
      SetPinVirtualParameter(physicalName, text, color, false);
    }

    public void SetComponentVirtualParameter(string physicalName, string text, uint color, bool isHidden)
    {
      foreach (var part in FindComponentByPhysicalName(physicalName))
      {
        AddOrSetVirtualParameterInfo(part.Id, text, color, isHidden);
        AddOrSetCoreObjectVirtualParameter(part, text, color, isHidden);
      }
    }

    public void SetNetVirtualParameter(string physicalName, string text, uint color, bool isHidden)
    {
      // One physical name can map to several connection links, and each link is labelled on the id
      // chosen by FindConnectionForVirtualParameter. The dictionary entry is written even when
      // that id does not resolve to an object with schematic data.
      foreach (var connectionLink in objectsByPhysicalNameProvider().GetConnectionLinksByPhysicalName(physicalName))
      {
        var coreId = FindConnectionForVirtualParameter(connectionLink);

        AddOrSetVirtualParameterInfo(coreId, text, color, isHidden);

        if (dataProvider(coreId) is IHasSchData coreObject)
          AddOrSetCoreObjectVirtualParameter(coreObject, text, color, isHidden);
      }
    }

    public void SetPinVirtualParameter(string physicalName, string text, uint color, bool isHidden)
    {
      // A name such as "U1-3" splits into "U1" and "3". A name with no hyphen, or with two such as
      // "U1-A-3", gives a token count other than two and changes nothing.
      var token = physicalName.Split('-');
      if (token.Length != 2)
        return;

      foreach (var part in FindComponentByPhysicalName(token[0]))
      {
        // The designator match ignores case, and only the first matching pin of each part is
        // labelled.
        var pin = part.GetPins(false).FirstOrDefault(p =>
          p.Designator.Equals(token[1], System.StringComparison.OrdinalIgnoreCase));

        if (pin != null)
        {
          AddOrSetVirtualParameterInfo(pin.Id, text, color, isHidden);
          AddOrSetCoreObjectVirtualParameter(pin, text, color, isHidden);
        }
      }
    }

    public void ClearVirtualParameters()
    {
      foreach (var virtualParametersContainer in virtualParametersContainers)
      {
        virtualParametersContainer.ClearVirtualParameter();
        GraphicallyInvalidate(virtualParametersContainer);
      }

      virtualParametersContainers.Clear();
      virtualParametersInfo.Clear();
    }

    public void ShowComponentsVirtualParameters(bool show, string physicalName)
    {
      // With a name, only the owners of the named parts are toggled and their dictionary entries
      // updated. With a null or empty name, every tracked component is toggled, and an entry is
      // updated when its id resolves to a Part whose owner is tracked.
      if (!string.IsNullOrEmpty(physicalName))
      {
        foreach (var part in FindComponentByPhysicalName(physicalName))
        {
          if (part.GetSchData().GetOwner() is ISchVirtualParametersContainer virtualParametersContainer)
          {
            virtualParametersContainer.GetVirtualParameter()?.SetState_IsHidden(!show);
            if (virtualParametersInfo.TryGetValue(part.Id, out var vpInfo))
              vpInfo.IsHidden = !show;
            GraphicallyInvalidate(virtualParametersContainer);
          }
        }
      }
      else
      {
        foreach (var component in virtualParametersContainers.OfType<SchComponent>())
        {
          component.GetVirtualParameter()?.SetState_IsHidden(!show);
          GraphicallyInvalidate(component);
        }

        foreach (var pair in virtualParametersInfo)
          if (dataProvider(pair.Key) is Part part && virtualParametersContainers.Contains(part.GetSchData().GetOwner() as ISchVirtualParametersContainer))
            pair.Value.IsHidden = !show;
      }
    }

    public void ShowPinsVirtualParameters(bool show, string physicalName)
    {
      if (!string.IsNullOrEmpty(physicalName))
      {
        var token = physicalName.Split('-');
        // This also rejects an empty designator, so "U1-" does nothing here.
        if (token.Length == 2 && !string.IsNullOrEmpty(token[1]))
        {
          foreach (var part in FindComponentByPhysicalName(token[0]))
          {
            // The pin is found by designator on the component that owns the part, using the
            // current-mode lookup.
            if (part.GetSchData().GetOwner() is SchComponent schComponent &&
                schComponent.GetState_PinByDesignator_ForCurrentMode(token[1]) is
                  ISchVirtualParametersContainer virtualParametersContainer)
            {
              // This named-pin path calls GraphicallyInvalidate, like the all-pins branch.
              virtualParametersContainer.GetVirtualParameter()?.SetState_IsHidden(!show);
              GraphicallyInvalidate(virtualParametersContainer);
            }
          }
        }
      }
      else
      {
        foreach (var pin in virtualParametersContainers.OfType<SchPin>())
        {
          pin.GetVirtualParameter()?.SetState_IsHidden(!show);
          GraphicallyInvalidate(pin);
        }
      }
    }

    public void ShowNetsVirtualParameters(bool show, string physicalName)
    {
      if (!string.IsNullOrEmpty(physicalName))
      {
        foreach (var connectionLink in objectsByPhysicalNameProvider().GetConnectionLinksByPhysicalName(physicalName))
        {
          var coreId = FindConnectionForVirtualParameter(connectionLink);

          if (dataProvider(coreId) is IHasSchData coreObject)
          {
            if (coreObject.GetSchData().GetOwner() is ISchVirtualParametersContainer virtualParametersContainer)
            {
              virtualParametersContainer.GetVirtualParameter()?.SetState_IsHidden(!show);
              GraphicallyInvalidate(virtualParametersContainer);
            }
          }
        }
      }
      else
      {
        foreach (var wire in virtualParametersContainers.OfType<SchWire>())
        {
          wire.GetVirtualParameter()?.SetState_IsHidden(!show);
          GraphicallyInvalidate(wire);
        }
      }
    }

    public void DocumentOpen(SchematicData schematicData)
    {
      // Only objects with a dictionary entry are touched. Their stored text, colour and hidden
      // flag are reapplied, and their owners are tracked again.
      foreach (var coreObject in schematicData.GetCoreObjects())
      {
        if (coreObject is IHasSchData data &&
            virtualParametersInfo.TryGetValue(coreObject.Id, out var vpInfo))
        {
          AddOrSetCoreObjectVirtualParameter(data, vpInfo.Text, vpInfo.Color, vpInfo.IsHidden);
        }
      }
    }

    public void DocumentClose(string documentPath)
    {
      // Matches the owner document name without regard to case. Dictionary entries stay, which
      // lets DocumentOpen restore the labels later.
      virtualParametersContainers.RemoveWhere(virtualParametersContainer =>
        string.Equals((virtualParametersContainer as IGraphicalObject)?.GetOwnerDocumentExt().GetState_DocumentName(), documentPath, System.StringComparison.OrdinalIgnoreCase));
    }

    public void ProcessObjects(ProcessAction process)
    {
      // Deleted objects only leave the tracked set; their dictionary entries remain.
      foreach (var dataObject in process.Deleted)
      {
        if (dataObject.GetOwner() is ISchVirtualParametersContainer virtualParametersContainer &&
            virtualParametersContainers.Contains(virtualParametersContainer))
        {
          virtualParametersContainers.Remove(virtualParametersContainer);
        }
      }
    }

    private void AddOrSetCoreObjectVirtualParameter(
      IHasSchData coreObject, string text, uint color, bool isHidden)
    {
      // Labels live on the schematic owner, not on the core object. An object whose owner cannot
      // hold a label is skipped, although its caller has already written the dictionary entry.
      var owner = coreObject.GetSchData().GetOwner();

      if (owner is ISchVirtualParametersContainer virtualParametersContainer)
      {
        virtualParametersContainer.AddOrModifyVirtualParameter(owner, text, color, isHidden);

        virtualParametersContainers.Add(virtualParametersContainer);

        GraphicallyInvalidate(virtualParametersContainer);
      }
    }

    private void GraphicallyInvalidate(ISchVirtualParametersContainer virtualParametersContainer)
    {
      (virtualParametersContainer as IGraphicalObject)?.GraphicallyInvalidate();
    }

    private IEnumerable<Part> FindComponentByPhysicalName(string physicalName)
    {
      foreach (var part in objectsByPhysicalNameProvider().GetPartsByPhysicalName(physicalName))
        yield return part;
    }

    private Layer2Id FindConnectionForVirtualParameter(ConnectionLink connectionLink)
    {
      // A link made only of empty connections is labelled on a connected pin, if that id resolves
      // to a Pin. Any other link is labelled on the connection with the longest single segment.
      // Layer2Id.Empty comes back when neither case gives an id.
      var connections = connectionLink.GetConnections(dataProvider);

      if (connectionLink.ContainsOnlyEmptyConnections(dataProvider))
      {
        var pinId = GetConnectedPinId(connections);

        if (dataProvider(pinId) is Pin)
          return pinId;
      }
      else
      {
        return GetLongestConnectionId(connections);
      }

      return Layer2Id.Empty;
    }

    private Layer2Id GetConnectedPinId(IEnumerable<Connection> connections)
    {
      foreach (var connection in connections)
      {
        foreach (var junction in connection.GetJunctions())
        {
          // Takes the first junction pin id, in connection and junction order, that is set and for
          // which IsNextId is false.
          if (junction.PinId != Layer2Id.Empty && !junction.PinId.IsNextId())
            return junction.PinId;
        }
      }

      return Layer2Id.Empty;
    }

    /// <summary>
    /// Picks the connection that owns the longest single segment, measured as the distance between
    /// the segment's two junctions. For example, connection A with segments of 3 and 4 and
    /// connection B with one segment of 5 gives B. An equal later segment does not replace an
    /// earlier one, and when every segment has length 0 the result is Layer2Id.Empty.
    /// </summary>
    private Layer2Id GetLongestConnectionId(IEnumerable<Connection> connections)
    {
      Layer2Id connWithMostSegm = Layer2Id.Empty;
      double maxSegmentLen = 0;
      foreach (var conn in connections)
      {
        foreach (var segment in conn.GetSegments(false))
        {
          var j1 = segment.GetJunction1().Location;
          var j1Loc = new TLocation { X = j1.X, Y = j1.Y };
          var j2 = segment.GetJunction2().Location;
          var j2Loc = new TLocation { X = j2.X, Y = j2.Y };

          var curDist = GeomUtils.CalculateDistance(j1Loc, j2Loc);
          if (curDist > maxSegmentLen)
          {
            connWithMostSegm = conn.Id;
            maxSegmentLen = curDist;
          }
        }
      }

      return connWithMostSegm;
    }

    private void AddOrSetVirtualParameterInfo(Layer2Id id, string text, uint color, bool isHidden)
    {
      // Existing entries are changed in place, so the dictionary holds at most one entry per id.
      if (virtualParametersInfo.TryGetValue(id, out var vpInfo))
      {
        vpInfo.Text = text;
        vpInfo.Color = color;
        vpInfo.IsHidden = isHidden;
      }
      else
      {
        virtualParametersInfo.Add(id,
          new VirtualParameterInfo { Text = text, Color = color, IsHidden = isHidden });
      }
    }
  }
}
