/*
 * Specializes the radial dimension data object for diameter dimensions. Both constructors forward
 * their arguments unchanged to the base, and the class changes only the reported object id and the
 * typed view of the parent object.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbRadialDiameterDimensionDataObject : PcbRadialDimensionDataObject
    {
        #region Constructors

        public PcbRadialDiameterDimensionDataObject() { }
        public PcbRadialDiameterDimensionDataObject(IPCB_RadialDiameterDimension parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        { }

        #endregion
        #region Properties

        /// <summary>
        /// Hides the base ParentObject with a typed view; the as cast yields null if the stored
        /// parent is not an IPCB_RadialDiameterDimension.
        /// </summary>
        protected new IPCB_RadialDiameterDimension ParentObject { get { return base.ParentObject as IPCB_RadialDiameterDimension; } }
        public override int ObjectId { get { return 3020; } }

        #endregion
    }
}
