using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExport
{
    /// <summary>
    /// The object lists a document is written from and read into. The document takes slot 0 of
    /// the base list; every object after it is stored with the slot of the object that contains
    /// it as its owner index, or -1 when it lies on the document itself.
    /// </summary>
    public static class SchDataImporterExporterUtils
    {
        /// <summary>
        /// Walks the document depth first, each container before what it holds, so an owner's slot
        /// is always lower than its children's. Every object goes to the base list; a container's
        /// field objects (a component's designator and comment, a sheet symbol's name and file
        /// name) follow it, naming it as owner, ahead of its children.
        /// </summary>
        public static void FillBaseAndAdditionalWarehouses(
            ISchDataDocument document,
            IDataModelEventHandler eventHandler,
            ISchDataObjectList baseWarehouse,
            ISchDataObjectList additionalWarehouse)
        {
            document.SetOwnerIndexForSave(-1);
            baseWarehouse.Add(document);
            if (document is SchDataContainer container)
            {
                AddChildren(container, -1, baseWarehouse);
            }
        }

        internal static void AddChildren(SchDataContainer container, int ownerIndex, ISchDataObjectList baseWarehouse)
        {
            for (int i = 0; i < container.Count(); i++)
            {
                ISchDataObject child = container.GetAt(i);
                child.SetOwnerIndexForSave(ownerIndex);
                child.SetOwnerIndexForSaveAdditionalList(false);
                baseWarehouse.Add(child);
                int childIndex = baseWarehouse.Count() - 1;
                foreach (ISchDataObject fieldObject in (child as SchDataObject)?.GetFieldObjects() ?? new ISchDataObject[0])
                {
                    fieldObject.SetOwnerIndexForSave(childIndex);
                    fieldObject.SetOwnerIndexForSaveAdditionalList(false);
                    baseWarehouse.Add(fieldObject);
                }
                if (child is SchDataContainer childContainer)
                {
                    AddChildren(childContainer, childIndex, baseWarehouse);
                }
            }
        }

        /// <summary>
        /// The owner indexes only mean something inside one file: they are reset, then the list is
        /// emptied.
        /// </summary>
        public static void ClearBaseWarehouseAfterExport(ISchDataObjectList baseWarehouse)
        {
            for (int i = 0; i < baseWarehouse.Count(); i++)
            {
                baseWarehouse.Get(i)?.SetOwnerIndexForSave(-1);
            }
            baseWarehouse.Clear();
        }

        /// <summary>
        /// After a read only the owner indexes are reset: the after-import event that follows
        /// still walks the objects read. Given an export warehouse, the objects are also put in it,
        /// so that ClearBaseWarehouseAfterExport later resets them with the export's.
        /// </summary>
        public static void ClearBaseWarehouseAfterImport(ISchDataObjectList baseWarehouse, ISchDataObjectList exportWarehouse = null)
        {
            for (int i = 0; i < baseWarehouse.Count(); i++)
            {
                baseWarehouse.Get(i)?.SetOwnerIndexForSave(-1);
                exportWarehouse?.Add(baseWarehouse.Get(i));
            }
        }

        /// <summary>
        /// A file of the primitive defaults has one of the extensions the defaults are saved with,
        /// compared without regard to case.
        /// </summary>
        public static bool IsGlobalDefaultsFile(string fileName)
        {
            string extension = System.IO.Path.GetExtension(fileName ?? string.Empty);
            foreach (string defaultsExtension in Rt_Schematic.Consts.cDefaultPrimitivesFileExtension.Values)
            {
                if (string.Equals(extension, defaultsExtension, System.StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The older formats keep a component's simulation model as loose fields. They become a SIM
        /// implementation named after the model: the pin map, the file and the netlist template,
        /// a placeholder parameter for each part field the template names ("Part Field1" to "Part
        /// Field16"), filled in later from the part's own fields, and the field defaults in
        /// TempSimDefaults until then. A component without a model gets nothing.
        /// </summary>
        public static void AddSimImplementationToComponent(SCHInterfaces.ISchComponent component, string simulationType, string simulationModel,
            string simulationFile, string simulationPins, string simulationNetlist, string simulationDefaults)
        {
            if (!(component is EngineObjects.SchComponent schComponent) || string.IsNullOrEmpty(simulationModel))
            {
                return;
            }
            EngineObjects.SchImplementation implementation = schComponent.AddImplementation(simulationModel, "SIM", simulationType ?? string.Empty);
            implementation.SetState_MapAsString(simulationPins ?? string.Empty);
            implementation.SetState_ParameterValue("File", simulationFile ?? string.Empty);
            implementation.SetState_ParameterValue("Netlist", simulationNetlist ?? string.Empty);
            for (int index = 1; index <= PartFieldCount; index++)
            {
                string field = "Part Field" + index;
                if ((simulationNetlist ?? string.Empty).IndexOf(field, System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    implementation.SetState_ParameterValue(field, field);
                }
            }
            implementation.SetState_ParameterValue("TempSimDefaults", simulationDefaults ?? string.Empty);
        }

        /// <summary>
        /// A library of the older format gives its components' models the same way as a sheet.
        /// </summary>
        public static void AddComponentSimulationImplementation(SCHInterfaces.ISchComponent component, string simulationType, string simulationModel,
            string simulationFile, string simulationPins, string simulationNetlist, string simulationDefaults)
        {
            AddSimImplementationToComponent(component, simulationType, simulationModel, simulationFile, simulationPins, simulationNetlist, simulationDefaults);
        }

        /// <summary>
        /// The default of a part field, 1-based, from the "|"-separated defaults; empty when there
        /// are no defaults or none for that field.
        /// </summary>
        public static string GetDefaultSimulationParameterValue(int index, ISchDataParameter simulationDefaults)
        {
            string[] defaults = ((simulationDefaults as ISchDataLabel)?.GetText() ?? string.Empty).Split('|');
            return index >= 1 && index <= defaults.Length ? defaults[index - 1] : string.Empty;
        }

        /// <summary>
        /// Parts of the older formats each carry their own copy of the pins all parts share. A pin
        /// with the same name and designator in every part is kept once, for all parts (part 0).
        /// </summary>
        public static void ReduceComponentCommonPins(ISchDataComponent component)
        {
            if (!(component is SchDataContainer container) || component.GetPartCount() < 2)
            {
                return;
            }
            var pinsByKey = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SchDataPin>>();
            for (int i = 0; i < container.Count(); i++)
            {
                if (container.GetAt(i) is SchDataPin pin)
                {
                    string key = pin.GetName() + "\n" + pin.GetDesignator();
                    if (!pinsByKey.TryGetValue(key, out var pins))
                    {
                        pinsByKey[key] = pins = new System.Collections.Generic.List<SchDataPin>();
                    }
                    pins.Add(pin);
                }
            }
            foreach (var pins in pinsByKey.Values)
            {
                var partIds = new System.Collections.Generic.HashSet<int>();
                pins.ForEach(pin => partIds.Add(pin.GetOwnerPartId()));
                if (partIds.Count < component.GetPartCount() || partIds.Contains(0))
                {
                    continue;
                }
                pins[0].SetOwnerPartId(0);
                for (int i = 1; i < pins.Count; i++)
                {
                    container.Remove(pins[i]);
                }
            }
        }

        /// <summary>
        /// The part fields the older formats always write are dropped when they hold nothing: an
        /// empty value or "*".
        /// </summary>
        public static void ReduceComponentUnnecessaryParameters(ISchDataComponent component)
        {
            if (!(component is SchDataContainer container))
            {
                return;
            }
            for (int i = container.Count() - 1; i >= 0; i--)
            {
                if (container.GetAt(i) is SchDataParameter parameter && parameter.GetName().StartsWith("Part Field", System.StringComparison.OrdinalIgnoreCase)
                    && (string.IsNullOrEmpty(parameter.GetText()) || parameter.GetText() == "*"))
                {
                    container.Remove(parameter);
                }
            }
        }

        /// <summary>
        /// The part keeps the library reference it was placed with; its SIM implementations without
        /// a model name take the comment, which the older formats showed as the model.
        /// </summary>
        public static void UpdateComponentLibReferenceAndSimulationImplementation(ISchDataComponent component, string libReference, string comment)
        {
            component.SetLibReference(libReference);
            if (component is SchDataContainer container)
            {
                UpdateSimulationModelNames(container, comment ?? string.Empty);
            }
        }

        private static void UpdateSimulationModelNames(SchDataContainer container, string modelName)
        {
            for (int i = 0; i < container.Count(); i++)
            {
                if (container.GetAt(i) is SchDataImplementation implementation)
                {
                    if (string.Equals(implementation.GetModelType(), "SIM", System.StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(implementation.GetModelName()))
                    {
                        implementation.SetModelName(modelName);
                    }
                }
                else if (container.GetAt(i) is SchDataImplementationList list)
                {
                    UpdateSimulationModelNames(list, modelName);
                }
            }
        }

        private const int PartFieldCount = 16;
    }
}
