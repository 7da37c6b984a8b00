using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a blanket: a polygon that gathers the directives of the objects
    /// it covers, shown by its border and fill.
    /// </summary>
    public class SchBlanketDataObject : SchPolygonDataObject
    {
        public SchBlanketDataObject() { }

        public SchBlanketDataObject(ISch_Blanket parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        public override int ObjectId => (int)TObjectId.eBlanket;

        protected new ISch_Blanket ParentObject => base.ParentObject as ISch_Blanket;

        public TLineStyle LineStyle
        {
            get => ParentObject.GetState_LineStyle();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_LineStyle(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>A collapsed blanket is drawn folded and its directives are not applied.</summary>
        public bool Collapsed
        {
            get => ParentObject.GetState_Collapsed();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Collapsed(val), value);
                OnPropertyChanged();
            }
        }
    }
}
