/*
 * Adds a LineStyle property to polygon data objects whose parent is an ISch_BasicPolyline. The
 * style is read from the parent and written through CallDomainSetter, and a LineStyle change
 * notification is raised afterwards.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;


namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public abstract class SchBasicPolylineDataObject : SchPolygonDataObject
    {
        public SchBasicPolylineDataObject()
        {
        }

        public SchBasicPolylineDataObject(ISch_BasicPolyline parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Null if the wrapped object is not an ISch_BasicPolyline, so LineStyle needs a polyline
        /// parent.
        /// </summary>
        protected new ISch_BasicPolyline ParentObject => (base.ParentObject as ISch_BasicPolyline);

        #region Public properties

        public TLineStyle LineStyle
        {
            get => GetLineStyle();
            set => SetLineStyle(value);
        }

        #endregion

        #region private methods

        private TLineStyle GetLineStyle()
        {
            return ParentObject.GetState_LineStyle();
        }

        private void SetLineStyle(TLineStyle newValue)
        {
        CallDomainSetter(delegate (TLineStyle val) { ParentObject.SetState_LineStyle(val); }, newValue);
            OnPropertyChanged(nameof(LineStyle));
        }

        #endregion
    }
}
