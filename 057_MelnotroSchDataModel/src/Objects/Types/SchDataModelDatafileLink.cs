/*
 * A mutable model datafile link holding an entity name, a file kind and a location, all starting
 * empty. The location also serves as the library identifier. The identifier kind is not stored but
 * derived from the location on each call.
 */
using RT_Library;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Types
{
    internal class SchDataModelDatafileLink : ISch_ModelDatafileLink
    {
        private string entityName;
        private string fileKind;
        private string location;

        public SchDataModelDatafileLink()
        {
            entityName = string.Empty;
            fileKind = string.Empty;
            location = string.Empty;
        }

        public string GetState_EntityName()
        {
            return entityName;
        }

        public string GetState_FileKind()
        {
            return fileKind;
        }

        /// <summary>
        /// Because it is recomputed from the location on every call, it follows SetState_Location
        /// without any extra state.
        /// </summary>
        public TLibIdentifierKind GetState_LibIdentifierKind()
        {
            return Melnotro.Sch.Base.EdpUtils.RtLibraryExt.GetLibIdentifierKindFromIdentifier(location);
        }

        public string GetState_LibraryIdentifier()
        {
            return location;
        }

        public string GetState_Location()
        {
            return location;
        }

        /// <summary>
        /// The setters store null as given; only the constructor guarantees empty strings.
        /// </summary>
        public void SetState_EntityName(string argValue)
        {
            entityName = argValue;
        }

        public void SetState_FileKind(string argValue)
        {
            fileKind = argValue;
        }

        public void SetState_Location(string argValue)
        {
            location = argValue;
        }
    }
}
