/*
 * Collects the mesh result points of the current simulation as board coordinates with their
 * voltage or current density value. It keeps only the points inside the chosen scope and sorts
 * them so that the most extreme value comes first. Refresh rebuilds this list, and it must run
 * before navigation can see new results. GoToFirst, ShowNext and ShowPrev move
 * CurrentLocationIndex through the list, and Navigate zooms the board to the point at that index.
 * The list and the index are shared state; the index is -1 while the list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using PDNAnalyzer.Common;
using PDNAnalyzer.Data;
using PDNAnalyzer.Data.Settings;

namespace PDNAnalyzer.Source_Code.WorstCasesHighlighting
{
    /// <summary>
    /// The places of the results with the highest (or lowest) value of the mesh shown, in the design or in the
    /// board view, and the one the user is at; each place can be zoomed to.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Reset makes the first place current; NotReset keeps the index when it is still in range.
        /// </summary>
        public enum ResetMode
        {
            Reset,
            NotReset
        }

        /// <summary>
        /// Kept sorted so that index 0 holds the most extreme value for the current filter.
        /// </summary>
        private readonly List<Location> locations = new List<Location>();

        public Helper(SimulatorManager simulator)
        {
            Simulator = simulator;
            HighlightingSettings = new WorstCasesHighlightingSettings();
            CurrentLocationIndex = -1;
        }

        public SimulatorManager Simulator { get; }

        public WorstCasesHighlightingSettings HighlightingSettings { get; }

        public int TotalLocationsCount => locations.Count;

        /// <summary>
        /// -1 while there is no place.
        /// </summary>
        public int CurrentLocationIndex { get; private set; }

        /// <summary>
        /// 0 is returned when there is no place, which cannot be told apart from a real value of 0.
        /// </summary>
        public double CurrentLocationValue => CurrentLocationIndex >= 0 ? locations[CurrentLocationIndex].Value : 0;

        /// <summary>
        /// Gathers the places again from the results and the settings; with Reset, or when the place the user was
        /// at is gone, the first place becomes current.
        /// </summary>
        public void Refresh(ResetMode mode, bool navigate)
        {
            locations.Clear();
            // Any load mesh kind other than voltage uses current density.
            bool voltage = Simulator.Settings.Visualisation.LoadMeshKind == VisualisationSettings.LoadMeshType.Voltage;
            // Vertices are in mils relative to the board origin; they are converted to coordinates
            // and shifted by the origin.
            int xOrigin = Simulator.Board.GetState_XOrigin(), yOrigin = Simulator.Board.GetState_YOrigin();
            bool wholeDesign = HighlightingSettings.ScopeFrom == WorstCasesHighlightingSettings.Scope.Design;
            // The viewport is read once before the loop; in design scope it stays default and is
            // never used.
            PCB.CoordRect view = wholeDesign ? default : PCB.IPCB_BoardHelper.GraphicalView_ViewportRect(Simulator.Board);
            foreach (JsonResultChild child in Simulator.SimulateResult.JsonResult.Children)
            {
                List<double> values = voltage ? child.Voltage : child.CurrentDensity;
                // The loop stops at the shorter of the vertex and value lists, so lists of
                // different lengths do not index out of range.
                for (int i = 0; i < child.Vertices.Count && i < values.Count; i++)
                {
                    var location = new Location
                    {
                        X = EDP.Utils.MilsToCoord(child.Vertices[i][0]) + xOrigin,
                        Y = EDP.Utils.MilsToCoord(child.Vertices[i][1]) + yOrigin,
                        Value = values[i]
                    };
                    if (wholeDesign || InView(location, view))
                    {
                        locations.Add(location);
                    }
                }
            }
            // Maxima sorts descending, any other filter ascending: values 3, 7, 5 give 7, 5, 3 or
            // 3, 5, 7. List.Sort is unstable, so equal values can come in any order.
            locations.Sort((a, b) => HighlightingSettings.FilterBy == WorstCasesHighlightingSettings.Filter.Maxima
                ? b.Value.CompareTo(a.Value) : a.Value.CompareTo(b.Value));

            // With NotReset a valid index is kept, but after re-sorting it may point at a
            // different point than before.
            if (mode == ResetMode.Reset || CurrentLocationIndex >= locations.Count || CurrentLocationIndex < 0)
            {
                CurrentLocationIndex = locations.Count > 0 ? 0 : -1;
            }
            // Refresh navigates only when highlighting is on too, while GoToFirst navigates on the
            // flag alone.
            if (navigate && HighlightingSettings.NeedHighlight)
            {
                Navigate();
            }
        }

        public void GoToFirst(bool navigate)
        {
            CurrentLocationIndex = locations.Count > 0 ? 0 : -1;
            if (navigate)
            {
                Navigate();
            }
        }

        public void ShowNext()
        {
            // At the last place, or with an empty list (-1 < -1 is false), nothing happens.
            if (CurrentLocationIndex < locations.Count - 1)
            {
                CurrentLocationIndex++;
                Navigate();
            }
        }

        public void ShowPrev()
        {
            // ShowPrev stops at the first place and does nothing when the list is empty.
            if (CurrentLocationIndex > 0)
            {
                CurrentLocationIndex--;
                Navigate();
            }
        }

        /// <summary>
        /// Zooms the board view to the current place.
        /// </summary>
        public void Navigate()
        {
            if (CurrentLocationIndex < 0)
            {
                return;
            }
            Location location = locations[CurrentLocationIndex];
            BoardUtils.ZoomAround(Simulator.Board, location.X, location.Y);
        }

        private static bool InView(Location location, PCB.CoordRect view)
        {
            // Min and Max make the test hold whichever corners X1/X2 and Y1/Y2 are.
            return location.X >= System.Math.Min(view.X1, view.X2) && location.X <= System.Math.Max(view.X1, view.X2)
                && location.Y >= System.Math.Min(view.Y1, view.Y2) && location.Y <= System.Math.Max(view.Y1, view.Y2);
        }

        private class Location
        {
            public int X { get; set; }

            public int Y { get; set; }

            public double Value { get; set; }
        }
    }
}
