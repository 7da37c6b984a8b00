using System.Collections.Generic;
using Basic;
using Melnotro.Sch.DataModel.Objects;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.VirtualParameters
{
    /// <summary>
    /// A value shown beside an object without being saved with it: a text on a rounded
    /// background, joined to the object by a snap line. The text, background and snap line are
    /// field objects, and move with the virtual parameter.
    /// </summary>
    public abstract class SchVirtualParameter : SchGraphicalObject, ISchVirtualParameter
    {
        /// <summary>
        /// Margin between the text and the edge of its background.
        /// </summary>
        private const int BackgroundMargin = 100000;

        private SchLabel text;
        private SchRoundRectangle background;
        private SchPolyline snapLine;
        private bool movingDataObject;

        public new SchDataVirtualParameter DataObject
        {
            get
            {
                return GetDataObject() as SchDataVirtualParameter;
            }
        }

        protected SchVirtualParameter()
            : base(new SchDataVirtualParameter(null, TObjectId.eInvalid))
        {
        }

        protected override void Init()
        {
            base.Init();
            text = SchLabel.Create(DataObject.GetText() as SchDataLabel);
            background = SchRoundRectangle.Create(DataObject.GetBackground() as SchDataRoundRectangle);
            snapLine = SchPolyline.Create(DataObject.GetSnapLine() as SchDataPolyline);
            DataObject.SetOwnerContainerForFieldObjects();
        }

        public override void GetFieldObjects(ICollection<SchBasicContainer> fieldObjects)
        {
            base.GetFieldObjects(fieldObjects);
            fieldObjects.Add(background);
            fieldObjects.Add(text);
            fieldObjects.Add(snapLine);
        }

        public bool GetState_IsHidden()
        {
            return DataObject.GetIsHidden();
        }

        public void SetState_IsHidden(bool value)
        {
            DataObject.SetIsHidden(value);
        }

        /// <summary>
        /// Where a new virtual parameter of the given owner is placed.
        /// </summary>
        protected abstract TLocation GetDefaultLocation(ISch_BasicContainer container);

        /// <summary>
        /// A new virtual parameter is placed at its owner's default spot; an existing one keeps
        /// its place. The background is fitted to the text and the snap line runs from the owner
        /// to the text.
        /// </summary>
        public void Update(ISch_BasicContainer container, string value, uint color, bool isHidden, bool isNew)
        {
            if (isNew)
            {
                SetState_Location(GetDefaultLocation(container));
            }
            DataObject.SetIsHidden(isHidden);
            text.SetState_Location(GetState_Location());
            text.SetState_Text(value);
            text.SetState_Color(color);

            TCoordRect textRect = text.GetState_OwnBoundingRectangle();
            var backgroundData = (SchDataRoundRectangle)background.GetDataObject();
            backgroundData.SetLocation(new TLocation { X = textRect.Left - BackgroundMargin, Y = textRect.Bottom - BackgroundMargin });
            backgroundData.SetCorner(new TLocation { X = textRect.Right + BackgroundMargin, Y = textRect.Top + BackgroundMargin });
            background.SetState_Color(color);

            var vertices = ((SchDataPolyline)snapLine.GetDataObject()).GetVertices();
            vertices.Clear();
            if (container is ISch_GraphicalObject owner)
            {
                vertices.Add(owner.GetState_Location());
            }
            vertices.Add(GetState_Location());
            snapLine.SetState_Color(color);
            InvalidateBoundsRect(true);
        }

        /// <summary>
        /// The data object moves its owner along with itself, so a move made here goes through
        /// the data object and the field objects follow when it calls back.
        /// </summary>
        public override void MoveByXY(int x, int y)
        {
            if (movingDataObject)
            {
                text.MoveByXY(x, y);
                background.MoveByXY(x, y);
                snapLine.MoveByXY(x, y);
                return;
            }
            movingDataObject = true;
            try
            {
                DataObject.MoveByXY(x, y);
            }
            finally
            {
                movingDataObject = false;
            }
        }

        public override void SetState_Location(TLocation location)
        {
            TLocation current = GetState_Location();
            MoveByXY(location.X - current.X, location.Y - current.Y);
        }
    }
}
