/*
 * Renders one layer of a section as a row, as wide as its owning stack render and one row high,
 * coloured by the layer's kind. It keeps its model and its owner, so handlers can reach the branch
 * section and the substack that the layer belongs to.
 */
using System.Linq;
using Melnotro.LayerStackManager.UI.ViewModels.Board.Models;
using Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// One layer row of a section render.
    /// </summary>
    public class LayerRender : BaseItemRenderer
    {
        public const double RowHeight = 22;

        public LayerRender(LayerSectionViewModel model, LayerStackRender layerStackRender)
        {
            Model = model;
            LayerStackRender = layerStackRender;
            // Read once here, so later changes to the stack render's width do not carry over.
            Width = layerStackRender.Width;
            Height = RowHeight;
            // Air gap takes precedence over electric, and a layer that is neither gets the
            // dielectric brush.
            Background = model.IsAirGap ? BoardRenderBrushService.LayerStack.AirGapBrush
                : model.IsElectric ? BoardRenderBrushService.LayerStack.CopperBrush
                : BoardRenderBrushService.LayerStack.DielectricBrush;
        }

        public LayerSectionViewModel Model { get; }

        public LayerStackRender LayerStackRender { get; }

        public BranchSectionViewModel GetBranchSectionModel()
        {
            return LayerStackRender.Model;
        }

        public BranchSectionStackViewModel GetStackSectionModel()
        {
            // Null when no substack of the branch has the layer's StackSectionId.
            return LayerStackRender.Model.Stacks.FirstOrDefault(x => x.Id == Model.StackSectionId);
        }

        /// <summary>
        /// Returns a new control over the same model and owner; the model is shared, not copied.
        /// </summary>
        public LayerRender Clone()
        {
            return new LayerRender(Model, LayerStackRender);
        }
    }
}
