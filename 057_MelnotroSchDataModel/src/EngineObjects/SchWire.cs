using System;
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.VirtualParameters;
using Melnotro.Sch.DataModel.Objects;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Electrical wire: a polyline whose vertices live on the data object; it keeps its
    /// crossover marks and the auto-wire and end-point editing flags locally.
    /// </summary>
    public class SchWire : SchPolygon, ISch_Wire, IWire, ISchVirtualParametersContainer
    {
        #region -- Variables

        private readonly CrossOversArray crossOversArray = new CrossOversArray();
        private bool autoWire;
        private bool editingEndPoint;
        /// <summary>
        /// Numbers of the segments that lie under a compile mask; the scrap compile sets them.
        /// </summary>
        private readonly HashSet<int> compilationMaskedSegments = new HashSet<int>();

        #endregion

        #region -- Constructors

        /// <summary>
        /// Buses and signal harnesses share this class, so any polyline data object is taken.
        /// </summary>
        protected SchWire(SchDataPolyline dataObject)
            : base(dataObject)
        {
        }

        public static SchWire Create(SchDataWire dataObject)
        {
            SchWire schWire = new SchWire(dataObject);
            schWire.Init();
            return schWire;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataWire);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eWire;
        }

        #region -- IWire

        public ICrossOversArray GetState_CrossOversArray()
        {
            return crossOversArray;
        }

        /// <summary>
        /// Segment n runs from vertex n to vertex n + 1.
        /// </summary>
        public bool GetState_CompilationMaskedSegment(int index)
        {
            return compilationMaskedSegments.Contains(index);
        }

        public void SetState_CompilationMaskedSegment(int index, bool value)
        {
            if (value)
            {
                compilationMaskedSegments.Add(index);
            }
            else
            {
                compilationMaskedSegments.Remove(index);
            }
        }

        public bool GetState_AutoWire()
        {
            return autoWire;
        }

        public void SetState_AutoWire(bool value)
        {
            autoWire = value;
        }

        /// <summary>
        /// Drops the states of segments past the last one after the vertex count changed.
        /// </summary>
        public override void SynchronizeLocationCountToInner()
        {
            int count = GetState_VerticesCount();
            compilationMaskedSegments.RemoveWhere(index => index >= count);
        }

        public bool GetState_EditingEndPoint()
        {
            return editingEndPoint;
        }

        public void SetState_EditingEndPoint(bool value)
        {
            editingEndPoint = value;
        }

        #endregion

        /// <summary>
        /// Number of the segment the location lies on exactly, or 0 when it lies on none. With
        /// excludeEnds a location on the wire's first or last vertex does not count, since a
        /// wire ending there is already part of that connection.
        /// </summary>
        public int IsPointOnPolyline(TLocation location, bool excludeEnds)
        {
            int count = GetState_VerticesCount();
            if (count == 0)
            {
                return 0;
            }

            if (excludeEnds && (GeometryUtils.LocationsEqual(location, GetState_Vertex(1)) || GeometryUtils.LocationsEqual(location, GetState_Vertex(count))))
            {
                return 0;
            }

            for (int i = 1; i < count; i++)
            {
                if (IsPointOnSegment(location, GetState_Vertex(i), GetState_Vertex(i + 1)))
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// True when the location is collinear with the segment and inside its bounds.
        /// </summary>
        private static bool IsPointOnSegment(TLocation location, TLocation start, TLocation end)
        {
            long cross = ((long)end.X - start.X) * ((long)location.Y - start.Y) - ((long)end.Y - start.Y) * ((long)location.X - start.X);
            return cross == 0
                   && location.X >= Math.Min(start.X, end.X) && location.X <= Math.Max(start.X, end.X)
                   && location.Y >= Math.Min(start.Y, end.Y) && location.Y <= Math.Max(start.Y, end.Y);
        }

        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            if (container is SchWire wire)
            {
                crossOversArray.CopyTo(wire.crossOversArray);
                wire.autoWire = autoWire;
            }
        }

        public void AddOrModifyVirtualParameter(ISch_BasicContainer container, string text, uint color, bool isHidden)
        {
            virtualParameterImplementation.AddOrModifyVirtualParameter(container, text, color, isHidden);
        }

        public void ClearVirtualParameter()
        {
            virtualParameterImplementation.ClearVirtualParameter();
        }

        public ISchVirtualParameter GetVirtualParameter()
        {
            return virtualParameterImplementation.GetVirtualParameter();
        }

        private readonly SchVirtualParameterContainerImplementation<SchWireVirtualParameter> virtualParameterImplementation = new SchVirtualParameterContainerImplementation<SchWireVirtualParameter>();
    }
}
