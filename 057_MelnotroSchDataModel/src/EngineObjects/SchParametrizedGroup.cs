using System.Collections.Generic;
using Melnotro.Sch.DataModel.Objects;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Graphical object that holds parameters as its children: components, pins, ports and
    /// parameter sets. Its children and field objects move, turn and mirror with it.
    /// </summary>
    public abstract class SchParametrizedGroup : SchGraphicalObject, ISch_ParametrizedGroup, IParametrizedGroup
    {
        /// <summary>
        /// Vertical gap between two parameters stacked by OffsetParameters_Default.
        /// </summary>
        private const int ParameterRowHeight = 1000000;

        protected SchParametrizedGroup(SchDataParametrizedGroup dataObject)
            : base(dataObject)
        {
        }

        #region -- Children

        /// <summary>
        /// The graphical children followed by the field objects (such as a component's designator
        /// and comment).
        /// </summary>
        protected List<IGraphicalObject> GetGraphicalChildren()
        {
            var result = new List<IGraphicalObject>();
            for (int i = 0; i < ObjectsCount(); i++)
            {
                if (GetObject(i) is IGraphicalObject child)
                {
                    result.Add(child);
                }
            }
            var fieldObjects = new List<SchBasicContainer>();
            GetFieldObjects(fieldObjects);
            foreach (SchBasicContainer fieldObject in fieldObjects)
            {
                if (fieldObject is IGraphicalObject child)
                {
                    result.Add(child);
                }
            }
            return result;
        }

        /// <summary>
        /// The parameters shown with this group: child parameters and parameter field objects.
        /// </summary>
        protected List<SchParameter> GetParameters()
        {
            var result = new List<SchParameter>();
            foreach (IGraphicalObject child in GetGraphicalChildren())
            {
                if (child is SchParameter parameter)
                {
                    result.Add(parameter);
                }
            }
            return result;
        }

        private static bool IsAutopositionedText(IGraphicalObject child)
        {
            return child is SchComplexText complexText && complexText.GetState_Autoposition();
        }

        #endregion

        #region -- Moving

        /// <summary>
        /// The location is stored without the overridable setter, so a subclass that tracks
        /// location changes sees one change only; the children move by the same offset.
        /// </summary>
        public override void MoveByXY(int x, int y)
        {
            TLocation location = GetState_Location();
            location.X += x;
            location.Y += y;
            base.SetState_Location(location);
            MoveChildrenByXY(x, y);
        }

        public override void MoveToXY(int x, int y)
        {
            TLocation location = GetState_Location();
            base.SetState_Location(new TLocation { X = x, Y = y });
            MoveChildrenByXY(x - location.X, y - location.Y);
        }

        public override void SetState_Location(TLocation location)
        {
            TLocation oldLocation = GetState_Location();
            base.SetState_Location(location);
            MoveChildrenByXY(location.X - oldLocation.X, location.Y - oldLocation.Y);
        }

        private void MoveChildrenByXY(int x, int y)
        {
            if (x == 0 && y == 0)
            {
                return;
            }
            foreach (IGraphicalObject child in GetGraphicalChildren())
            {
                child.MoveByXY(x, y);
            }
            InvalidateBoundsRect(true);
        }

        #endregion

        #region -- Rotating and mirroring

        public override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            RotateBy90(centerLocation, rotateBy, true, true);
        }

        public override void Mirror(TLocation axisLocation)
        {
            Mirror(axisLocation, true, true);
        }

        /// <summary>
        /// Turns the group, leaving auto-positioned parameters where they are.
        /// </summary>
        public void RotateBy90DontMoveAutoposParams(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            RotateBy90(centerLocation, rotateBy, true, false);
        }

        /// <summary>
        /// Turns the group, leaving every parameter where it is.
        /// </summary>
        public void RotateBy90DontMoveParams(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            RotateBy90(centerLocation, rotateBy, false, false);
        }

        public void MirrorDontMoveAutoposParams(TLocation axisLocation)
        {
            Mirror(axisLocation, true, false);
        }

        public void MirrorDontMoveParams(TLocation axisLocation)
        {
            Mirror(axisLocation, false, false);
        }

        /// <summary>
        /// Turns this object and its children about the centre. Texts are skipped when
        /// moveParams is false; auto-positioned texts also when moveAutoposParams is false.
        /// </summary>
        protected virtual void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy, bool moveParams, bool moveAutoposParams)
        {
            base.RotateBy90(centerLocation, rotateBy);
            foreach (IGraphicalObject child in GetGraphicalChildren())
            {
                if (MovesWithGroup(child, moveParams, moveAutoposParams) && child is SchGraphicalObject graphicalChild)
                {
                    graphicalChild.RotateBy90(centerLocation, rotateBy);
                }
            }
            InvalidateBoundsRect(true);
        }

        protected virtual void Mirror(TLocation axisLocation, bool moveParams, bool moveAutoposParams)
        {
            base.Mirror(axisLocation);
            foreach (IGraphicalObject child in GetGraphicalChildren())
            {
                if (MovesWithGroup(child, moveParams, moveAutoposParams) && child is SchGraphicalObject graphicalChild)
                {
                    graphicalChild.Mirror(axisLocation);
                }
            }
            InvalidateBoundsRect(true);
        }

        private static bool MovesWithGroup(IGraphicalObject child, bool moveParams, bool moveAutoposParams)
        {
            if (!(child is SchComplexText))
            {
                return true;
            }
            return moveParams && (moveAutoposParams || !IsAutopositionedText(child));
        }

        #endregion

        #region -- Parameters

        /// <summary>
        /// Adds a string parameter with the given name and value; it always succeeds.
        /// </summary>
        public bool Add_Parameter(string name, string value, out ISch_Parameter parameter)
        {
            parameter = AddParameter(TParameterType.eParameterType_String, name, value) as ISch_Parameter;
            return parameter != null;
        }

        public void Remove_Parameter(ISch_Parameter parameter)
        {
            RemoveParameter(parameter as ISchParameter);
        }

        /// <summary>
        /// The engine's objects hold no physical-model images (those are the host's harness
        /// objects), so none is added here.
        /// </summary>
        public bool AddImageParameter(string name, string value, out ISch_Parameter parameter)
        {
            parameter = null;
            return false;
        }

        /// <summary>
        /// Places the visible auto-positioned parameters in a column beside the group's own
        /// graphics: the first at the top right corner, each next one a row lower. Hidden or
        /// user-placed parameters keep their place.
        /// </summary>
        public virtual void OffsetParameters_Default()
        {
            Basic.TCoordRect body = GetState_OwnBoundingRectangle();
            TLocation location = GetState_Location();
            int x = body.Right > body.Left ? body.Right : location.X;
            int y = body.Top > body.Bottom ? body.Top : location.Y;
            foreach (SchParameter parameter in GetParameters())
            {
                if (parameter.GetState_IsHidden() || !parameter.GetState_Autoposition())
                {
                    continue;
                }
                y -= ParameterRowHeight;
                parameter.SetState_Location(new TLocation { X = x, Y = y });
            }
        }

        #endregion
    }
}
