/*
 * Wraps either a placement guide line or a guide snap point for the board guide manager, recording
 * which kind at construction so the private coordinate helpers can cast PlacementGuide to the
 * right interface. X and Y are shown and edited as text relative to the board origin, converted
 * through LengthValueConverter in the document's measurement system, while the native guide stores
 * absolute coordinates. Each edit runs inside the document's InvokeDomainMethod and is followed by
 * UpdateBoard, which advances the grid manager state, marks the board changed and redraws it,
 * before the matching change event is raised. Update swaps the document object and refreshes the
 * coordinate strings when its measurement system has changed.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardGuideManager
{
    internal class GuidePlacementViewModel : NotifyPropertyChangedBase
    {
        public const string NameFieldName = "Name";
        public const string EnabledFieldName = "Enabled";
        public const string ColorFieldName = "Color";

        private readonly LengthValueConverter lengthFormatter;

        private readonly GuidePlacementType guidePlacementType;

        private readonly IPCB_GridManager gridManager;

        private PcbBaseDocumentDataObject documentDataObject;
        /// <summary>
        /// Taken from the document at construction and compared against the current document in
        /// UpdateMeasurementSystemIfNeeded.
        /// </summary>
        private MeasurementSystem lastUsedMeasurementSystem;

        /// <summary>
        /// Names the line by its orientation, testing horizontal, vertical, +45 and -45 degrees in
        /// that order; only the first two set IsHorizontal or IsVertical, and any other orientation
        /// throws NotSupportedException.
        /// </summary>
        public GuidePlacementViewModel(
            PcbBaseDocumentDataObject documentDataObject,
            IPCB_PlacementGuideLine placementGuideLine,
            IPCB_GridManager gridManager,
            LengthValueConverter lengthFormatter)
        {
            this.guidePlacementType = GuidePlacementType.Line;
            this.documentDataObject = documentDataObject;
            lastUsedMeasurementSystem = documentDataObject.MeasurementSystem;
            this.gridManager = gridManager;
            this.lengthFormatter = lengthFormatter;

            PlacementGuide = placementGuideLine;

            if (placementGuideLine.IsHorizontal())
            {
                Name = Properties.Resources.Horizontal;

                IsHorizontal = true;
            }
            else if (placementGuideLine.IsVertical())
            {
                Name = Properties.Resources.Vertical;

                IsVertical = true;
            }
            else if (placementGuideLine.IsPlus45Degrees())
            {
                Name = Properties.Resources.Plus45Degrees;
            }
            else if (placementGuideLine.IsMinus45Degrees())
            {
                Name = Properties.Resources.Minus45Degrees;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Snap points have no orientation, so IsHorizontal and IsVertical stay false.
        /// </summary>
        public GuidePlacementViewModel(
            PcbBaseDocumentDataObject documentDataObject,
            IPCB_PlacementGuideSnapPoint placementGuideSnapPoint,
            IPCB_GridManager gridManager,
            LengthValueConverter lengthFormatter)
        {
            this.guidePlacementType = GuidePlacementType.Point;
            this.documentDataObject = documentDataObject;
            lastUsedMeasurementSystem = documentDataObject.MeasurementSystem;
            this.gridManager = gridManager;
            this.lengthFormatter = lengthFormatter;

            PlacementGuide = placementGuideSnapPoint;
            Name = Properties.Resources.SnapPoint;
        }

        /// <summary>
        /// The new object is stored first, because UpdateMeasurementSystemIfNeeded compares against
        /// its measurement system.
        /// </summary>
        public void Update(PcbBaseDocumentDataObject newDocumentDataObject)
        {
            this.documentDataObject = newDocumentDataObject;
            UpdateMeasurementSystemIfNeeded();
        }

        public IPCB_RealPlacementGuide PlacementGuide { get; }

        public string Name { get; }

        public bool IsHorizontal { get; }

        public bool IsVertical { get; }

        public bool Enabled
        {
            get
            {
                return IsAvailable() && PlacementGuide.GetProperty_Enabled();
            }
            set
            {
                this.documentDataObject?.InvokeDomainMethod(() =>
                {
                    PlacementGuide.SetProperty_Enabled(value);
                });

                UpdateBoard();

                OnPropertyChanged(EnabledFieldName);
            }
        }

        public uint Color
        {
            get
            {
                if (!IsAvailable())
                {
                    return 0;
                }

                return PlacementGuide.GetProperty_Color();
            }
            set
            {
                this.documentDataObject?.InvokeDomainMethod(() =>
                {
                    PlacementGuide.SetProperty_Color(value);
                });

                UpdateBoard();

                OnPropertyChanged(ColorFieldName);
            }
        }

        public string XString
        {
            get
            {
                // The converter receives the position relative to the board origin, not the native
                // absolute X; an unavailable guide yields null.
                return IsAvailable() ? (string)lengthFormatter.Convert(GetRelativeX(), this.documentDataObject.MeasurementSystem) : null;
            }
            set
            {
                // The current relative X is passed as the base value for parsing; on failure the
                // error text is thrown as a ValidationException, so nothing is written and no
                // change is raised.
                if (!lengthFormatter.TryConvertBack(value, this.documentDataObject.MeasurementSystem, GetRelativeX(), out int val, out string error))
                {
                    throw new ValidationException(error);
                }

                // The parsed value is relative, so SetRelativeX adds the board origin back before
                // the absolute position is stored.
                this.documentDataObject?.InvokeDomainMethod(() =>
                {
                    SetRelativeX(val);
                });

                UpdateBoard();

                OnPropertyChanged(nameof(XString));
            }
        }

        public string YString
        {
            get
            {
                return IsAvailable() ? (string)lengthFormatter.Convert(GetRelativeY(), this.documentDataObject.MeasurementSystem) : null;
            }
            set
            {
                if (!lengthFormatter.TryConvertBack(value, this.documentDataObject.MeasurementSystem, GetRelativeY(), out int val, out string error))
                {
                    throw new ValidationException(error);
                }

                this.documentDataObject?.InvokeDomainMethod(() =>
                {
                    SetRelativeY(val);
                });

                UpdateBoard();

                OnPropertyChanged(nameof(YString));
            }
        }

        private void UpdateMeasurementSystemIfNeeded()
        {
            // Events are raised only on an actual change of system, so repeated Update calls with
            // the same system raise nothing.
            if (lastUsedMeasurementSystem != documentDataObject.MeasurementSystem)
            {
                lastUsedMeasurementSystem = documentDataObject.MeasurementSystem;
                OnPropertyChanged(nameof(XString));
                OnPropertyChanged(nameof(YString));
            }
        }

        /// <summary>
        /// Available means a non-null guide with a nonzero native object address; only the getters
        /// check it.
        /// </summary>
        private bool IsAvailable()
        {
            return PlacementGuide != null && PlacementGuide.I_ObjectAddress() != IntPtr.Zero;
        }

        /// <summary>
        /// gridManager and documentDataObject are used here without null checks, so both must be
        /// set when any setter runs.
        /// </summary>
        private void UpdateBoard()
        {
            this.gridManager.NextStateID();
            this.documentDataObject.CurrentBoard.SetState_DocumentHasChanged();
            (this.documentDataObject.CurrentBoard.GetState_GraphicalView() as GraphicalInterface.IPCBGraphicalViewInterface)?.ZoomRedraw(false, false);
        }

        private int GetAbsX()
        {
            // Dispatches on the kind captured at construction; the default branch is reached only
            // with an enum value other than Line or Point.
            switch (guidePlacementType)
            {
                case GuidePlacementType.Line:
                    return (PlacementGuide as IPCB_PlacementGuideLine).GetProperty_X();
                case GuidePlacementType.Point:
                    return (PlacementGuide as IPCB_PlacementGuideSnapPoint).GetProperty_X();
                default:
                    throw new NotSupportedException("unsupported placement kind");
            }
        }

        private int GetAbsY()
        {
            switch (guidePlacementType)
            {
                case GuidePlacementType.Line:
                    return (PlacementGuide as IPCB_PlacementGuideLine).GetProperty_Y();
                case GuidePlacementType.Point:
                    return (PlacementGuide as IPCB_PlacementGuideSnapPoint).GetProperty_Y();
                default:
                    throw new NotSupportedException("unsupported placement kind");
            }
        }

        private void SetAbsX(int value)
        {
            switch (guidePlacementType)
            {
                case GuidePlacementType.Line:
                    {
                        // The line is moved with MoveOriginTo, passing its current Y so that only
                        // X changes.
                        var placeGuideLine = (PlacementGuide as IPCB_PlacementGuideLine);
                        placeGuideLine.MoveOriginTo(value, placeGuideLine.GetProperty_Y());
                        break;
                    }
                case GuidePlacementType.Point:
                    {
                        (PlacementGuide as IPCB_PlacementGuideSnapPoint).SetProperty_X(value);
                        break;
                    }
                default:
                    throw new NotSupportedException("unsupported placement kind");
            }
        }

        private void SetAbsY(int value)
        {
            switch (guidePlacementType)
            {
                case GuidePlacementType.Line:
                    {
                        // Same as SetAbsX for lines, but keeps the current X and moves only Y.
                        var placeGuideLine = (PlacementGuide as IPCB_PlacementGuideLine);
                        placeGuideLine.MoveOriginTo(placeGuideLine.GetProperty_X(), value);
                        break;
                    }
                case GuidePlacementType.Point:
                    {
                        (PlacementGuide as IPCB_PlacementGuideSnapPoint).SetProperty_Y(value);
                        break;
                    }
                default:
                    throw new NotSupportedException("unsupported placement kind");
            }
        }

        /// <summary>
        /// Example: a guide at absolute X 15000 on a board with origin X 5000 reads as 10000.
        /// </summary>
        private int GetRelativeX()
        {
            return GetAbsX() - GetBoardOriginX();
        }

        private int GetRelativeY()
        {
            return GetAbsY() - GetBoardOriginY();
        }

        /// <summary>
        /// Read from the current board on every call, so a moved board origin changes the relative
        /// values shown without touching the guide.
        /// </summary>
        private int GetBoardOriginX()
        {
            return this.documentDataObject.CurrentBoard.GetProperty_OriginX();
        }

        private int GetBoardOriginY()
        {
            return this.documentDataObject.CurrentBoard.GetProperty_OriginY();
        }

        /// <summary>
        /// Inverse of GetRelativeX: entering 10000 with origin 5000 stores absolute 15000.
        /// </summary>
        private void SetRelativeX(int value)
        {
            SetAbsX(value + GetBoardOriginX());
        }

        private void SetRelativeY(int value)
        {
            SetAbsY(value + GetBoardOriginY());

        }

        /// <summary>
        /// Prompts the user to pick a point on the board; the chosen location is absolute, so it is
        /// written with SetAbsX and SetAbsY without origin adjustment. Returns false, with nothing
        /// changed, when the pick does not succeed.
        /// </summary>
        public bool ChoosePointGraphically()
        {
            int x = 0;
            int y = 0;

            bool isSuccessful = this.documentDataObject.CurrentBoard.ChooseLocation(ref x, ref y, Properties.Resources.ChooseLocationPrompt);

            if (isSuccessful)
            {
                // For a line, SetAbsX then SetAbsY each call MoveOriginTo, so the line moves in
                // two steps and ends at both chosen coordinates.
                this.documentDataObject?.InvokeDomainMethod(() =>
                {
                    SetAbsX(x);
                    SetAbsY(y);
                });

                UpdateBoard();
                OnPropertyChanged(nameof(XString));
                OnPropertyChanged(nameof(YString));

                return true;
            }
            return false;
        }

        /// <summary>
        /// Records which native interface PlacementGuide implements, set once per constructor.
        /// </summary>
        private enum GuidePlacementType
        {
            Line,
            Point
        }
    }
}
