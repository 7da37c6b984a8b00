/*
 * Presents the bending line selected on a PCB board outline as bindable properties for an
 * interactive property panel. Initialize stores the parent outline's selected bending line, and
 * the accessors read and write that one line, falling back to values such as NaN, int.MaxValue, 0
 * or false when none is selected. Writes go through CallDomainSetter or InvokeDomainMethod. Start
 * and stop coordinates pass through the base class's TranslateX/YCoordForGet and ForSet helpers.
 * Length, X and Y are computed from the endpoints rather than stored, and layer stack region names
 * come from asking the parent outline which regions the line crosses.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbBendDataObject : PcbPrimitiveDataObject, IPcbPrimitiveWithLocation, IDataObject
    {
        /// <summary>
        /// Assigned only in Initialize and null when no line is selected or the parent is not a
        /// board outline; every accessor below works on this reference.
        /// </summary>
        private IPCB_BendingLine currentBendingLine;


        public override void Initialize()
        {
            base.Initialize();
            // The selection is read once here, so a later change of selection on the board is not
            // seen until Initialize runs again.
            currentBendingLine = ParentObject?.GetState_SelectedBendingLine();
        }
        
        
        public IPCB_BendingLine GetSelectedBendingLine()
        {
            return currentBendingLine;
        }

        public string BendName { get => GetBendName(); set => SetBendName(value); }
        public int StartX 
        { 
            get => GetLocationStartX(); 
            set => SetLocationStartX(value);  
        }

        public int StartY 
        { 
            get => GetLocationStartY(); 
            set => SetLocationStartY(value);  
        }

        public int StopX
        {
            get => GetLocationStopX(); 
            set => SetLocationStopX(value);
        }

        public int StopY
        {
            get => GetLocationStopY(); 
            set => SetLocationStopY(value);
        }

        public double Angle { get => GetAngle(); set => SetAngle(value); }
        public int Length { get => GetBendLength(); set => SetBendLength(value); }
        public int Radius { get => GetRadius(); set => SetRadius(value); }

        public double BendAngle { get => GetBendAngle(); set => SetBendAngle(value); }

        public int X { get => GetX(); set => SetX(value); }
        public int Y { get => GetY(); set => SetY(value); }

        public bool BendLocked { get => GetBendLocked(); set => SetBendLocked(value); }
        /// <summary>
        /// Overrides the base Locked so it maps to the same lock state as BendLocked; both
        /// properties read and write one value.
        /// </summary>
        public override bool Locked { get => GetBendLocked(); set => SetBendLocked(value); }

        public int FoldIndex { get => GetFoldIndex(); set => SetFoldIndex(value); }

        private int GetRadius()
        {
            // int.MaxValue stands in for "no value" when no line is selected, the same sentinel
            // GetBendLength uses.
            return currentBendingLine?.GetState_Radius() ?? int.MaxValue;
        }

        private void SetRadius(int newValue)
        {
            CallDomainSetter<int>(val => currentBendingLine.SetState_Radius(val), newValue);
            // Raised after the domain write so a bound view reads the new radius back.
            OnPropertyChanged(nameof(Radius));
        }

        private double GetBendAngle()
        {
            return currentBendingLine?.GetState_Angle() ?? double.NaN;
        }

        private void SetBendAngle(double newAngle)
        {
            CallDomainSetter<double>(val => currentBendingLine.SetState_Angle(val), newAngle);
            OnPropertyChanged(nameof(BendAngle));
        }

        private double GetAngle()
        {
            if (currentBendingLine == null)
                return double.NaN;
            // Angle is the line's rotation property, separate from BendAngle, which reads
            // GetState_Angle.
            return currentBendingLine.GetProperty_Rotation();
        }
        private void SetAngle(double newValue)
        {
            CallDomainSetter<double>(val => currentBendingLine.SetProperty_Rotation(val), newValue);
            OnPropertyChanged(nameof(Angle));
        }

        private int GetBendLength()
        {
            if (currentBendingLine == null)
                return int.MaxValue;
            // Euclidean distance between the displayed endpoints, rounded to an int; for example,
            // start (0,0) and stop (30,40) give sqrt(900+1600) = 50.
            return Convert.ToInt32(Math.Sqrt(Math.Pow(StartX - StopX, 2) + Math.Pow(StartY - StopY, 2)));
        }

        private void SetBendLength(int newDistance)
        {
            // Keeps the start point and the direction given by Angle in degrees, and recomputes
            // the stop point newDistance away; for example, start (100,100), Angle 90 and distance
            // 50 give about (100,150), which is then translated for setting.
            int translatedX = TranslateXCoordForSet(Convert.ToInt32(StartX + (Math.Cos(AngleToRadians(Angle)) * newDistance)));
            int translatedY = TranslateYCoordForSet(Convert.ToInt32(StartY + (Math.Sin(AngleToRadians(Angle)) * newDistance)));

            // The raw from point is passed back unchanged, so only the stop point moves.
            TrySetBendLocations(GetFromPoint(), new TCoordPoint() { x = translatedX, y = translatedY });
        }

        private double AngleToRadians(double angle)
        {
            return (Math.PI / 180) * angle;
        }
        
        private void SetBendName(string value)
        {
            InvokeDomainMethod(() => currentBendingLine?.SetProperty_Name(value));
        }

        private string GetBendName()
        {
            string bendName = currentBendingLine?.GetProperty_Name();
            return bendName;
        }

        /// <summary>
        /// Display value of the raw from point; with no line selected, the default TCoordPoint is
        /// translated.
        /// </summary>
        private int GetLocationStartX() => TranslateXCoordForGet(GetFromPoint().x);

        private int GetLocationStartY() => TranslateYCoordForGet(GetFromPoint().y);

        private void SetLocationStartX(int newValue)
        {
            var start = GetFromPoint();
            // Only the new X is translated; Y is kept as the raw stored value and the stop point
            // is written back unchanged.
            TrySetBendLocations(new TCoordPoint() { x = TranslateXCoordForSet(newValue), y = start.y }, GetToPoint());
        }

        private void SetLocationStartY(int newValue)
        {
            var start = GetFromPoint();
            TrySetBendLocations(new TCoordPoint() { x = start.x, y = TranslateYCoordForSet(newValue) }, GetToPoint());
        }

        private int GetLocationStopX() => TranslateXCoordForGet(GetToPoint().x);

        private int GetLocationStopY() => TranslateYCoordForGet(GetToPoint().y);

        private void SetLocationStopX(int newValue)
        {
            var start = GetToPoint();
            // Mirrors the start setters: the from point is kept and only the stop X is translated.
            TrySetBendLocations(GetFromPoint(), new TCoordPoint() { x = TranslateXCoordForSet(newValue), y = start.y });
        }

        private void SetLocationStopY(int newValue)
        {
            var start = GetToPoint();
            TrySetBendLocations(GetFromPoint(), new TCoordPoint() { x = start.x, y = TranslateYCoordForSet(newValue) });
        }

        private void TrySetBendLocations(TCoordPoint startPoint, TCoordPoint stopPoint)
        {
            // Both endpoints are written within one domain invocation, the from point first.
            InvokeDomainMethod(() =>
            {
                currentBendingLine?.SetProperty_FromPoint(startPoint);
                currentBendingLine?.SetProperty_ToPoint(stopPoint);
            });
        }


        private void TryMoveByXY(int dX, int dY)
        {
            // Shifts the whole line by the delta, so its length and direction stay the same.
            InvokeDomainMethod(() => currentBendingLine?.MoveByXY(dX, dY));
        }

        private TCoordPoint GetToPoint()
        {
            return currentBendingLine?.GetProperty_ToPoint() ?? new TCoordPoint();
        }

        private TCoordPoint GetFromPoint()
        {
            return currentBendingLine?.GetProperty_FromPoint() ?? new TCoordPoint();
        }

        private int GetX() => StartX;

        /// <summary>
        /// The delta is taken from the displayed StartX; for example, StartX 200 and a new value of
        /// 250 move the line by (50, 0).
        /// </summary>
        private void SetX(int newValue) => TryMoveByXY(newValue - StartX, 0);

        private int GetY() => StartY;

        private void SetY(int newValue) => TryMoveByXY(0, newValue - StartY);

        private bool GetBendLocked()
        {
            return currentBendingLine?.GetState_Locked() ?? false;
        }
        private void SetBendLocked(bool newValue)
        {
            InvokeDomainMethod(() => currentBendingLine?.SetState_Locked(newValue));
        }

        private int GetFoldIndex()
        {
            // 0 is returned when no line is selected.
            return currentBendingLine?.GetState_FoldIndex() ?? 0;
        }

        private void SetFoldIndex(int index)
        {
            InvokeDomainMethod(() => currentBendingLine?.SetState_FoldIndex(index));
        }


        private ObservableCollectionEx<PcbLayerStackRegionWrapper> pcbLayerStackRegions;
        public ObservableCollectionEx<PcbLayerStackRegionWrapper> LayerStackRegions
        {
            // Built on first read and then cached, so it is not rebuilt if the line later moves
            // across other regions.
            get { return pcbLayerStackRegions ??= GetLayerStackRegions(); }
        }

        private ObservableCollectionEx<PcbLayerStackRegionWrapper> GetLayerStackRegions()
        {
            IEnumerable<string> regionNames = GetLayerStackRegionNames();
            return new ObservableCollectionEx<PcbLayerStackRegionWrapper>(regionNames.Select(item => new PcbLayerStackRegionWrapper(item, this)));
        }
        
        public IEnumerable<string> GetLayerStackRegionNames()
        {
            // An iterator, so nothing below runs until it is enumerated, and each enumeration
            // queries the outline again.
            if (currentBendingLine == null)
                yield break;

            // Must run before the count and name reads, which read the result of this intersection
            // query.
            ParentObject.FindIntersectedRegions(currentBendingLine);
            int stacksCount = ParentObject.IntersectedRegionsCount();
            for (int i = 0; i < stacksCount; i++)
            {
                string regionName = ParentObject.GetState_IntersectedRegionName(i);
                // Regions without a name are left out.
                if (string.IsNullOrEmpty(regionName))
                    continue;
                yield return regionName;
            }
        }

        public PcbBendDataObject()
        {
        }

        public PcbBendDataObject(IPCB_BoardOutline parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Hides the base ParentObject with a typed view that is null when the parent is not a
        /// board outline.
        /// </summary>
        protected new IPCB_BoardOutline ParentObject => base.ParentObject as IPCB_BoardOutline;


        /// <summary>
        /// Constant identifier this data object reports through the base ObjectId.
        /// </summary>
        public override int ObjectId => 26;
    }
}
