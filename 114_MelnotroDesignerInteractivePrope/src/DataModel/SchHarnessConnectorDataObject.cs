using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a harness connector: its location, border and fill. A harness
    /// connector is always filled, so only the fill color can change.
    /// </summary>
    public class SchHarnessConnectorDataObject : SchRectangularGroupDataObject, ILineStyleDataObject, IFillDataObject
    {
        public SchHarnessConnectorDataObject() { }

        public SchHarnessConnectorDataObject(ISch_HarnessConnector parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        protected new ISch_HarnessConnector ParentObject => base.ParentObject as ISch_HarnessConnector;

        public override int ObjectId => (int)TObjectId.eHarnessConnector;

        public string LineStyleName => "Line Style";

        public bool ShowLineStyleVisible => false;

        public bool IsLineVisible { get; set; } = true;

        public bool ShowLineWidth => true;

        public TSize LineWidth
        {
            get => ParentObject.GetState_LineWidth();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_LineWidth(val), value);
                OnPropertyChanged();
            }
        }

        public uint LineColor
        {
            get => Color;
            set => Color = value;
        }

        public bool ShowIsSolid => false;

        public bool IsSolid
        {
            get => true;
            set { }
        }

        public uint FillColor
        {
            get => AreaColor;
            set => AreaColor = value;
        }
    }
}
