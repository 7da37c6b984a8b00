/*
 * Controls editability and visibility of track properties. While IsLockPrimitive is true, or
 * cannot be read, every property except Net is disabled. When the board of the first selected data
 * object is a 3D-routed board, position, length and mask-expansion properties are hidden, and
 * Layer shows only if 3D layout layers are enabled. SetInitialState applies both rules once.
 * ViewModelPropertyChanged re-applies the lock rule whenever IsLockPrimitive changes.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Views;
using Basic;
using RT_PCB;
using System.Linq;
using static Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PcbTrackDataObject;
using Melnotro.Designer.InteractiveProperties.Contracts;
using TrackPropertiesViewModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.PcbTrackViewModel;
using PcbTrackDataObjectProperties = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PcbTrackDataObject;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    public class PcbTrackBehavior : BaseBehavior
    {
        public PcbTrackBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// The result is the inverse of CheckLockPrimitiveProperty.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            if (CheckLockPrimitiveProperty(propertyName))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the property should be locked: IsLockPrimitive is on and the property
        /// is not Net.
        /// </summary>
        private bool CheckLockPrimitiveProperty(string propertyName)
        {
            // The ?? true treats a null ViewModel, a missing IsLockPrimitive property or a null
            // Value as locked. Example: with IsLockPrimitive false nothing is locked; with it
            // true, Width is locked and Net is not.
            if ((bool)(ViewModel?.GetPropertyByName(nameof(TrackPropertiesViewModel.IsLockPrimitive))?.Value ?? true)
                && propertyName != nameof(TrackPropertiesViewModel.Net))
            {
                return true;
            }

            return false;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // Each listed property re-queries GetPropertyEnabled. A property left out of this list
            // keeps its old enabled state after the lock is toggled.
            if (propertyName == nameof(TrackPropertiesViewModel.IsLockPrimitive))
            {
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.X));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.Y));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.Locked));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.Layer));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.RestrictedOnLayer));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.StartX));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.EndX));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.StartY));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.EndY));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.Length));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.Width));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.PasteMaskExpansionMode));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.PasteMaskExpansionEnabled));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.PasteMaskExpansion));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.SolderMaskExpansionMode));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.SolderMaskExpansionEnabled));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.SolderMaskExpansion));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.IsKeepoutForVia));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.IsKeepoutForTrack));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.IsKeepoutForCopper));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.IsKeepoutForSmdPad));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.IsKeepoutForThPad));
                UpdatePropertyEnabled(nameof(TrackPropertiesViewModel.Net));
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(TrackPropertiesViewModel.IsLockPrimitive));
            // This list matches the 3D-routed cases in GetPropertyVisible. Within this class,
            // visibility is refreshed only here, so it reflects the board state at initialization.
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.Locked));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.X));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.Y));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.Layer));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.StartX));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.EndX));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.StartY));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.EndY));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.Length));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.PasteMaskExpansionMode));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.PasteMaskExpansionEnabled));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.PasteMaskExpansion));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.SolderMaskExpansionMode));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.SolderMaskExpansionEnabled));
            UpdatePropertyVisible(nameof(TrackPropertiesViewModel.SolderMaskExpansion));
        }

        /// <summary>
        /// Only IsLockPrimitive changes are handled. Other property names are ignored by this
        /// override.
        /// </summary>
        public override void ViewModelPropertyChanged(string propertyName)
        {
            if (propertyName == nameof(TrackPropertiesViewModel.IsLockPrimitive))
            {
                UpdateDependentProperties(nameof(TrackPropertiesViewModel.IsLockPrimitive));
            }
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            // Visible is the default. Only the names listed below can be hidden, and only on a
            // 3D-routed board.
            var visible = true;

            switch (propertyName)
            {
                case nameof(PcbTrackDataObjectProperties.Locked):
                case nameof(PcbTrackDataObjectProperties.X):
                case nameof(PcbTrackDataObjectProperties.Y):
                case nameof(PcbTrackDataObjectProperties.StartX):
                case nameof(PcbTrackDataObjectProperties.StartY):
                case nameof(PcbTrackDataObjectProperties.Length):
                case nameof(PcbTrackDataObjectProperties.EndX):
                case nameof(PcbTrackDataObjectProperties.EndY):
                case nameof(PcbTrackDataObjectProperties.PasteMaskExpansionMode):
                case nameof(PcbTrackDataObjectProperties.PasteMaskExpansionEnabled):
                case nameof(PcbTrackDataObjectProperties.PasteMaskExpansion):
                case nameof(PcbTrackDataObjectProperties.SolderMaskExpansionMode):
                case nameof(PcbTrackDataObjectProperties.SolderMaskExpansionEnabled):
                case nameof(PcbTrackDataObjectProperties.SolderMaskExpansion):
                    if (Is3DRoutedBoard())
                    {
                        visible = false;
                    }
                    break;
                case nameof(PcbTrackDataObjectProperties.Layer):
                    if (Is3DRoutedBoard())
                    {
                        // On a 3D-routed board, Layer visibility follows PcbHelper's 3D layout
                        // layer setting instead of being hidden outright.
                        visible = PcbHelper.Is3DLayoutLayersEnabled();
                    }
                    break;
            }

            return visible;
        }

        /// <summary>
        /// Takes the board from the first data object only, so a selection spanning several objects
        /// is judged by its first element. For a combined selection, the first object must be a
        /// BasePcbDataObject to supply a board.
        /// </summary>
        private bool Is3DRoutedBoard()
        {
            IPCB_Board board = null;
            if (ViewModel is PcbTrackViewModel trackViewModel)
            {
                board = trackViewModel?.DataObjects?.FirstOrDefault()?.GetBoard();
            }
            else if (ViewModel is BaseCombinedSelectionViewModel combinedViewModel)
            {
                if (combinedViewModel?.DataObjects?.FirstOrDefault() is BasePcbDataObject dataObject)
                {
                    board = dataObject.GetBoard();
                }
            }

            // Returns false when no board was found, when the board is not an IPCB_Board3D, or
            // when Is3DRouted reports false.
            return board is IPCB_Board3D board3d && board3d.Is3DRouted();
        }
    }
}
