/*
 * Wraps a real placement guide for a property view. Enabled and Color pass straight to the guide.
 * X and Y show positions relative to the owning board's origin and add that origin back before
 * writing. Each setter runs the change through Container's domain call, refreshes the board with
 * UpdateBoard, and only then raises its change notice. The base class reports a fixed name, zero
 * coordinates and read-only X and Y, so editing a position needs a subclass that overrides
 * GetX/SetX, GetY/SetY and the IsEditable flags.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using PCBInterfaces;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbRealPlacementGuideWrapper : PcbPlacementGuideWrapper
    {
        #region Constants and Fields

        /// <summary>
        /// Prompt text the board shows while the user picks a point in ChooseLocation.
        /// </summary>
        private const string ChooseLocationPrompt = "Choose Location";

        public PcbRealPlacementGuideWrapper(IPCB_RealPlacementGuide containedObject, IMeasurementSystemProvider pcbDataObject)
            : base(containedObject, pcbDataObject)
        {
        }

        public PcbRealPlacementGuideWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
            : base(emptyValue, pcbDataObject)
        {
        }

        #endregion

        /// <summary>
        /// Every property below checks this for null and then falls back to false, 0 or no action.
        /// </summary>
        public IPCB_RealPlacementGuide RealPlacementGuide
        {
            get { return GetWrappedObject<IPCB_RealPlacementGuide>(); }
        }

        #region Properties

        public bool Enabled
        {
            get
            {
                return RealPlacementGuide?.GetProperty_Enabled() ?? false;
            }
            set
            {
                if (RealPlacementGuide != null)
                {
                    Container?.InvokeDomainMethod(() => RealPlacementGuide.SetProperty_Enabled(value));
                    UpdateBoard();
                    NotifyPropertyChanged("Enabled");
                }
            }
        }

        public uint Color
        {
            get
            {
                return RealPlacementGuide?.GetProperty_Color() ?? 0;
            }
            set
            {
                if (RealPlacementGuide != null)
                {
                    Container?.InvokeDomainMethod(() => RealPlacementGuide.SetProperty_Color(value));
                    UpdateBoard();
                    NotifyPropertyChanged("Color");
                }
            }
        }

        public string Name
        {
            get
            {
                return GetName();
            }
        }

        /// <summary>
        /// Board coordinates are shown relative to the origin. A guide at board X 15000 with
        /// OwnerBoardOriginX 5000 reads as 10000, and entering 10000 stores 10000 + 5000 = 15000.
        /// </summary>
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX() - OwnerBoardOriginX;
            }
            set
            {
                if (RealPlacementGuide != null && IsEditableX)
                {
                    // A calculated entry gets the current displayed X as its numeric parameter
                    // before Compute, so the result stays origin-relative and the origin is added
                    // only once, below.
                    if (value.IsCalculated)
                    {
                        value.SetNumericParam(X);
                    }

                    var computed = value.Compute();

                    Container?.InvokeDomainMethod(() => SetX((int)computed + OwnerBoardOriginX));

                    UpdateBoard();

                    NotifyPropertyChanged("X");
                    NotifyPropertyChanged("MeasurementSystem");
                }
            }
        }

        /// <summary>
        /// Y follows the same origin-relative rule as X, using OwnerBoardOriginY.
        /// </summary>
        public SmartNumericValue<int> Y
        {
            get
            {
                return GetY() - OwnerBoardOriginY;
            }
            set
            {
                if (RealPlacementGuide != null && IsEditableY)
                {
                    if (value.IsCalculated)
                    {
                        value.SetNumericParam(Y);
                    }

                    var computed = value.Compute();

                    Container?.InvokeDomainMethod(() => SetY((int)computed + OwnerBoardOriginY));

                    UpdateBoard();

                    NotifyPropertyChanged("Y");
                    NotifyPropertyChanged("MeasurementSystem");
                }
            }
        }

        /// <summary>
        /// Both default to false, so the X and Y setters and ChoosePointGraphically write nothing
        /// unless a subclass opts in.
        /// </summary>
        public virtual bool IsEditableX { get { return false; } }
        public virtual bool IsEditableY { get { return false; } }

        #endregion

        #region Methods

        /// <summary>
        /// ChooseLocation fills x and y in board coordinates. Subtracting the origin here cancels
        /// the origin that the X and Y setters add, so a picked board X of 15000 with origin 5000
        /// is stored as 15000. The method returns false and leaves the guide unchanged when the
        /// pick fails or there is no owner board.
        /// </summary>
        public bool ChoosePointGraphically()
        {
            int x = 0;
            int y = 0;
            bool success = ChooseLocation(ref x, ref y);
            if (success)
            {
                if (IsEditableX)
                {
                    X = x - OwnerBoardOriginX;
                }

                if (IsEditableY)
                {
                    Y = y - OwnerBoardOriginY;
                }
            }
            return success;
        }

        /// <summary>
        /// Overridable hooks for the concrete guide kind; the base versions report "Unknown" and
        /// position 0 and ignore writes. GetX and GetY work in board coordinates, without the
        /// origin offset.
        /// </summary>
        protected virtual string GetName()
        {
            return "Unknown";
        }

        protected virtual int GetX()
        {
            return 0;
        }

        protected virtual void SetX(int value)
        {
        }

        protected virtual int GetY()
        {
            return 0;
        }

        protected virtual void SetY(int value)
        {
        }

        /// <summary>
        /// Called after each edit so the board records the change and the view repaints.
        /// GridManager and GraphicalView may be null and are then skipped, but OwnerBoard has no
        /// null check here, so it must be set before any setter runs.
        /// </summary>
        protected void UpdateBoard()
        {
            GridManager?.NextStateID();
            OwnerBoard.SetState_DocumentHasChanged();
            GraphicalView?.ZoomRedraw(false, false);
        }

        /// <summary>
        /// Returns false when OwnerBoard is null, which ChoosePointGraphically treats like a
        /// cancelled pick.
        /// </summary>
        protected bool ChooseLocation(ref int x, ref int y)
        {
            return OwnerBoard?.ChooseLocation(ref x, ref y, ChooseLocationPrompt) ?? false;
        }

        #endregion
    }
}
