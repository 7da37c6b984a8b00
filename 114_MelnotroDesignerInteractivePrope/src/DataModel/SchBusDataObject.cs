using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a bus; it adds nothing over a wire except its object identifier.
    /// </summary>
    public class SchBusDataObject : SchWireDataObject
    {
        #region Properties
        public SchBusDataObject() { }

        public SchBusDataObject(ISch_Bus parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }
        #endregion

        #region Interface Properties

        /// <summary>
        /// Hides the base ParentObject with a bus-typed view; null when the parent is not an
        /// ISch_Bus.
        /// </summary>
        protected ISch_Bus ParentObject { get { return base.ParentObject as ISch_Bus; } }

        /// <summary>
        /// Gets the object identifier of the schematic par object that this data model represents. This value
        /// is used during mate data model query. SCH_ObjectId enums are used to specify the value.
        /// </summary>
        public override int ObjectId
        {
            get
            {
                return (int)TSCH_ObjectId.eSch_Bus;
            }
        }
        #endregion

        #region Helper Methods
        #endregion

        #region Command Methods

        #endregion
    }
}
