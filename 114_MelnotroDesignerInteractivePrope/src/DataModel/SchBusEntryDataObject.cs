using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a bus entry; it behaves as a line with its own width caption and
    /// object identifier.
    /// </summary>
    public class SchBusEntryDataObject : SchLineDataObject
    {
        #region Properties
        /// <summary>
        /// Caption for the width setting of a bus entry.
        /// </summary>
        public override string LineStyleName { get { return "Width"; } }

        public SchBusEntryDataObject() { }

        public SchBusEntryDataObject(ISch_BusEntry parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }
        #endregion

        #region Interface Properties

        /// <summary>
        /// Bus-typed view of the parent; null when the parent is not an ISch_BusEntry.
        /// </summary>
        protected ISch_BusEntry ParentObject { get { return base.ParentObject as ISch_BusEntry; } }

        /// <summary>
        /// Gets the object identifier of the schematic par object that this data model represents. This value
        /// is used during mate data model query. SCH_ObjectId enums are used to specify the value.
        /// </summary>
        public override int ObjectId
        {
            get
            {
                return (int)TSCH_ObjectId.eSch_BusEntry;
            }
        }
        #endregion

        #region Helper Methods
        #endregion

        #region Command Methods

        #endregion
    }
}
