/*
 * Gives drill pairs from two different APIs a common value form so they can be compared and
 * hashed. Both constructors reduce their input to a start layer, a stop layer and a pair type
 * stored in a private struct. Values from either source therefore land in the same fields.
 * GetHashCode hashes that struct, and the equality operators defer to the typed Equals.
 */
using Basic;
using Rt_LayerStackManager;
using RT_PCB;
using System;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public partial class DrillPairWrapper:IEquatable<DrillPairWrapper>
    {
        public static bool operator ==(DrillPairWrapper lhs, DrillPairWrapper rhs)
        {
            // Casting to object keeps this operator from calling itself. Two nulls are equal, and
            // a null left side never equals a non-null right side.
            if ((object)lhs == null)
            {
                if ((object)rhs == null) return true;
                return false;
            }
            return lhs.Equals(rhs);
        }
        public static bool operator !=(DrillPairWrapper lhs, DrillPairWrapper rhs)
        {
            return !(lhs == rhs);
        }
        public override bool Equals(Object obj)
        {
            // The as-cast turns an object of any other type into null, which the typed overload
            // then receives.
            return Equals(obj as DrillPairWrapper);
        }

        /// <summary>
        /// The three values that make up a pair's identity; the struct's default hashing covers all
        /// of them.
        /// </summary>
        private struct DrillPairData
        {
            public TV7_Layer StartLayer;
            public TV7_Layer StopLayer;
            public TDrillLayerPairType Type;
        }
        private readonly DrillPairData data;

        public DrillPairWrapper(Rt_LayerStackManager.Interfaces.IDrillPairInfo argDrillPairInfo)
        {
            if (argDrillPairInfo == null)
            {
                throw new ArgumentNullException("argDrillPairInfo");
            }

            this.data.StartLayer = argDrillPairInfo.GetState_StartLayerId();
            this.data.StopLayer = argDrillPairInfo.GetState_StopLayerId();
            // The layer-stack info carries flags rather than a pair type, so GetDrillPairType maps
            // those flags to one.
            this.data.Type = GetDrillPairType(argDrillPairInfo);
        }

        public DrillPairWrapper(RT_PCB.IPCB_DrillLayerPair argDrillLayerPair)
        {
            if (argDrillLayerPair == null)
            {
                throw new ArgumentNullException("argDrillLayerPair");
            }

            // Both layer objects must exist. A missing one throws ArgumentNullException before any
            // field is set.
            IPCB_LayerObject start = argDrillLayerPair.GetState_StartLayer();
            if (start == null)
            {
                throw new ArgumentNullException("start");
            }
            IPCB_LayerObject stop = argDrillLayerPair.GetState_StopLayer();
            if (stop == null)
            {
                throw new ArgumentNullException("stop");
            }

            this.data.StartLayer = start.V7_LayerID();
            this.data.StopLayer = stop.V7_LayerID();
            this.data.Type = argDrillLayerPair.GetState_DrillLayerPairType();
        }

        public override int GetHashCode()
        {
            return data.GetHashCode();
        }

        private TDrillLayerPairType GetDrillPairType(Rt_LayerStackManager.Interfaces.IDrillPairInfo argDrillPairInfo)
        {
            // Micro-via is tested first, so info flagged as both micro-via and back-drill becomes
            // MicroVia. With neither flag set, the pair is Normal.
            if (argDrillPairInfo.GetState_IsMicroVia())
            {
                return TDrillLayerPairType.eDrillLayerPairType_MicroVia;
            }

            if (argDrillPairInfo.GetState_IsBackDrill())
            {
                return TDrillLayerPairType.eDrillLayerPairType_BackDrill;
            }

            return TDrillLayerPairType.eDrillLayerPairType_Normal;
        }
    }
}
