/*
 * Gathers component classes from two sources into one list and returns it after the inherited
 * sort. First, each distinct physical document that owns at least one of the given components gets
 * an automatic class, if its document options allow it. That class holds the document's
 * non-inferred components and, optionally, a room scoped to the class. Then, if manual classes are
 * enabled in the project class options, each non-inferred component is added to every class named
 * by its part info or by its ClassName parameters. A named class is reused on a case-insensitive
 * name match, otherwise created. Both steps write into the same list, so a manual name can match
 * an automatic class.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Data.Project.Interfaces;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters.Collectors;

public class ComponentClassAdaptersCollector : ObjectClassAdaptersCollector
{
  private readonly DocumentFlattenedAdapter documentFlattenedAdapter;

  private readonly IReadOnlyList<ComponentAdapter> componentAdapters;

  private readonly ProjectOptions projectOptions;

  private readonly ProjectClassGenOptions classGenOptions;

  public ComponentClassAdaptersCollector(
    DocumentFlattenedAdapter documentFlattenedAdapter,
    IReadOnlyList<ComponentAdapter> componentAdapters)
  {
    this.documentFlattenedAdapter = documentFlattenedAdapter;
    this.componentAdapters = componentAdapters;
    this.projectOptions = documentFlattenedAdapter.Project.ProjectOptions;
    this.classGenOptions = this.projectOptions.ClassGenOptions;
  }

  public IReadOnlyList<ComponentClassAdapter> CollectComponentClassAdapters()
  {
    List<ComponentClassAdapter> adapters = new List<ComponentClassAdapter>();
    // The set ensures that each owner document is visited once and so yields at most one automatic
    // class, however many components it owns.
    HashSet<DocumentPhysicalAdapter> documentPhysicalAdapterSet = new HashSet<DocumentPhysicalAdapter>();
    foreach (ComponentAdapter componentAdapter in this.componentAdapters)
      documentPhysicalAdapterSet.Add(componentAdapter.GetOwnerDocumentPhysical());
    foreach (DocumentPhysicalAdapter ownerPhysicalAdapter in documentPhysicalAdapterSet)
    {
      // Options are looked up by the owner document's full path, so each physical document can
      // switch automatic classes on or off on its own.
      IDocumentOptions documentOptions = this.projectOptions.DocumentsOptions.GetOrDefault(ownerPhysicalAdapter.DM_FullPath());
      if (documentOptions.CompClassAutoEnabled)
      {
        List<ComponentAdapter> componentAdapterList = new List<ComponentAdapter>();
        // All components are rescanned for each document. With D documents and N components this
        // makes D×N owner comparisons.
        foreach (ComponentAdapter componentAdapter in this.componentAdapters)
        {
          if (componentAdapter.GetOwnerDocumentPhysical() == ownerPhysicalAdapter)
            componentAdapterList.Add(componentAdapter);
        }
        ComponentClassAdapter componentClass = this.CreateClassFromDocumentAndComponentList(ownerPhysicalAdapter, componentAdapterList, documentOptions);
        if (componentClass != null)
          adapters.Add(componentClass);
      }
    }
    if (this.classGenOptions.CompClassManualEnabled)
      this.BuildManualCompClasses(adapters);
    this.SortObjectClassAdapters<ComponentClassAdapter>(adapters);
    return adapters;
  }

  private ComponentClassAdapter CreateClassFromDocumentAndComponentList(
    DocumentPhysicalAdapter physicalDocument,
    List<ComponentAdapter> components,
    IDocumentOptions documentOptions)
  {
    // The document's room name is preferred. If it is empty, the file name without its extension
    // is used, so "Power.SchDoc" gives the class name "Power".
    string name = physicalDocument.DM_PhysicalRoomName();
    if (string.IsNullOrEmpty(name))
      name = PathHelper.GetFileNameWithoutExtension(physicalDocument.DM_FileName());
    ComponentClassAdapter componentClass = new ComponentClassAdapter(Layer3Id.Create(), name, physicalDocument);
    foreach (ComponentAdapter component in components)
    {
      // Inferred components are skipped. A document whose components are all inferred still yields
      // a class, but with no members.
      if (!component.DM_IsInferredObject())
        componentClass.AddComponent(component, component.DM_PhysicalDesignator());
    }
    if (documentOptions.CompClassAutoRoomEnabled)
    {
      RoomAdapter roomAdapter = new RoomAdapter(Layer3Id.Create(), componentClass, physicalDocument);
      roomAdapter.SetRoomName(name);
      // The room scope selects the members of the class with the same name, for example
      // InComponentClass('Power').
      roomAdapter.SetScope1Expression($"InComponentClass('{name}')");
      componentClass.Room = roomAdapter;
    }
    return componentClass;
  }

  private void BuildManualCompClasses(List<ComponentClassAdapter> componentClassAdapters)
  {
    foreach (ComponentAdapter componentAdapter in this.componentAdapters)
    {
      if (!componentAdapter.DM_IsInferredObject())
      {
        // Class names come first from the part info, then from every parameter named ClassName in
        // any case. AddComponent is called once for each occurrence, so a class named in both
        // places receives the component twice.
        this.AddComponentToGivenManualCompClasses(componentAdapter, componentAdapter.PartInfo.GetComponentClasses(), componentClassAdapters);
        int parameterCount = componentAdapter.DM_ParameterCount();
        for (int i = 0; i < parameterCount; ++i)
        {
          IParameter parameter = componentAdapter.DM_Parameters(i);
          if ("ClassName".Equals(parameter.DM_Name(), StringComparison.OrdinalIgnoreCase))
            this.AddComponentToGivenManualCompClasses(componentAdapter, CreateClassNameList(parameter.DM_Value()), componentClassAdapters);
        }
      }
    }
  }

  private void AddComponentToGivenManualCompClasses(
    ComponentAdapter component,
    IEnumerable<string> compClassesNames,
    List<ComponentClassAdapter> componentClassAdapters)
  {
    foreach (string compClassName in compClassesNames)
    {
      // The lookup is case-insensitive, so "Power" and "POWER" share one class, which keeps the
      // spelling that created it first. Automatic classes are in the same list and can be matched
      // here.
      ComponentClassAdapter componentClassAdapter = componentClassAdapters.Find(c => string.Equals(c.Name, compClassName, StringComparison.OrdinalIgnoreCase));
      if (componentClassAdapter == null)
      {
        componentClassAdapter = new ComponentClassAdapter(Layer3Id.Create(), compClassName, this.documentFlattenedAdapter);
        componentClassAdapters.Add(componentClassAdapter);
        // A manual room is created only together with a new class. A class that already exists,
        // including an automatic one, keeps whatever room it had.
        if (this.classGenOptions.CompClassManualRoomEnabled)
        {
          RoomAdapter roomAdapter = new RoomAdapter(Layer3Id.Create(), componentClassAdapter, this.documentFlattenedAdapter);
          roomAdapter.SetRoomName(compClassName);
          roomAdapter.SetScope1Expression($"InComponentClass('{compClassName}')");
          componentClassAdapter.Room = roomAdapter;
        }
      }
      componentClassAdapter.AddComponent(component, component.DM_PhysicalDesignator());
    }
  }
}
