/*
 * Base for the step that finds and records connections between placed objects. It owns a
 * SurfaceObjects instance sized from the document and a proximity tolerance taken from the unit
 * system. Subclasses do point collection, point removal and connection creation. Connection
 * records go through the connections array manager, whose changing process is opened by
 * InitConnectingProcess and closed by FinishConnectingProcess around that subclass work.
 */
using System;
using System.Collections.Generic;
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Har.Base.Editor;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.Layer2Base.DesignUtils;
using Rt_Schematic;

namespace Melnotro.Har.Base.DesignUtils
{
	public abstract class HarnessDocumentAutoConnector
	{
		protected SurfaceObjects SurfaceObjects { get; private set; }
		protected IHarnessDocumentConnectionsArrayManager ConnectionsArrayManager { get; }
		private int ProximityDelta { get; set; }

		protected HarnessDocumentAutoConnector(HarnessDocument document,
			IHarnessDocumentConnectionsArrayManager connectionsArrayManager)
		{
			// This calls the virtual CreateSurfaceObjects before ConnectionsArrayManager is
			// assigned, so overrides cannot use the manager yet.
			UpdateDocumentDetails(document, document.GetBoundingBox());
			ConnectionsArrayManager = connectionsArrayManager;
		}

		protected abstract SurfaceObjects CreateSurfaceObjects(int documentSizeX, int documentSizeY);
		public abstract void CollectPointsFromObjects(IEnumerable<PlaceableObject> placeableObjects);
		public abstract void RemovePointsFromObjects(CommandsExecutor commandsExecutor,
			Func<Layer2Id, bool> isChangeValid);

		public abstract void CreateConnectionsBetweenObjects(CommandsExecutor commandsExecutor,
			Func<Layer2Id, bool> isChangeValid);

		public void UpdateDocumentDetails(HarnessDocument document, Sch.Layer2Base.Design.Geometry.Box2 documentBoundingBox)
		{
			// When content reaches past the sheet, the surface becomes twice the content extent.
			// For example, a sheet width of 1000 with content reaching 1200 gives 2400, while
			// content reaching 800 keeps 1000.
			var sizeX = document.SizeX >= documentBoundingBox.Max.X ? document.SizeX : documentBoundingBox.Max.X * 2;
			var sizeY = document.SizeY >= documentBoundingBox.Max.Y ? document.SizeY : documentBoundingBox.Max.Y * 2;
			// Replacing SurfaceObjects drops every point collected so far; ResetContent collects
			// them again.
			SurfaceObjects = CreateSurfaceObjects(sizeX, sizeY);
			UpdateDocumentUnitSystem(document.UnitSystem);
		}

		public void UpdateDocumentUnitSystem(TUnitSystem documentUnitSystem)
		{
			// The tolerance is applied to the current surface, so it must run after any
			// CreateSurfaceObjects call, as UpdateDocumentDetails does.
			ProximityDelta = documentUnitSystem.GetConnectivityTolerance();
			SurfaceObjects.SetProximityDelta(ProximityDelta);
		}

		public void ResetContent(IEnumerable<PlaceableObject> placeableObjects)
		{
			// Both the surface points and the manager's stored connections are cleared before the
			// points are collected again.
			SurfaceObjects.Clear();
			ConnectionsArrayManager.ClearInternalArray();
			CollectPointsFromObjects(placeableObjects);
		}

		public void InitConnectingProcess()
		{
			ConnectionsArrayManager.InitChangingProcess();
		}

		public void FinishConnectingProcess()
		{
			ConnectionsArrayManager.FinishChangingProcess();
		}
	}
}
