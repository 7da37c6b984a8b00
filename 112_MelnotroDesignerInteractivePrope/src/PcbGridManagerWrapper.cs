/*
 * Exposes the board's grid manager: creating grids, guides and snap points, deleting them, listing
 * them through filtered iterators, running the grid editor, and changing grid priority. Creation
 * and deletion go through InvokeGridManagerMethod. That method runs the call inside the data
 * object's domain method, then resolves grid priorities and advances the manager's state id. The
 * Place methods instead post a ManageGridsAndGuides command to the PCB module for the current
 * view. Every wrapper created here receives the measurement-system provider given to the
 * constructor. The same provider, cast to IDataObject, is what runs domain methods.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbGridManagerWrapper : BaseExtrernalInterfaceWrapper
    {
        public PcbGridManagerWrapper(object containedObject, IMeasurementSystemProvider pcbDataObject)
            : base(containedObject)
        {
            this.pcbDataObject = pcbDataObject;
            // If the provider is not an IDataObject, container is null. Creation, deletion and
            // priority changes then do nothing, and creation and deletion return null or false.
            container = this.pcbDataObject as IDataObject;
        }

        public PcbGridManagerWrapper(string emptyValue)
            : base(emptyValue)
        { }

        public PcbCartesianGridWrapper AddCartesianGrid() => InvokeGridManagerMethod(() => new PcbCartesianGridWrapper(GridManager.AddCartesianGrid(), pcbDataObject));

        public PcbPolarGridWrapper AddPolarGrid() => InvokeGridManagerMethod(() => new PcbPolarGridWrapper(GridManager.AddPolarGrid(), pcbDataObject));

        public PcbPlacementGuideLineWrapper AddHorizontalGuide() => InvokeGridManagerMethod(() =>
        {
            // Each guide is created at a fixed position, and its origin is then set to the same
            // fixed point on both axes.
            var ret = GridManager.AddHorizontalGuide(10000000, true, null);
            ret.SetOrigin(10000000, 10000000);
            return new PcbPlacementGuideLineWrapper(ret, pcbDataObject);
        });

        public PcbPlacementGuideLineWrapper AddVerticalGuide() => InvokeGridManagerMethod(() =>
        {
            var ret = GridManager.AddVerticalGuide(10000000, true, null);
            ret.SetOrigin(10000000, 10000000);
            return new PcbPlacementGuideLineWrapper(ret, pcbDataObject);
        });

        public PcbPlacementGuideLineWrapper AddPlus45DegreeGuide() => InvokeGridManagerMethod(() =>
        {
            var ret = GridManager.AddPlus45DegreeGuide(10000000, 10000000, true, null);
            ret.SetOrigin(10000000, 10000000);
            return new PcbPlacementGuideLineWrapper(ret, pcbDataObject);
        });

        public PcbPlacementGuideLineWrapper AddMinus45DegreeGuide() => InvokeGridManagerMethod(() =>
        {
            var ret = GridManager.AddMinus45DegreeGuide(10000000, 10000000, true, null);
            ret.SetOrigin(10000000, 10000000);
            return new PcbPlacementGuideLineWrapper(ret, pcbDataObject);
        });

        /// <summary>
        /// The snap point goes at a fixed point on both axes, twice the coordinate the guides use.
        /// </summary>
        public PcbPlacementGuideSnapPointWrapper AddSnapPoint() => InvokeGridManagerMethod(() => new PcbPlacementGuideSnapPointWrapper(GridManager.AddSnapPoint(20000000, 20000000, true, null), pcbDataObject));

        
        //
        // These are used so that the design workspace won't refresh
        // until a delayed post command is processed.
        // This is for methods that are used that alter the Object/Index lists.
        //
        public void PlaceHorizontalGuide() => ManageGridsAndGuides("PlaceHorzLineGuide");
        public void PlaceVerticalGuide() => ManageGridsAndGuides("PlaceVertLineGuide");
        public void PlacePlus45DegreeGuide() => ManageGridsAndGuides("PlacePlus45DegLineGuide");
        public void PlaceMinus45DegreeGuide() => ManageGridsAndGuides("PlaceMinus45DegLineGuide");
        public void PlaceSnapPoint() => ManageGridsAndGuides("PlaceManualHotSpot");

        public bool DeleteGrid(PcbPlacementGridWrapper grid)
        {
            // Returns false when there is no grid manager or no container, because the result
            // keeps its default.
            return InvokeGridManagerMethod(() => GridManager.DeleteGrid(grid.PlacementGrid));
        }

        public bool DeleteGuide(PcbRealPlacementGuideWrapper guide)
        {
            return InvokeGridManagerMethod(() => GridManager.DeleteGuide(guide.RealPlacementGuide));
        }

        public IEnumerable<PcbPlacementGridWrapper> GetPlacementGrids()
        {
            if(GridManager == null)
            {
                return Enumerable.Empty<PcbPlacementGridWrapper>();
            }

            var iterator = GridManager.CreatePlacementGridIterator();
            // Excluding static and dynamic guides leaves only grids, and each grid is wrapped
            // according to its concrete type.
            iterator.SetFilter_IncludeStaticGuides(false);
            iterator.SetFilter_IncludeDynamicGuides(false);

            // Lazy: the iterator is walked only when the result is enumerated, and a second
            // enumeration restarts from First on the same iterator.
            return GetPlacementGrids(iterator);

        }

        public IEnumerable<PcbRealPlacementGuideWrapper> GetRealPlacementGuides()
        {
            if (GridManager == null)
            {
                return Enumerable.Empty<PcbRealPlacementGuideWrapper>();
            }

            var iterator = GridManager.CreateRealPlacementGuideIterator();
            // Excludes grids and dynamic guides, leaving the remaining placement guides.
            iterator.SetFilter_IncludeGrids(false);
            iterator.SetFilter_IncludeDynamicGuides(false);

            return GetRealPlacementGuides(iterator);

        }

        public bool RunGridEditor(PCBInterfaces.IPCB_Board2 board, PcbPlacementGridWrapper grid)
        {
            // Runs outside any domain method. A full property refresh on the grid wrapper happens
            // only when the editor reports a change. Returns false when there is no grid manager.
            var hasChanged = GridManager?.RunGridEditor(board, grid.PlacementGrid) ?? false;

            if (hasChanged)
            {
                grid.NotifyAllPropertiesChanged();
            }

            return hasChanged;
        }

        //
        // Increment/Decrement properties are used to determine the grids render order over each other.
        //
        public bool CanIncrementGridPriority(IEnumerable<PcbPlacementGridWrapper> grids)
        {
            // All() on an empty selection is true, so an empty selection reports it can be
            // incremented whenever a manager exists.
            return GridManager != null && grids.All(grid => GridManager.CanIncrementGridPriority(grid.PlacementGrid));
        }

        public void IncrementGridPriority(IEnumerable<PcbPlacementGridWrapper> grids)
        {
            if (GridManager == null)
            {
                return;
            }

            container?.InvokeDomainMethod(() =>
            {
                // Grids are processed in ascending Priority order; for example, priorities 3, 1, 2
                // are incremented in the order 1, 2, 3. Unlike InvokeGridManagerMethod, this does
                // not resolve priorities or advance the state id afterwards.
                foreach (var grid in grids.OrderBy(grid => grid.Priority))
                {
                    GridManager.IncrementGridPriority(grid.PlacementGrid);
                }
            });

        }

        public bool CanDecrementGridPriority(IEnumerable<PcbPlacementGridWrapper> grids)
        {
            return GridManager != null && grids.All(grid => GridManager.CanDecrementGridPriority(grid.PlacementGrid));
        }

        public void DecrementGridPriority(IEnumerable<PcbPlacementGridWrapper> grids)
        {
            if (GridManager == null)
            {
                return;
            }

            container?.InvokeDomainMethod(() =>
            {
                // Descending Priority order, the reverse of IncrementGridPriority.
                foreach (var grid in grids.OrderByDescending(grid => grid.Priority))
                {
                    GridManager.DecrementGridPriority(grid.PlacementGrid);
                }
            });

        }

        #region Private

        /// <summary>
        /// Use this command as a means to delay the design workspace refresh behavior.
        /// </summary>
        private static void ManageGridsAndGuides(string action)
        {
            var args = "Action=" + action;
            // The command is posted rather than called, so the module processes it later. The
            // argument has the form Action=PlaceHorzLineGuide.
            DXP.Utils.MessageRouterPostCommandToModule("PCB:ManageGridsAndGuides", ref args, DXP.GlobalVars.Client.GetCurrentView());
        }

        private IEnumerable<PcbPlacementGridWrapper> GetPlacementGrids(RT_PCB.IPCB_PlacementGridIterator iterator)
        {
            for (var grid = iterator.First(); grid != null; grid = iterator.Next())
            {
                yield return CreatePlacementGridWrapper(grid);
            }
        }

        private IEnumerable<PcbRealPlacementGuideWrapper> GetRealPlacementGuides(RT_PCB.IPCB_RealPlacementGuideIterator iterator)
        {
            for (var guide = iterator.First(); guide != null; guide = iterator.Next())
            {
                yield return CreatePlacementGuideWrapper(guide);
            }
        }

        private PcbPlacementGridWrapper CreatePlacementGridWrapper(RT_PCB.IPCB_PlacementGrid grid)
        {
            // Checks the most specific types first, Cartesian and then polar, and otherwise uses
            // the generic grid wrapper.
            if(grid is RT_PCB.IPCB_CartesianGrid)
            {
                return new PcbCartesianGridWrapper(grid, pcbDataObject);
            }

            if(grid is RT_PCB.IPCB_PolarGrid)
            {
                return new PcbPolarGridWrapper(grid, pcbDataObject);
            }

            return new PcbPlacementGridWrapper(grid, pcbDataObject);
        }

        private PcbRealPlacementGuideWrapper CreatePlacementGuideWrapper(RT_PCB.IPCB_RealPlacementGuide guide)
        {
            if(guide is RT_PCB.IPCB_PlacementGuideLine)
            {
                return new PcbPlacementGuideLineWrapper(guide, pcbDataObject);
            }

            if(guide is RT_PCB.IPCB_PlacementGuideSnapPoint)
            {
                return new PcbPlacementGuideSnapPointWrapper(guide, pcbDataObject);
            }

            return new PcbRealPlacementGuideWrapper(guide, pcbDataObject);
        }

        private T InvokeGridManagerMethod<T>(System.Func<T> method)
        {
            var ret = default(T);
            // Returns default(T) (null or false) when there is no manager or no container.
            // Priority resolution and the state-id bump happen in the same domain call, right
            // after the method returns.
            if(GridManager != null)
            {
                container?.InvokeDomainMethod(() =>
                {
                    ret = method();
                    GridManager.ResolveGridPriorities();
                    GridManager.NextStateID();
                });
            }

            return ret;
        }

        /// <summary>
        /// Null for an empty-value wrapper or for an object that is not a grid manager. Methods
        /// that touch the manager check it for null first.
        /// </summary>
        private RT_PCB.IPCB_GridManager GridManager => base.WrappedObject as RT_PCB.IPCB_GridManager;

        private readonly IMeasurementSystemProvider pcbDataObject;
        private readonly IDataObject container;

        #endregion
    }
}
