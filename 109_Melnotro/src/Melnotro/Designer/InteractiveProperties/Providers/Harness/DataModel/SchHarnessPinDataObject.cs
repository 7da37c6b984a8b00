using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    /// <summary>
    /// Property-editor data object for a harness pin. All pin properties come from
    /// SchPinDataObject.
    /// </summary>
    public class SchHarnessPinDataObject : SchPinDataObject
    {
        #region 
        public SchHarnessPinDataObject()
            : base()
        {
        }

        public SchHarnessPinDataObject(ISch_HarnessPin parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject,DataObjectHelper)
        {
        }

        /// <summary>
        /// You can use ParentObject whenever you need object encapsulated by data object
        /// </summary>
        protected new ISch_HarnessPin ParentObject => base.ParentObject as ISch_HarnessPin;
        /// <summary>
        /// Unique Melnotro identifier of target object
        /// DO NOT CHANGE THIS CONSTANT VALUE!!!
        /// </summary>
        public override int ObjectId => 88;

    #endregion
        
    }
}
