/*
 * Mutable description of one printed page: its name, type, layer list, display flags and pad font
 * size, with Clone producing an independent copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers
{
    public class Page : ICloneable
    {
        public string Name { get; set; }

        public PageType PageType { get; set; }

        public IList<PageLayer> Layers { get; set; }

        public bool ShowSurfaceMount { get; set; }

        public bool ShowThroughHole { get; set; }

        public bool ShowHoles { get; set; }

        public bool ShowDesignViews { get; set; }

        public bool MirrorLayers { get; set; }

        public bool ShowPadNumbers { get; set; }

        public bool ShowPadNets { get; set; }

        public int PadFontSize { get; set; }

        /// <summary>
        /// Copies every property and clones each layer, so adding, removing or editing layers on
        /// the copy leaves the original's PageLayer objects untouched. A null Layers stays null,
        /// the copy's list is always a List, and a null element would throw here.
        /// </summary>
        public object Clone() =>
            new Page {
                Name = Name,
                PageType = PageType,
                ShowSurfaceMount = ShowSurfaceMount,
                ShowThroughHole = ShowThroughHole,
                ShowHoles = ShowHoles,
                ShowDesignViews = ShowDesignViews,
                MirrorLayers = MirrorLayers,
                ShowPadNumbers = ShowPadNumbers,
                ShowPadNets = ShowPadNets,
                PadFontSize = PadFontSize,
                Layers = Layers?.Select(l => l.Clone() as PageLayer).ToList(),
            };
    }
}
