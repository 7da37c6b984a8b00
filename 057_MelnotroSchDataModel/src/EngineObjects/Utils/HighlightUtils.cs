/*
 * Widens a zoom rectangle according to the workspace's navigation zoom precision before the view
 * zooms to it, and keeps it within the document's working area. The precision is read from the
 * workspace only while a project has focus. The margin is a fraction of the document's extent, and
 * for libraries that extent is the bounds of their visible children.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Melnotro.Sch.DataModel.Utils;
using Basic;
using DXP;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class HighlightUtils
	{
		public static void CorrectWithNavigationZoomPrecision(ISchDocument schDocument, ref TCoordRect zoomRect)
		{
			// Without a workspace or a focused project the rectangle is left unchanged.
			if (!(GlobalVars.DXPWorkSpace is IWorkspace workspace) || workspace.DM_FocusedProject() is not IProject project)
			{
				return;
			}
			// The project is held in a ComWrapperExt whose Dispose runs when this block ends.
			using (new ComWrapperExt<IProject>(project, workspace))
			{
				int zoomPrecision = workspace.DM_NavigationZoomPrecision();
				CorrectWithZoomPrecision(schDocument, ref zoomRect, zoomPrecision);
			}
		}

		private static void CorrectWithZoomPrecision(ISchDocument schDocument, ref TCoordRect zoomRect, int zoomPrecision, int maxZoomPrecision = 100)
		{
			// At full precision, 100 by default, no margin applies and the rectangle is returned
			// unchanged.
			if (zoomPrecision == maxZoomPrecision)
			{
				return;
			}
			// Example: precision 80 gives a ratio of 0.2, so a document 10000 wide gets a marginX
			// of 2000, and each side later moves out by 200.
			double precisionRatio = (double)(maxZoomPrecision - zoomPrecision) / (double)maxZoomPrecision;
			TCoordRect workingDocumentRect = GetWorkingDocumentRect(schDocument);
			int marginX = (int)(precisionRatio * (double)(workingDocumentRect.Right - workingDocumentRect.Left)).RoundStd();
			int marginY = (int)(precisionRatio * (double)(workingDocumentRect.Top - workingDocumentRect.Bottom)).RoundStd();
			ISCH_GraphicalViewInterface gView = schDocument.GetGraphicalView();
			TMyRect state_VirtualRect = gView.GetState_VirtualRect();
			// The view is released right after its virtual rectangle is read; only the value
			// already read is used afterward.
			Melnotro.Edp.Classes.Utils.ComObjectReleaser.ReleaseComObject(gView);
			// When the target lies inside the visible area and that area is no larger than the
			// margins, the current visible area is used instead.
			if (GeometryUtils.RectEnclosedInRect(zoomRect, GeometryUtils.MyRectToCoordRect(state_VirtualRect)) && state_VirtualRect.Width <= marginX && state_VirtualRect.Height <= marginY)
			{
				zoomRect = GeometryUtils.MyRectToCoordRect(state_VirtualRect);
				return;
			}
			int deflateDeltaX = marginX / 10;
			int deflateDeltaY = marginY / 10;
			// Top grows and Bottom shrinks because Y increases upward here, as the height computed
			// as Top minus Bottom implies, so all four edges move outward.
			zoomRect.Top += deflateDeltaY;
			zoomRect.Bottom -= deflateDeltaY;
			zoomRect.Left -= deflateDeltaX;
			zoomRect.Right += deflateDeltaX;
			GeometryUtils.ClipZoomRectangleKeepInBoundary(ref zoomRect, workingDocumentRect, marginX, marginY);
		}

		private static TCoordRect GetWorkingDocumentRect(ISchDocument schDocument)
		{
			if (schDocument.GetState_ObjectId() == TObjectId.eSchLib)
			{
				BrAllVisibleChildren brAllVisibleChildren = new BrAllVisibleChildren(schDocument);
				return brAllVisibleChildren.Calculate();
			}
			return schDocument.GetState_OwnBoundingRectangle();
		}
	}
}
