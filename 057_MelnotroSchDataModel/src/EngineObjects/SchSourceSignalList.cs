/*
 * Presents a schematic template as a list of source signals, marked by the file name
 * "SourceSignals" (case ignored), whose entries are the implementation objects it holds, matched
 * by model name. Static helpers find the first marked template among a container's first-level
 * templates, create and attach a new one, or detach one. Implicit conversions wrap and unwrap the
 * template and pass null through; only Create stamps the marker, so wrapping an existing template
 * leaves its file name unchanged.
 */
using System;
using System.Linq;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Objects;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public class SchSourceSignalList
    {
        private SchSourceSignalList(SchTemplate schTemplate)
        {
            wrappedObject = schTemplate;
        }

        /// <summary>
        /// Counts every object in the template, not only implementations, so an index below Count
        /// can still make GetSourceSignal(int) return null.
        /// </summary>
        public int Count => wrappedObject.ObjectsCount();

        private static SchSourceSignalList Create(SchDataTemplate dataObject)
        {
            SchSourceSignalList signalList = new SchSourceSignalList(SchTemplate.Create(dataObject));
            signalList.Init();
            return signalList;
        }

        public static implicit operator SchTemplate(SchSourceSignalList schSourceSignalList)
        {
            return schSourceSignalList?.wrappedObject;
        }

        public static implicit operator SchSourceSignalList(SchTemplate schTemplate)
        {
            if (schTemplate == null)
                return null;
            return new SchSourceSignalList(schTemplate);
        }

        private static bool IsSourceSignalList(ITemplate template)
        {
            return KeySourceSignals.Equals(template.GetState_FileName(), StringComparison.OrdinalIgnoreCase);
        }

        public static SchSourceSignalList GetSourceSignalList(IBasicContainer container)
        {
            // Searches only the first level and only templates; a container that is not an
            // IDataObjectOwner hands the iterator a null data object.
            SchIterator iterator = new SchIterator((container as IDataObjectOwner)?.GetDataObject(), TLookupDepth.eFirstLevel, TObjectId.eTemplate);
            // When no template carries the marker, FirstOrDefault yields null and the implicit
            // conversion turns it into a null list.
            return (SchTemplate)iterator.GetObjects<ITemplate>().FirstOrDefault(IsSourceSignalList);
        }

        public static SchSourceSignalList CreateSourceSignalList(IBasicContainer container)
        {
            // Create marks the new template through Init, so GetSourceSignalList will find it once
            // it is added to the container.
            SchSourceSignalList signalList = Create(null);
            container.AddContainedObject((SchTemplate)signalList);
            return signalList;
        }

        public static void RemoveSourceSignalList(IBasicContainer container, SchSourceSignalList signalList)
        {
            container.RemoveContainedObject((SchTemplate)signalList);
        }

        public IImplementation GetSourceSignal(int index)
        {
            return GetObject(index) as IImplementation;
        }

        public IImplementation GetSourceSignal(string name)
        {
            name = name ?? string.Empty;
            int count = Count;
            // Linear scan; if two signals share a name ignoring case, the lower index wins.
            for (int i = 0; i < count; i++)
            {
                if (GetObject(i) is IImplementation implementation &&
                    string.Equals(name, implementation.GetState_ModelName(), StringComparison.OrdinalIgnoreCase))
                {
                    return implementation;
                }
            }
            return null;
        }

        public IImplementation AddSourceSignal(string name, string type)
        {
            name = name ?? string.Empty;
            type = type ?? string.Empty;
            // Works as get-or-add: an existing signal is returned unchanged and the given type is
            // not applied, so adding "clk" with a new type after "CLK" returns the old entry with
            // its old type.
            IImplementation implementation = GetSourceSignal(name);
            if (implementation == null)
            {
                implementation = SchImplementation.Create(null);
                implementation.SetState_ModelType(type);
                implementation.SetState_ModelName(name);
                wrappedObject.AddContainedObject(implementation);
            }
            return implementation;
        }

        public void RemoveSourceSignal(string name)
        {
            IImplementation implementation = GetSourceSignal(name ?? string.Empty);
            if (implementation != null)
                wrappedObject.RemoveContainedObject(implementation);
        }

        private void Init()
        {
            wrappedObject.SetState_FileName(KeySourceSignals);
        }

        private SchContainedObject GetObject(int index)
        {
            // An entry whose owner is not a SchBasicContainer, or a null entry, gives null.
            return wrappedObject.GetSchDataContainer().GetAt(index)?.GetOwner() as SchBasicContainer;
        }

        private const string KeySourceSignals = "SourceSignals";

        private readonly SchTemplate wrappedObject;
    }
}
