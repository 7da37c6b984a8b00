/*
 * Builds a lookup from schematic source objects to lists of (instance, value) pairs taken from
 * compiled documents. The instance is the document's physical room name, and the value is the text
 * shown for that object in that instance: a physical designator, a full net name, a port id or a
 * varied parameter value. Each public Add method walks the given documents and maps every compiled
 * item back to its source object through the owner of its source object. It then appends the pair
 * through AddNameInstance, and GetNameInstance reads the lists that have built up. Designators,
 * net labels and ports are collected only when their preference is on. Parameters need a workspace
 * and a current project variant. Every call adds to the same dictionary, so repeating an Add
 * method records the same pairs again.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Preferences;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.FindReplace
{
    public class DocumentNameInstance
    {
        /// <summary>
        /// Keyed by source container. Each list keeps pairs in the order they were added, normally
        /// one per document instance that compiled the container.
        /// </summary>
        private readonly Dictionary<IBasicContainer, List<(string instance, string value)>> instances;

        public DocumentNameInstance()
        {
            instances = new Dictionary<IBasicContainer, List<(string instance, string value)>>();
        }

        public void AddComponentDesignators(List<IDocument> documents)
        {
            // When the preference is off, nothing is recorded and lookups for parts find no entry.
            if (!SchDataPreferences.Instance.GetExpandComponentDesignators())
                return;

            foreach (var document in documents)
            {
                if (document == null)
                    continue;

                // The room name labels every entry this document produces, which keeps entries
                // from different instances of the same sheet apart.
                var instance = document.DM_PhysicalRoomName();
                var parts = document.DM_PartCount().GetObjects(document.DM_Parts);
                foreach (var part in parts)
                {
                    // Only items that implement the DDM object interface can be traced back to
                    // their source object, so any other part is skipped.
                    if (!(part is Melnotro.Sch.Interfaces.Compilation.DDM.IDDMObject part_ddm))
                        continue;

                    if (!(part_ddm.GetSourceObject().GetOwner() is IBasicContainer container))
                        continue;

                    AddNameInstance(container, instance, part.DM_PhysicalDesignator());
                }
            }
        }

        public void AddNetLabels(List<IDocument> documents)
        {
            if (!SchDataPreferences.Instance.GetExpandNetLabelsText())
                return;

            foreach (var document in documents)
            {
                if (document == null)
                    continue;

                var instance = document.DM_PhysicalRoomName();
                var nets = document.DM_NetCount().GetObjects(document.DM_Nets);
                foreach (var net in nets)
                {
                    var netLabels = net.DM_NetLabelCount().GetObjects(net.DM_NetLabels);
                    foreach (var netLabel in netLabels)
                        AddNetLabelNameInstances(netLabel, instance);
                }
            }
        }

        private void AddNetLabelNameInstances(INetItem netLabel, string instance)
        {
            // Skips labels whose owning net is missing or a bus element, labels that are bus
            // elements themselves, and inferred labels. The `?? true` treats a null owner net as a
            // bus, so the owner net is known to exist when its full name is read below.
            if ((netLabel.DM_OwnerNetPhysical()?.DM_IsBusElement() ?? true) || netLabel.DM_IsBusElement() || netLabel.DM_IsInferredObject())
                return;

            if (!(netLabel is Melnotro.Sch.Interfaces.Compilation.DDM.IDDMObject netLabel_ddm))
                return;

            if (!(netLabel_ddm.GetSourceObject().GetOwner() is IBasicContainer container))
                return;

            AddNameInstance(container, instance, netLabel.DM_OwnerNetPhysical().DM_FullNetName());
        }

        public void AddPorts(List<IDocument> documents)
        {
            if (!SchDataPreferences.Instance.GetExpandPortsName())
                return;

            foreach (var document in documents)
            {
                if (document == null)
                    continue;

                var instance = document.DM_PhysicalRoomName();

                var nets = document.DM_NetCount().GetObjects(document.DM_Nets);
                foreach (var net in nets)
                {
                    var ports = net.DM_PortCount().GetObjects(net.DM_Ports);
                    foreach (var port in ports)
                        AddPortNameInstances(port, instance);
                }

                // Ports on harness nets are collected as well, under the same instance label as
                // ordinary net ports.
                var harnessNets = document.DM_HarnessNetCount().GetObjects(document.DM_HarnessNets);
                foreach (var net in harnessNets)
                {
                    var ports = net.DM_PortCount().GetObjects(net.DM_Ports);
                    foreach (var port in ports)
                        AddPortNameInstances(port, instance);
                }
            }
        }

        private void AddPortNameInstances(INetItem port, string instance)
        {
            // Ports inferred from a harness are skipped.
            if (port.DM_IsInferredFromHarness())
                return;

            if (!(port is Melnotro.Sch.Interfaces.Compilation.DDM.IDDMObject port_ddm))
                return;

            if (!(port_ddm.GetSourceObject().GetOwner() is IBasicContainer container))
                return;

            AddNameInstance(container, instance, port.DM_Id());
        }

        public void AddParameters(List<IDocument> documents)
        {
            // Without a registered workspace there is no variant to read, so the method returns
            // without recording anything.
            var workspace = IoCProvider.ResolveOptional<IWorkspace>();
            if (workspace == null)
                return;

            // The using declaration disposes the wrapper when the method returns.
            using var focusedProject = new ComWrapperExt<IProject>(workspace.DM_FocusedProject(), workspace, false);
            var projectVariant = focusedProject.Value?.DM_CurrentProjectVariant();
            if (projectVariant == null)
                return;

            foreach (var document in documents)
            {
                if (document == null)
                    continue;

                var instance = document.DM_PhysicalRoomName();

                var components = document.DM_ComponentCount().GetObjects(document.DM_Components);
                foreach (var component in components)
                {
                    // Components with no variation in the current variant contribute no entries.
                    var componentVariation = projectVariant.DM_FindComponentVariationByUniqueId(component.DM_UniqueId());
                    if (componentVariation == null)
                        continue;

                    var subParts = component.DM_SubPartCount().GetObjects(component.DM_SubParts);
                    foreach (var subPart in subParts)
                    {
                        if (!(subPart is Melnotro.Sch.Interfaces.Compilation.DDM.IDDMObject subPart_ddm))
                            continue;


                        if (!(subPart_ddm.GetSourceObject().GetOwner() is ISchComponent schComponent))
                            continue;

                        if (!(subPart is IPart_Sch part_sch))
                            continue;

                        var variations = componentVariation.DM_VariationCount().GetObjects(componentVariation.DM_Variations);
                        foreach (var variation in variations)
                        {
                            // The varied parameter is looked up by name on the schematic component
                            // that owns the subpart's source. Variations naming a parameter the
                            // component lacks are skipped.
                            var parameter = schComponent.GetState_ParameterByName(variation.DM_ParameterName());
                            if (parameter == null)
                                continue;

                            var variationValue = variation.DM_VariedValue();

                            if(!(variation is IComponentParameterVariation_Sch parameterVariation_Sch))
                                continue;

                            // A bare value is turned into a full parameter expression, but only
                            // when it has no '=' and the variation has no physical name. For
                            // example, parameter Value varied to 10k becomes "\P Value=10k", while
                            // "Value=10k" is kept as it is.
                            if (!variationValue.Contains("=") && parameterVariation_Sch.get_PhysicalName() == null)
                                    variationValue = "\\P " + variation.DM_ParameterName() + "=" + variationValue;

                            // The entry is keyed by the parameter object, not by the component, so
                            // lookups must pass the parameter.
                            AddNameInstance(parameter, instance, variationValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false with a null list when the item was never recorded. The returned list is
        /// the stored one, so changing it changes later lookups.
        /// </summary>
        public bool GetNameInstance(IBasicContainer item, out List<(string instance, string value)> nameInstance) =>
            instances.TryGetValue(item, out nameInstance);

        private void AddNameInstance(IBasicContainer container, string instance, string value)
        {
            // Null containers are ignored rather than used as a key.
            if (container == null)
                return;

            // The first value for a container creates its list. Later values are appended without
            // any duplicate check.
            if (!instances.TryGetValue(container, out var containerValues))
            {
                containerValues = new List<(string instance, string value)>();
                instances.Add(container, containerValues);
            }

            containerValues.Add((instance, value));
        }
    }
}
