/*
 * Lists the advanced route modes that a routing options page marks as enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public static class RoutingHelper
    {
        /// <summary>
        /// Every TAdvancedRouteMode value is probed in enum order. A null options page yields an
        /// empty list rather than null, and each call returns a new list the caller may modify.
        /// </summary>
        public static IList<TAdvancedRouteMode> GetEnabledRoutingConflictResolutions(IPCB_RoutingOptionsPage options)
        {
            if (!(options is null))
            {
                var enabled = new List<TAdvancedRouteMode>();
                var allResolutionModes = Enum.GetValues(typeof(TAdvancedRouteMode)).Cast<TAdvancedRouteMode>();
                foreach (var mode in allResolutionModes)
                {
                    if (options.GetState_ConflictModeEnabled(mode))
                    {
                        enabled.Add(mode);
                    }
                }

                return enabled;
            }

            return new List<TAdvancedRouteMode>();
        }
    }
}
