/*
 * Yields the connection id of each pin from GetPinsBase(false), skipping Layer2Id.Empty; pins
 * sharing a connection repeat its id. IsGenericComponent defers to the part's SchData.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.DataModel.Objects.Extensions;
using Melnotro.Sch.Layer2Base.Design;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Extensions
{
    public static class PartExtensions
    {
        public static IEnumerable<Layer2Id> GetConnectedConnectionsIds(this PartBase part)
        {
            foreach (var pin in part.GetPinsBase(false))
            {
                var connectionId = pin.GetConnectionId();
                if (connectionId != Layer2Id.Empty)
                {
                    yield return connectionId;
                }
            }
        }

        public static bool IsGenericComponent(this Part part)
            => part.SchData.IsGenericComponent();
    }
}
