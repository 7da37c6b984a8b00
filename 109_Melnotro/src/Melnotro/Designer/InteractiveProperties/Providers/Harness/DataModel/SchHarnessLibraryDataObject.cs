using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    /// <summary>
    /// Property-editor data object for a harness library. Everything except the typed ParentObject
    /// and ObjectId comes from SchLibraryDataObject.
    /// </summary>
    public class SchHarnessLibraryDataObject : SchLibraryDataObject
    {       
        #region 
        public SchHarnessLibraryDataObject()
            : base()
        {
        }

        public SchHarnessLibraryDataObject(ISch_HarnessLibrary parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject,DataObjectHelper)
        {
        }

        /// <summary>
        /// You can use ParentObject whenever you need object encapsulated by data object
        /// </summary>
        protected new ISch_HarnessLibrary ParentObject => base.ParentObject as ISch_HarnessLibrary;
        /// <summary>
        /// Unique Melnotro identifier of target object
        /// DO NOT CHANGE THIS CONSTANT VALUE!!!
        /// </summary>
        public override int ObjectId => 102;

    #endregion
        
    }
}
