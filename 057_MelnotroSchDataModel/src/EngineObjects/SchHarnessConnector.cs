using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Harness connector: a rectangle whose harness entries sit on one side and whose brace,
    /// where the signal harness attaches, on the other. The harness type is the text of its
    /// harness connector type child. Side, primary connection position and the type's visibility
    /// live on the SchDataHarnessConnector; the brace highlight is held here.
    /// </summary>
    public class SchHarnessConnector : SchRectangularEntryContainer, ISch_HarnessConnector, ISchHarnessConnector
    {
        private bool highlightBrace;
        private TRotationBy90 orientation;
        private TBusTextStyle textStyle;

        public new SchDataHarnessConnector DataObject => GetDataObject() as SchDataHarnessConnector;

        protected SchHarnessConnector(SchDataHarnessConnector dataObject)
            : base(dataObject)
        {
        }

        public static SchHarnessConnector Create(SchDataHarnessConnector dataObject)
        {
            var schHarnessConnector = new SchHarnessConnector(dataObject);
            schHarnessConnector.Init();
            return schHarnessConnector;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataHarnessConnector);
        }

        public TRotationBy90 GetState_Orientation() => orientation;

        public void SetState_Orientation(TRotationBy90 value) => orientation = value;

        public TBusTextStyle GetState_TextStyle() => textStyle;

        public void SetState_TextStyle(TBusTextStyle value) => textStyle = value;

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eHarnessConnector;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            highlightBrace = false;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key present is applied.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Side", delegate(int v) { SetState_Side((TLeftRightSide)v); })
                   | ParameterUtils.Process(parameters, "PrimaryConnectionPosition", SetState_PrimaryConnectionPosition)
                   | ParameterUtils.Process(parameters, "HideHarnessConnectorType", SetState_HideHarnessConnectorType, GetState_HideHarnessConnectorType);
        }

        /// <summary>
        /// The side the brace is on; the entries take the opposite one.
        /// </summary>
        public TLeftRightSide GetState_Side()
        {
            return DataObject.GetSide();
        }

        /// <summary>
        /// The entries move to the new opposite side.
        /// </summary>
        public void SetState_Side(TLeftRightSide value)
        {
            DataObject.SetSide(value);
            UpdateEntriesLocations();
        }

        public int GetState_PrimaryConnectionPosition()
        {
            return DataObject.GetPrimaryConnectionPosition();
        }

        public void SetState_PrimaryConnectionPosition(int value)
        {
            DataObject.SetPrimaryConnectionPosition(value);
        }

        /// <summary>
        /// A brace on the top or bottom side points vertically.
        /// </summary>
        public bool IsVertical()
        {
            TLeftRightSide side = GetState_Side();
            return side == TLeftRightSide.eTop || side == TLeftRightSide.eBottom;
        }

        /// <summary>
        /// Where the signal harness attaches: on the brace side, the primary connection position
        /// measured down from the top edge, or right from the left edge on the top and bottom sides.
        /// </summary>
        public rt_basic.TLocation GetState_MasterEntryLocation()
        {
            rt_basic.TLocation location = GetState_Location();
            int position = GetState_PrimaryConnectionPosition();
            switch (GetState_Side())
            {
                case TLeftRightSide.eRight:
                    return new rt_basic.TLocation { X = location.X + GetState_XSize(), Y = location.Y - position };
                case TLeftRightSide.eTop:
                    return new rt_basic.TLocation { X = location.X + position, Y = location.Y };
                case TLeftRightSide.eBottom:
                    return new rt_basic.TLocation { X = location.X + position, Y = location.Y - GetState_YSize() };
                default:
                    return new rt_basic.TLocation { X = location.X, Y = location.Y - position };
            }
        }

        public bool GetState_HideHarnessConnectorType()
        {
            return DataObject.GetHideHarnessConnectorType();
        }

        /// <summary>
        /// The type label is hidden with the setting.
        /// </summary>
        public void SetState_HideHarnessConnectorType(bool value)
        {
            DataObject.SetHideHarnessConnectorType(value);
            GetState_HarnessConnectorType()?.SetState_IsHidden(value);
        }

        /// <summary>
        /// The radius of the brace's arcs; the brace is twice as deep.
        /// </summary>
        public int GetState_ArcRadius()
        {
            return 100000;
        }

        /// <summary>
        /// A highlighted brace keeps the connector's own colour.
        /// </summary>
        public uint GetState_HighlightColor()
        {
            return GetState_Color();
        }

        public bool GetState_HighlightBrace()
        {
            return highlightBrace;
        }

        public void SetState_HighlightBrace(bool value)
        {
            highlightBrace = value;
        }

        /// <summary>
        /// The first harness connector type among the children, or null when there is none.
        /// </summary>
        public SchHarnessConnectorType GetState_HarnessConnectorType()
        {
            for (int i = 0; i < ObjectsCount(); i++)
            {
                if (GetObject(i) is SchHarnessConnectorType harnessConnectorType)
                {
                    return harnessConnectorType;
                }
            }
            return null;
        }

        /// <summary>
        /// The text of the type child; empty without one.
        /// </summary>
        public string GetState_HarnessType()
        {
            return GetState_HarnessConnectorType()?.GetState_Text() ?? string.Empty;
        }

        /// <summary>
        /// A connector without a type child gets one, placed at its location and shown unless
        /// the type is hidden.
        /// </summary>
        public void SetState_HarnessType(string value)
        {
            SchHarnessConnectorType harnessConnectorType = GetState_HarnessConnectorType();
            if (harnessConnectorType == null)
            {
                harnessConnectorType = SchHarnessConnectorType.Create(null);
                harnessConnectorType.SetState_Location(GetState_Location());
                harnessConnectorType.SetState_IsHidden(GetState_HideHarnessConnectorType());
                AddSchObject(harnessConnectorType);
            }
            harnessConnectorType.SetState_Text(value ?? string.Empty);
        }

        public override string GetState_IdentifierString()
        {
            return GetState_HarnessType();
        }

        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            if (container is SchHarnessConnector connector)
            {
                connector.highlightBrace = highlightBrace;
            }
        }
    }
}
