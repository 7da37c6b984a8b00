/*
 * Exposes one component model held on a SchDataImplementation, whose name, type, description,
 * current flag, identifiers and datafile links are read and set directly on the data object.
 * Parameters and the pin map live instead as children of this container. The parameters are
 * SchParameter children, and one SchImplementationMap child holds SchMapDefiner children, each
 * pairing a component pin with model pins. GetMap creates that map only when asked, and only the
 * text setter asks, so reads never add one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// One implementation (model) of a component: its name, type and description, whether it is
    /// the current one of its type, its parameters and its pin map.
    /// </summary>
    public class SchImplementation : SchBasicContainer, IImplementation, ISch_Implementation
    {
        /// <summary>
        /// Typed view of the wrapped data, null when the data object is not a
        /// SchDataImplementation; every accessor below dereferences it, so it must be non-null.
        /// </summary>
        public new SchDataImplementation DataObject
        {
            get
            {
                return GetDataObject() as SchDataImplementation;
            }
        }

        protected SchImplementation(SchDataImplementation dataObject)
            : base(dataObject)
        {
        }

        public static SchImplementation Create(SchDataImplementation dataObject)
        {
            var instance = new SchImplementation(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataImplementation);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSchImplementation;
        }

        public string GetState_ModelName()
        {
            return DataObject.GetModelName();
        }

        public void SetState_ModelName(string value)
        {
            DataObject.SetModelName(value);
        }

        public string GetState_ModelType()
        {
            return DataObject.GetModelType();
        }

        public void SetState_ModelType(string value)
        {
            DataObject.SetModelType(value);
        }

        public string GetState_Description()
        {
            return DataObject.GetDescription();
        }

        public void SetState_Description(string value)
        {
            DataObject.SetDescription(value);
        }

        public bool GetState_IsCurrent()
        {
            return DataObject.GetIsCurrent();
        }

        public void SetState_IsCurrent(bool value)
        {
            DataObject.SetIsCurrent(value);
        }

        public void SetState_IntegratedModel(bool value)
        {
            DataObject.SetIntegratedModel(value);
        }

        public void SetState_ModelVaultGUID(string value)
        {
            DataObject.SetModelVaultGUID(value);
        }

        public void SetState_ModelItemGUID(string value)
        {
            DataObject.SetModelItemGUID(value);
        }

        public void SetState_ModelRevisionGUID(string value)
        {
            DataObject.SetModelRevisionGUID(value);
        }

        /// <summary>
        /// A model found through a database is fixed to the model it names, so it no longer
        /// follows the database.
        /// </summary>
        public void LockDatabaseImplementation()
        {
            DataObject.SetDatabaseModel(false);
        }

        public int GetState_DatafileLinkCount()
        {
            // Counts the entries of the data object's link list; GetState_SchDatafileLink expects
            // an index from zero to this count minus one.
            return DataObject.GetDatafileLinkList().GetCount();
        }

        public ISch_ModelDatafileLink GetState_SchDatafileLink(int index)
        {
            return DataObject.GetDatafileLinkList().GetItem(index);
        }

        /// <summary>
        /// An implementation is shown through its component's properties and has no dialog of its
        /// own, read-only or not.
        /// </summary>
        public bool Import_FromUser_ReadOnly()
        {
            return Import_FromUser();
        }

        public void CopyDatafileLinksFrom(IImplementation source)
        {
            // Only another SchImplementation has a link list to copy; any other IImplementation,
            // or null, leaves the links unchanged.
            if (source is SchImplementation implementation)
            {
                DataObject.GetDatafileLinkList().Assign(implementation.DataObject.GetDatafileLinkList());
            }
        }

        /// <summary>
        /// Copies each parameter into the target, replacing a target parameter of the same name.
        /// </summary>
        public void CopyParametersTo(SchImplementation target)
        {
            // Source parameters are visited in child order, and the target keeps any parameter
            // whose name is not found here.
            foreach (SchParameter parameter in GetParameters())
            {
                // Only a match that is a SchParameter is replaced; a match of another type stays
                // and the replica is added beside it.
                if (target.GetState_ParameterByName(parameter.GetState_Name()) is SchParameter existing)
                {
                    target.RemoveContainedObject(existing);
                    existing.DestroyObject();
                }
                target.AddContainedObject(parameter.I_Replicate_ForgetOriginal());
            }
        }

        /// <summary>
        /// Lazy, and ObjectsCount is read again on each step, so adding or removing children while
        /// iterating changes what is yielded.
        /// </summary>
        private IEnumerable<SchParameter> GetParameters()
        {
            for (int i = 0; i < ObjectsCount(); i++)
            {
                if (GetObject(i) is SchParameter parameter)
                {
                    yield return parameter;
                }
            }
        }

        public string GetState_ParameterValue(string name)
        {
            // A missing parameter or a null text both give an empty string.
            return GetState_ParameterByName(name)?.GetState_Text() ?? string.Empty;
        }

        /// <summary>
        /// Sets the value of the named parameter, adding the parameter when there is none.
        /// </summary>
        public void SetState_ParameterValue(string name, string value)
        {
            ISchParameter parameter = GetState_ParameterByName(name);
            if (parameter == null)
            {
                // The value goes to AddParameter unchanged, while an existing parameter below gets
                // null replaced by empty text.
                AddParameter(TParameterType.eParameterType_String, name, value);
            }
            else
            {
                parameter.SetState_Text(value ?? string.Empty);
            }
        }

        public string[] GetState_ParameterNames()
        {
            // Names come in child order; duplicates are kept.
            return GetParameters().Select(p => p.GetState_Name()).ToArray();
        }

        #region -- Pin map

        /// <summary>
        /// Returns the first SchImplementationMap child; with none, returns null unless create is
        /// true, when a new map built with no data object is added and returned.
        /// </summary>
        private SchImplementationMap GetMap(bool create)
        {
            for (int i = 0; i < ObjectsCount(); i++)
            {
                if (GetObject(i) is SchImplementationMap map)
                {
                    return map;
                }
            }
            if (!create)
            {
                return null;
            }
            SchImplementationMap newMap = SchImplementationMap.Create(null);
            AddContainedObject(newMap);
            return newMap;
        }

        /// <summary>
        /// The map entry of the given component pin, or null when the map names none.
        /// </summary>
        public IMapDefiner GetState_DefinerByInterfaceDesignator(string designator)
        {
            // Reading creates no map, so a model without one answers null.
            SchImplementationMap map = GetMap(false);
            if (map == null)
            {
                return null;
            }
            for (int i = 0; i < map.ObjectsCount(); i++)
            {
                // string.Equals compares ordinally and case-sensitively and the first match wins,
                // e.g. "a1" does not match "A1".
                if (map.GetObject(i) is SchMapDefiner definer && string.Equals(definer.GetState_DesignatorInterface(), designator))
                {
                    return definer;
                }
            }
            return null;
        }

        /// <summary>
        /// The pin map as text: one "(pin:model pins)" entry per map definer, e.g.
        /// "(1:A),(2:B, C)".
        /// </summary>
        public string GetState_MapAsString()
        {
            SchImplementationMap map = GetMap(false);
            if (map == null)
            {
                return string.Empty;
            }
            // Definers come from the map's data object in its order and are joined by a bare
            // comma; each model-pin list is written by its own ExportToString.
            return string.Join(",", map.DataObject.GetMapDefiners().Select(d =>
                "(" + d.GetDesignatorInterface() + ":" + d.GetDesignatorImplementation().ExportToString() + ")"));
        }

        /// <summary>
        /// Replaces the pin map by the entries of the text GetState_MapAsString gives.
        /// </summary>
        public void SetState_MapAsString(string value)
        {
            SchImplementationMap map = GetMap(true);
            // Runs backwards so a removal does not shift indices still to visit; only
            // SchMapDefiner children are removed and destroyed.
            for (int i = map.ObjectsCount() - 1; i >= 0; i--)
            {
                if (map.GetObject(i) is SchMapDefiner definer)
                {
                    map.RemoveContainedObject(definer);
                    definer.DestroyObject();
                }
            }
            // One piece per opening parenthesis; a null or empty value leaves the map present but
            // empty.
            foreach (string entry in (value ?? string.Empty).Split(new[] { "(" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Strips the commas and spaces after a closing parenthesis, then the parenthesis:
                // "1:A)," becomes "1:A" and "2:B, C)" becomes "2:B, C".
                string text = entry.TrimEnd(',', ' ').TrimEnd(')');
                int separator = text.IndexOf(':');
                // An entry with no colon adds no definer.
                if (separator < 0)
                {
                    continue;
                }
                SchMapDefiner definer = SchMapDefiner.Create(null);
                definer.SetState_DesignatorInterface(text.Substring(0, separator).Trim());
                // Splitting "B, C" on commas and trimming gives model pins "B" and "C"; pieces
                // empty before trimming are dropped.
                foreach (string modelPin in text.Substring(separator + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    definer.DataObject.GetDesignatorImplementation().Add(modelPin.Trim());
                }
                map.AddContainedObject(definer);
            }
        }

        #endregion
    }
}
