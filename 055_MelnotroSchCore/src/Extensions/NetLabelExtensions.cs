/*
 * A net label counts as floating only when its sole connection is empty and holds just one net
 * label, no directive objects and no pins; unlike the directive check, having no connections at
 * all gives false.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using System;
using System.Linq;

namespace Melnotro.Sch.Core.Extensions
{
    public static class NetLabelExtensions
    {
        public static bool IsFloating(this NetLabel netLabel, Func<Layer2Id, SchematicObject> dataProvider)
        {
            var connectionIds = netLabel.GetConnectionsIds();
            if (connectionIds.Count == 1)
            {
                var connection = dataProvider(connectionIds[0]) as Connection;
                if (connection is IConnectionEmpty && connection.GetNetLabelsIds().Count == 1 && connection.GetDirectiveObjectsIds().Count == 0 && !connection.GetConnectedPinsIds().Any())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
