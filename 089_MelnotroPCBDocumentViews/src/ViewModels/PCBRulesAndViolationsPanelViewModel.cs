using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Wpf;
using Melnotro.PCB.DocumentViews.Models;
using PCBInterfaces;
using RT_PCB;
using ServerDocumentReference = DXP.ServerDocumentReference;

namespace Melnotro.PCB.DocumentViews.ViewModels
{
    /// <summary>
    /// View model of the rules and violations panel of one board document: the board's violations,
    /// split into active and waived ones, and the highlight of the selected violation on the board.
    /// </summary>
    public class PCBRulesAndViolationsPanelViewModel : NotifyPropertyChangedBase, IVisibilityHandler
    {
        private readonly IPCB_Board2 pcbBoard;

        private ICommand selectionChangedCommand;

        public PCBRulesAndViolationsPanelViewModel(ServerDocumentReference pcbDocumentReference)
        {
            if (pcbDocumentReference == null || !pcbDocumentReference.IsAlive)
            {
                throw new System.ArgumentException("pcbDocumentReference object can not be null.");
            }

            pcbBoard = (pcbDocumentReference.Document as IPCBDocumentInterface)?.GetIBoard();
            if (pcbBoard == null)
            {
                throw new System.ArgumentException("Unable to get pcbBoard object.");
            }
        }

        public ObservableCollection<Violation> Violations { get; } = new ObservableCollection<Violation>();

        public ObservableCollection<Violation> WaivedViolations { get; } = new ObservableCollection<Violation>();

        public Violation SelectedViolation { get; set; }

        public Violation SelectedWaivedViolation { get; set; }

        /// <summary>
        /// The view collapses the waived violations grid while this is false.
        /// </summary>
        public bool HasWaivedViolations => WaivedViolations.Count > 0;

        public bool Select { get; set; } = true;

        public bool ClearExisting { get; set; } = true;

        public ICommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand = new RelayCommand<GridTypes>(OnSelectionChanged));

        public void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            LoadViolations();
        }

        /// <summary>
        /// Reads every violation marked on the board; a waived one goes to the waived list.
        /// </summary>
        public void LoadViolations()
        {
            Violations.Clear();
            WaivedViolations.Clear();

            var iterator = pcbBoard.BoardIterator_Create();
            try
            {
                iterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eViolationObject));
                for (var primitive = iterator.FirstPCBObject(); primitive != null; primitive = iterator.NextPCBObject())
                {
                    if (primitive is IPCB_Violation data)
                    {
                        var violation = new Violation { Description = data.GetState_Description(), Data = data };
                        (data.GetState_Waived() ? WaivedViolations : Violations).Add(violation);
                    }
                }
            }
            finally
            {
                pcbBoard.BoardIterator_Destroy(ref iterator);
            }

            OnPropertyChanged(nameof(HasWaivedViolations));
        }

        /// <summary>
        /// A new selection in a violations grid highlights that violation on the board; rules and
        /// rule classes have no object on the board to show.
        /// </summary>
        private void OnSelectionChanged(GridTypes gridType)
        {
            var violation = gridType == GridTypes.Violations ? SelectedViolation
                : gridType == GridTypes.WaivedViolations ? SelectedWaivedViolation
                : null;
            if (violation?.Data == null)
            {
                return;
            }

            var methods = Select
                ? new THighlightMethodSet(THighlightMethod.eHighlightMethod_Select)
                : new THighlightMethodSet();
            pcbBoard.SetState_Navigate_HighlightObjectList(methods, ClearExisting);
            pcbBoard.AddObjectToHighlightObjectList(violation.Data);
        }
    }
}
