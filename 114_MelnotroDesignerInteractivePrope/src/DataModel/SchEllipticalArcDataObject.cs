/*
 * Adds a secondary radius to the arc data object for elliptical arcs. The value is read straight
 * from the wrapped ISch_EllipticalArc and written through CallDomainSetter, followed by a change
 * notification. ObjectId and the typed ParentObject bind the object to elliptical-arc instances.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt = Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Data object to support interactive-properties for Schematic Elliptical Arc
    /// </summary>
    public class SchEllipticalArcDataObject : SchArcDataObject
    {
        #region --- Construction ---

        public SchEllipticalArcDataObject() { }

        public SchEllipticalArcDataObject(Rt.ISch_EllipticalArc parentObject, IDataObjectHelper DataObjectHelper)
                      : base(parentObject, DataObjectHelper) { }
        #endregion -- Construction ---

        #region --- Domain ---

        protected Rt.ISch_EllipticalArc ParentObject
        {
            // Yields null for any other arc type, so SecondaryRadius works only when the wrapped
            // object is an ISch_EllipticalArc.
            get { return base.ParentObject as Rt.ISch_EllipticalArc; }
        }

        public override int ObjectId
        {
            get { return (int)Rt.TObjectId.eSchEllipticalArc; }
        }
        #endregion --- Domain ---

        public int SecondaryRadius
        {
            get { return GetSecondaryRadius(); }
            set { SetSecondaryRadius(value); }

        }

        private int GetSecondaryRadius()
        {
            return ParentObject.GetState_SecondaryRadius();
        }

        private void SetSecondaryRadius(int newValue)
        {
            CallDomainSetter((val) => { ParentObject.SetState_SecondaryRadius(val); }, newValue);
            // The notification name must match the property name for bindings to refresh.
            OnPropertyChanged("SecondaryRadius");
        }
    }
}
