/*
 * Finds very short segments in region outlines. Check makes a fresh unique context for each
 * region. GetViolationsCount filters the region and collects its small segments as point pairs in
 * that context, and the record takes the list together with its count. The common context from Get
 * is built once per board and shared: it marks when the board outline has been checked, so the
 * outline is examined for the first qualifying board region only.
 */
using System;
using System.Collections.Generic;

using Melnotro.HealthChecker.HealthChecks.Common;
using Melnotro.HealthChecker.Records;
using GraphicalInterface;
using PCB;
using PCBInterfaces;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
	/// <summary>
	/// Базовый класс проверки нарушения на наличие фигур-микросегментов.
	/// </summary>
	public partial class MicrosegmentsCheckBase : HealthCheckPrimitiveBase, IDynamicContextGetter
    {
        /// <summary>
        /// Holds the segment pairs for one primitive; Check creates a new one on each call, so the
        /// lists never mix between regions.
        /// </summary>
        protected class MicrosegmentsCheckUniqueContext : IHealthCheckUniqueContext
        {
            private IList<TCoordPointPair> microsegments;

            public MicrosegmentsCheckUniqueContext()
            {
                microsegments = new List<TCoordPointPair>();
            }

            public IList<TCoordPointPair> Microsegments
            {
                get { return microsegments; }
                set { microsegments = value; }
            }
        }

        /// <summary>
        /// Per-board values read in Get; only BoardOutlineProcessed changes during a pass.
        /// </summary>
        public class MicrosegmentsCheckCommonContext : IHealthCheckCommonContext
        {
            private bool boardOutlineProcessed;
            private readonly bool boardPlanningMode;
            private readonly bool rigidFlex2Enabled;
            private readonly IPCB_BoardOutline boardOutline;

            public MicrosegmentsCheckCommonContext(IPCB_BoardOutline argBoardOutline, bool argBoardPlanningMode, bool argRigidFlex2Enabled)
            {
                boardOutline = argBoardOutline;
                rigidFlex2Enabled = argRigidFlex2Enabled;
                boardPlanningMode = argBoardPlanningMode;
            }

            public bool BoardOutlineProcessed
            {
                get { return boardOutlineProcessed; }
                set { boardOutlineProcessed = value; }
            }

            public IPCB_BoardOutline BoardOutline
            {
                get { return boardOutline; }
            }

            public bool BoardPlanningMode
            {
                get { return boardPlanningMode; }
            }

            public bool RigidFlex2Enabled
            {
                get { return rigidFlex2Enabled; }
            }
        }

        public override IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
		{
			if (!IsTypeForCheck(argPrimitive))
			{
				return null;
			}

			var uniqueContext = new MicrosegmentsCheckUniqueContext();
			var count = GetViolationsCount(argPrimitive, argContext, uniqueContext);
			if (count <= 0)
			{
				return null;
			}
			return new HealthCheckMicrosegmentsRecord(
				HealthCheckId(),
				count,
				argPrimitive as IPCB_Primitive,
				uniqueContext.Microsegments);
		}

		/// <summary>
		/// A region counts as board category when it is a board region, a keepout, or lies on a
		/// solder mask or paste mask layer; the tests stop at the first match.
		/// </summary>
		protected static bool IsBoardCategory(IPCB_Region2 region)
		{
			if (region.GetState_Kind() == TRegionKind.eBoardRegion)
			{
				return true;
			}
			if (region.GetState_IsKeepout())
			{
				return true;
			}
			var layer = new V7_Layer(region.GetState_V7Layer());
			if (layer.IsSolderMaskLayer() || layer.IsPasteMaskLayer())
			{
				return true;
			}
			return false;
		}

		protected override bool IsTypeForCheck(IAgileObject argPrimitive)
		{
			return argPrimitive as IPCB_Region2 != null;
		}

		protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
		{
			// Only the unique-context type is checked here: null or any other type throws
			// ArgumentException.
			if (!(argUniqueContext is MicrosegmentsCheckUniqueContext))
			{
				throw new ArgumentException("argUniqueContext");
			}

			var region = argPrimitive as IPCB_Region2;
			//Note: Пропускаем регионы вне рассцепки
			if (!RegionCheckUtils.IsUserRegion(region))
			{
				return 0;
			}
			//Note: Пропускаем пустые регионы
			if ((region as IPCB_RegionShape).GetState_ShapeSegmentCount() == 0)
			{
				return 0;
			}
			//Note: Пропускаем регионы не породившие свои микросегменты
			if (!IsRegionTypeForCheck(argPrimitive))
			{
				return 0;
			}

			// By default the region itself is measured.
			var originPrimitive = (IPCB_Primitive)region;
			//Note: Для контура борды проверку выполняем отдельно, но только один раз
			var regionKind = region as IPCB_BoardRegion;
			var castedCommonContext = (MicrosegmentsCheckCommonContext) argContext;
			// Board regions need the common context built by Get, because its fields are read
			// without a null test. When advanced rigid-flex mode is on, or the outline is missing
			// or already handled, they count 0. Otherwise the board outline replaces the region as
			// the shape to measure and is marked processed, so later board regions count 0.
			if (regionKind != null)
			{
				if (castedCommonContext.RigidFlex2Enabled)
				{
					return 0;
				}
				if (!IsBoardOutlineAvailable(castedCommonContext))
				{
					return 0;
				}
				originPrimitive = castedCommonContext.BoardOutline;
				castedCommonContext.BoardOutlineProcessed = true;
			}

			var microsegmentsUniqueContext = (MicrosegmentsCheckUniqueContext) argUniqueContext;
			return FindMicrosegments(originPrimitive, microsegmentsUniqueContext);
		}

		private static int FindMicrosegments(IPCB_Primitive argPrimitive, MicrosegmentsCheckUniqueContext uniqueContext)
		{
			// A primitive without IPCB_RegionShape_Utils counts 0 and adds nothing.
			var castedPrimitive = argPrimitive as IPCB_RegionShape_Utils;
			if (castedPrimitive == null)
			{
				return 0;
			}
			// 300 is passed as the argument of GetSmallSegments, and each returned pair is
			// appended.
			var micropanelsPairs = castedPrimitive.GetSmallSegments(300);
			var count = micropanelsPairs.GetCount();
			for (var i = 0; i < count; ++i)
			{
				uniqueContext.Microsegments.Add(micropanelsPairs.GetCoordPointPair(i));
			}
			// Returns the total length of the list; since Check starts it empty, this equals the
			// number of pairs found for this primitive.
			return uniqueContext.Microsegments.Count;
		}

		private static bool IsBoardOutlineAvailable(MicrosegmentsCheckCommonContext castedCommonContext)
		{
			return !castedCommonContext.BoardOutlineProcessed && castedCommonContext.BoardOutline != null;
		}

		IHealthCheckCommonContext IDynamicContextGetter.Get(IPCB_Board2 board)
		{
			// The board outline, the board-planning view mode and the advanced rigid-flex flag are
			// read once per board.
			var graphicalViewInterface = board.GetState_GraphicalView() as IPCBGraphicalViewInterface;
			var boardOutline = board.GetState_BoardOutline();
			var boardPlanningMode = graphicalViewInterface.GetState_ViewMode() == TPCBViewMode.ePCBViewMode_BoardPlanning;
			var rigidFlex2Enabled = (board as IPCB_BoardEx2).GetState_RigidFlexAdvanced();
			return new MicrosegmentsCheckCommonContext(boardOutline, boardPlanningMode, rigidFlex2Enabled);
		}
	}
}
