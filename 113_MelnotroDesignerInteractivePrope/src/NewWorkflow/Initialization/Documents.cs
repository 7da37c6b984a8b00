/*
 * Lists, for three kinds of PCB document, which property view models appear and in which group,
 * sub group or tab group each one is placed. Each method is a lazy iterator that builds new
 * PropertyUsage entries on every enumeration, pairing a view-model type with a group through a
 * builder finished by Build. The board, library and 3D board lists share the selection filter and
 * units entries but differ in the rest.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Initialization
{
	internal static class Documents
	{
		/// <summary>
		/// Board documents get snapping, board size and information, grid and guide managers,
		/// naming and sheet settings, plus parameter and health-check tabs.
		/// </summary>
		public static IEnumerable<PropertyUsage> GetPropertyDataItems_PcbBoardDataObject()
		{
			yield return new PropertyUsage.Builder(typeof (SelectionFilterPropertyViewModel), GroupIdConstants.SelectionFilter).Build();
			yield return new PropertyUsage.Builder(typeof (BoardSnappingToViewModel), GroupIdConstants.SnapOptions).Build();
			yield return new PropertyUsage.Builder(typeof (BoardSnapOnLayersViewModel), GroupIdConstants.SnapOptions).Build();
			yield return new PropertyUsage.Builder(typeof (BoardObjectsForSnappingViewModel), GroupIdConstants.SnapOptions).Build();
			yield return new PropertyUsage.Builder(typeof (BoardSizeViewModel), GroupIdConstants.BoardInformation).Build();
			// Only this board information entry carries a sub group; the 3D list places the same
			// view model without one.
			yield return new PropertyUsage.Builder(typeof (BoardInfoViewModel), GroupIdConstants.BoardInformation).WithSubGroupId(SubGroupIdConstants.BoardInformation).Build();
			yield return new PropertyUsage.Builder(typeof (BoardGridManagerViewModel), GroupIdConstants.GridManager).Build();
			yield return new PropertyUsage.Builder(typeof (BoardGuideManagerViewModel), GroupIdConstants.GuideManager).Build();
			yield return new PropertyUsage.Builder(typeof (BoardUnitsViewModel), GroupIdConstants.Other).Build();
			yield return new PropertyUsage.Builder(typeof (BoardPolygonNamingSchemeViewModel), GroupIdConstants.Other).WithSubGroupId(SubGroupIdConstants.Naming).Build();
			yield return new PropertyUsage.Builder(typeof (BoardDesignatorDisplayViewModel), GroupIdConstants.Other).WithSubGroupId(SubGroupIdConstants.Naming).Build();
			// The four sheet entries use WithSubGroup rather than WithSubGroupId to join the sheet
			// settings sub group.
			yield return new PropertyUsage.Builder(typeof (BoardSheetCoordinatesViewModel), GroupIdConstants.Other).WithSubGroup(SubGroupIdConstants.SheetSettings).Build();
			yield return new PropertyUsage.Builder(typeof (BoardSheetWidthViewModel), GroupIdConstants.Other).WithSubGroup(SubGroupIdConstants.SheetSettings).Build();
			yield return new PropertyUsage.Builder(typeof (BoardSheetHeightViewModel), GroupIdConstants.Other).WithSubGroup(SubGroupIdConstants.SheetSettings).Build();
			yield return new PropertyUsage.Builder(typeof (BoardSheetLockViewModel), GroupIdConstants.Other).WithSubGroup(SubGroupIdConstants.SheetSettings).Build();
			yield return new PropertyUsage.Builder(typeof (BoardParametersViewModel), GroupIdConstants.BoardParameters).WithTabGroup(TabGroupIdConstants.BoardParameters).Build();
			// Health categories and issues sit in different groups but share one health-check tab
			// group.
			yield return new PropertyUsage.Builder(typeof (BoardHealthCheckCategoriesViewModel), GroupIdConstants.HealthCheck).WithTabGroup(TabGroupIdConstants.HealthCheck).Build();
			yield return new PropertyUsage.Builder(typeof (BoardHealthCheckIssuesViewModel), GroupIdConstants.HealthIssues).WithTabGroup(TabGroupIdConstants.HealthCheck).Build();
		}

		/// <summary>
		/// Library documents reuse the board snapping, grid, guide and units entries, add the route
		/// tool path layer, and may add footprint tabs.
		/// </summary>
		public static IEnumerable<PropertyUsage> GetPropertyDataItems_PcbLibraryDataObject()
		{
			yield return new PropertyUsage.Builder(typeof (SelectionFilterPropertyViewModel), GroupIdConstants.SelectionFilter).Build();
			yield return new PropertyUsage.Builder(typeof (BoardSnappingToViewModel), GroupIdConstants.SnapOptions).Build();
			yield return new PropertyUsage.Builder(typeof (BoardSnapOnLayersViewModel), GroupIdConstants.SnapOptions).Build();
			yield return new PropertyUsage.Builder(typeof (BoardObjectsForSnappingViewModel), GroupIdConstants.SnapOptions).Build();
			yield return new PropertyUsage.Builder(typeof (BoardGridManagerViewModel), GroupIdConstants.GridManager).Build();
			yield return new PropertyUsage.Builder(typeof (BoardGuideManagerViewModel), GroupIdConstants.GuideManager).Build();
			yield return new PropertyUsage.Builder(typeof (BoardUnitsViewModel), GroupIdConstants.Other).Build();
			yield return new PropertyUsage.Builder(typeof (RouteToolPathLayerViewModel), GroupIdConstants.Other).WithSubGroupId(SubGroupIdConstants.RouteToolPathLayer).Build();
			// Because this is an iterator, the footprint support check runs when enumeration
			// reaches it, not when the method is called, and again on each enumeration.
			if (DataModel.Helpers.PcbHelper.IsSupportFootprintParameters())
			{
				yield return new PropertyUsage.Builder(typeof (LibraryFootprintPropertiesViewModel), GroupIdConstants.Properties).WithTabGroup(TabGroupIdConstants.LibraryFootprint).Build();
				// Footprint parameters use the board parameters group but the library footprint
				// tab group.
				yield return new PropertyUsage.Builder(typeof (LibraryFootprintParametersViewModel), GroupIdConstants.BoardParameters).WithTabGroup(TabGroupIdConstants.LibraryFootprint).Build();
			}
		}

		/// <summary>
		/// 3D board documents show board information, the alignment grid, units, and the same
		/// parameter and health-check entries as the board list.
		/// </summary>
		public static IEnumerable<PropertyUsage> GetPropertyDataItems_PcbBoard3DDataObject()
		{
			yield return new PropertyUsage.Builder(typeof (SelectionFilterPropertyViewModel), GroupIdConstants.SelectionFilter).Build();
			yield return new PropertyUsage.Builder(typeof (BoardInfoViewModel), GroupIdConstants.BoardInformation).Build();
			yield return new PropertyUsage.Builder(typeof (Board3dAlignmentGridViewModel), GroupIdConstants.AlignmentGrid).Build();
			yield return new PropertyUsage.Builder(typeof (BoardUnitsViewModel), GroupIdConstants.Other).Build();
			yield return new PropertyUsage.Builder(typeof (BoardParametersViewModel), GroupIdConstants.BoardParameters).WithTabGroup(TabGroupIdConstants.BoardParameters).Build();
			yield return new PropertyUsage.Builder(typeof (BoardHealthCheckCategoriesViewModel), GroupIdConstants.HealthCheck).WithTabGroup(TabGroupIdConstants.HealthCheck).Build();
			yield return new PropertyUsage.Builder(typeof (BoardHealthCheckIssuesViewModel), GroupIdConstants.HealthIssues).WithTabGroup(TabGroupIdConstants.HealthCheck).Build();
		}
	}
}
