/*
 * Wraps a PCB primitive as a data object for the property system, reporting its own object id and
 * otherwise relying on the base class.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    
    public class PcbConnectionLineDataObject : PcbPrimitiveDataObject
    {
        public PcbConnectionLineDataObject()
        {
        }
    
        public PcbConnectionLineDataObject(RT_PCB.IPCB_Primitive parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
        }
    
        /// <summary>
        /// Re-declares the base property with the same type and returns base.ParentObject
        /// unchanged.
        /// </summary>
        protected new RT_PCB.IPCB_Primitive ParentObject
        {
            get
            {
                return base.ParentObject;
            }
        }
    
        public override int ObjectId => 7;
    }
}
