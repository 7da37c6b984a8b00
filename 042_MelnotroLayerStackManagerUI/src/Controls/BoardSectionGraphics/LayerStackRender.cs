using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// Draws one branch section as a column of layer rows below the summary header, and works out
    /// the outlines of selections and markers on it.
    /// </summary>
    public class LayerStackRender : BaseItemRenderer
    {
        public const double ColumnWidth = 340;
        public const double HeaderHeight = 110;

        private readonly List<LayerRender> layerRenders = new List<LayerRender>();

        public LayerStackRender(BranchSectionViewModel model, IList<BranchSectionViewModel> sections)
        {
            Model = model;
            Width = ColumnWidth;
            Height = HeaderHeight + sections.Max(x => x.Layers.Count) * LayerRender.RowHeight;
            Background = BoardRenderBrushService.LayerStack.AirGapBrush;
            foreach (var layer in model.Layers)
            {
                var render = new LayerRender(layer, this);
                SetTop(render, HeaderHeight + layerRenders.Count * LayerRender.RowHeight);
                layerRenders.Add(render);
                Children.Add(render);
            }
        }

        public BranchSectionViewModel Model { get; }

        /// <summary>
        /// The layers of one substack, from top to bottom, optionally only the enabled ones.
        /// </summary>
        public IEnumerable<LayerRender> GetLayerRenders(Guid stackId, bool enabledOnly)
        {
            return layerRenders.Where(x => x.Model.StackSectionId == stackId && (!enabledOnly || x.IsEnabled));
        }

        /// <summary>
        /// Replaces the selection with every layer of this section from the first selected layer
        /// to the last, in top to bottom order.
        /// </summary>
        public void FillLayerSequence(List<LayerRender> selected)
        {
            var indexes = selected.Select(x => layerRenders.IndexOf(x)).Where(x => x >= 0).ToList();
            if (indexes.Count == 0)
            {
                return;
            }
            var first = Math.Min(indexes[0], indexes[indexes.Count - 1]);
            var last = Math.Max(indexes[0], indexes[indexes.Count - 1]);
            selected.Clear();
            selected.AddRange(layerRenders.Skip(first).Take(last - first + 1).Where(x => !x.Model.IsAirGap));
        }

        /// <summary>
        /// The box around the given layers of this section, in board coordinates.
        /// </summary>
        public OverlaySettings GetSelectedLayersGeometry(List<LayerRender> selected)
        {
            var own = selected.Where(x => x.LayerStackRender == this).ToList();
            var top = own.Count == 0 ? HeaderHeight : own.Min(x => GetTop(x));
            var bottom = own.Count == 0 ? HeaderHeight : own.Max(x => GetTop(x) + x.Height);
            return new OverlaySettings { Left = GetLeft(this), Top = GetTop(this) + top, Width = Width, Height = bottom - top };
        }

        public OverlaySettings GetSectionOutline()
        {
            return new OverlaySettings { Width = Width, Height = Height };
        }

        /// <summary>
        /// Null when the substack has no enabled layer in this section.
        /// </summary>
        public OverlaySettings GetSelectedSubStackOverlaySettings(BranchSectionStackViewModel stack)
        {
            var layers = GetLayerRenders(stack.Id, true).ToList();
            return layers.Count == 0 ? null : GetSelectedLayersGeometry(layers);
        }

        public IEnumerable<OverlaySettings> GetInvalidStacksOverlaySettings()
        {
            yield return new OverlaySettings { Left = GetLeft(this), Top = GetTop(this), Width = Width, Height = Height, Reason = Model.StackErrors, IsCritical = true };
        }

        public IEnumerable<OverlaySettings> GetMaterialsMismatchedLayersSettings()
        {
            foreach (var render in layerRenders.Where(x => x.Model.MaterialMismatchReason != null))
            {
                var settings = GetSelectedLayersGeometry(new List<LayerRender> { render });
                settings.Reason = render.Model.MaterialMismatchReason;
                settings.IsCritical = render.Model.IsMaterialMismatchCritical;
                yield return settings;
            }
        }

        public Rect GetBounds(Visual relativeTo)
        {
            return new Rect(GetLeft(this), GetTop(this), Width, Height);
        }
    }
}
