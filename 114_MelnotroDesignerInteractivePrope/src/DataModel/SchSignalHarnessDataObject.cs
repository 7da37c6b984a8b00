using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Signal harness data class. This class represents a signal harness object and encapsulates the methods for connecting to the interactive properties framework. 
    /// This is referenced by the generated auto data model information.
    /// </summary>
    public class SchSignalHarnessDataObject : SchBusDataObject
    {
        #region Constructor(s)

        /// <summary>
        /// Parameterless constructor is required to binding. Ultimately this constructor shouldn't be called.
        /// </summary>
        public SchSignalHarnessDataObject()
        {
        }

        /// <summary>Ctor</summary>
        /// <param name="parentObject">The SCH object with which this DataObject is being constructed.</param>
        public SchSignalHarnessDataObject(ISch_Bus parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// In signal Harness, we follow the object heirarchy - so overriding the accessor here, returning the parent object
        /// </summary>
        protected new ISch_Bus ParentObject => base.ParentObject;

        /// <summary>
        /// Returns the object identifier for Harness data objects.
        /// </summary>
        public override int ObjectId => 56;
        #endregion

    }
}
