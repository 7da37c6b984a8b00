using System;
using System.Collections.Generic;
using System.Linq;

namespace PDNA.DataModel
{
    /// <summary>
    /// A layer of the board as the analyzer shows it; Info holds the board's own layer name where the
    /// layer has one. A synthetic layer is one the analyzer adds and the board lacks (LayerObj is null).
    /// </summary>
    public class LayerObject
    {
        public string DisplayedName { get; set; }

        public LayerInfo Info { get; set; }

        public IPCB_LayerObject LayerObj { get; set; }

        public bool IsSynthetic { get; set; }

        /// <summary>
        /// The layer the solver's (ODB++) name stands for: the board's layer name, written in any case with
        /// underscores for spaces; null when none matches.
        /// </summary>
        public static LayerObject FindByOdbName(string odbName, IEnumerable<LayerObject> layers)
        {
            return layers.FirstOrDefault(x => string.Equals((x.Info?.LayerName ?? x.DisplayedName ?? "").Replace(' ', '_'),
                (odbName ?? "").Replace(' ', '_'), StringComparison.OrdinalIgnoreCase));
        }
    }

    public class LayerInfo
    {
        public string LayerName { get; set; }
    }
}
