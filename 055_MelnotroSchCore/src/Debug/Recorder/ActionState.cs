/*
 * Describes recorded editor actions as '#'-separated text: the operation name, the object IDs,
 * then optional move offsets and, for rotations, the pivot and rotation. Coordinates are divided
 * by CoordinateMultiplication with integer division.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Debug.Recorder
{
    public class ActionState
    {
        public const int CoordinateMultiplication = 10000;

        private readonly string operationName;
        private readonly string objectIds;

        /// <summary>
        /// These stay null until Move is first called, so an action that never moved serializes
        /// without offset fields.
        /// </summary>
        private int? offX;
        private int? offY;

        public ActionState(string operationName, string objectIds)
        {
            this.operationName = operationName;
            this.objectIds = objectIds;
        }

        public void Move(int x, int y)
        {
            // Offsets accumulate: Move(15000, 0) followed by Move(10000, -30000) leaves 25000 and
            // -30000, serialized as "#2#-3" because integer division truncates.
            offX = offX.GetValueOrDefault() + x;
            offY = offY.GetValueOrDefault() + y;
        }

        public virtual string Serialize()
        {
            var arguments = new List<string> { objectIds };
            if (offX != null)
            {
                arguments.Add((offX / CoordinateMultiplication).ToString());
            }

            if (offY != null)
            {
                arguments.Add((offY / CoordinateMultiplication).ToString());
            }

            return $"{operationName}#{string.Join("#", arguments)}";
        }
    }


    public class ActionStateRotation : ActionState
    {
        private readonly Point rotationPoint;
        private readonly TRotationBy90 rotation;

        public ActionStateRotation(string operationName, string objectIds, Point rotationPoint, TRotationBy90 rotation) : base(operationName, objectIds)
        {
            this.rotationPoint = rotationPoint;
            this.rotation = rotation;
        }

        public override string Serialize()
        {
            // Rotation fields always come after any offsets. For example, a pivot at (10000,
            // 20000) with no move adds "#1#2#" followed by the rotation's name.
            return $"{base.Serialize()}#{rotationPoint.X / CoordinateMultiplication}#{rotationPoint.Y / CoordinateMultiplication}#{rotation}";
        }
    }
}
