/*
 * Drives one transaction of model changes on a harness document and the auto-connection that
 * follows it. StartTransaction opens a CommandsExecutor and empties the set of ids that
 * auto-connection may touch. Callers then register ids and run commands. FinishTransaction runs
 * point removal and connection creation limited to those ids, then stores the executor's changes.
 * UpdateDocument aligns the unit system and sheet size with the data document and, if either
 * changed, rebuilds the auto-connector's content and disconnects every placeable object so it is
 * reconnected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Editor;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.Objects.Extensions;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Utils;

namespace Melnotro.Har.Base.DesignUtils
{
	public abstract class HarnessDocumentModelBuilder
	{
		public HarnessDocument Document { get; }
		private HarnessDocumentAutoConnector AutoConnector { get; }
		private CommandsExecutor CommandsExecutor { get; set; }
		private HashSet<Layer2Id> AutoConnectObjectsIds { get; } = new HashSet<Layer2Id>();

		protected HarnessDocumentModelBuilder(HarnessDocument document, HarnessDocumentAutoConnector autoConnector)
		{
			Document = document;
			AutoConnector = autoConnector;
			// Points of objects already in the document are collected here once.
			AutoConnector.CollectPointsFromObjects(Document.GetPlaceableObjects());
		}

		public void StartTransaction()
		{
			// A new executor is created for each transaction; ExecuteCommand and FinishTransaction
			// depend on it.
			CommandsExecutor = new CommandsExecutor(Document);
			AutoConnectObjectsIds.Clear();
		}

		public void RegisterAutoConnectObjectId(Layer2Id autoConnectObjectId)
		{
			AutoConnectObjectsIds.Add(autoConnectObjectId);
		}

		public void UpdateDocument(ISchDataHarnessDocument dataDocument)
		{
			var isUnitSystemChanged = Document.UpdateUnitSystemIfNeeded(dataDocument.GetDisplayUnit().ToUnitSystem());
			var dataBoundaries =
				dataDocument.GetBoundaries();
			var isDocSizeChanged = Document.UpdateSizesIfNeeded(dataBoundaries.xSheet, dataBoundaries.ySheet);

			if (isDocSizeChanged)
			{
				// The sheet box goes through TryExpandBBox against the data document, and
				// UpdateDocumentDetails then doubles any side the sheet does not cover.
				var documentBoundingBox = BoundingRectangleCalculator.TryExpandBBox(dataDocument, Document.GetBoundingBox());

				AutoConnector.UpdateDocumentDetails(Document, documentBoundingBox);
			}
			else if (isUnitSystemChanged)
			{
				// UpdateDocumentDetails already applies the unit system, so this runs only when
				// the size is unchanged.
				AutoConnector.UpdateDocumentUnitSystem(Document.UnitSystem);
			}

			if (isDocSizeChanged || isUnitSystemChanged)
			{
				// Must be called inside a transaction, because ReconnectObjects executes commands
				// through CommandsExecutor.
				AutoConnector.ResetContent(Document.GetPlaceableObjects());
				ReconnectObjects();
			}
		}

		private void ReconnectObjects()
		{
			var placeableObjects = Document.GetPlaceableObjects();
			// A copied list is iterated, so the enumeration is unaffected if commands change the
			// document's placeable objects.
			foreach (var placeableObject in placeableObjects.ToList())
			{
				// Every object is registered for auto-connection, but only types with a disconnect
				// command are also disconnected.
				RegisterAutoConnectObjectId(placeableObject.Id);
				var disconnectCommand = GetDisconnectObjectCommand(placeableObject.GetType(), placeableObject.Id);
				if (disconnectCommand != null) ExecuteCommand(disconnectCommand);
			}
		}

		protected abstract DisconnectObjectCommand GetDisconnectObjectCommand(Type placeableObjectType,
			Layer2Id placeableObjectId);

		protected void ExecuteCommand(Command command)
		{
			CommandsExecutor.ExecuteCommand(command);
		}

		public void FinishTransaction()
		{
			AutoConnector.InitConnectingProcess();
			try
			{
				// Limits auto-connection to ids registered during this transaction.
				bool IsChangeValid(Layer2Id changeId) => AutoConnectObjectsIds.Contains(changeId);
				AutoConnector.RemovePointsFromObjects(CommandsExecutor, IsChangeValid);
				AutoConnector.CreateConnectionsBetweenObjects(CommandsExecutor, IsChangeValid);
			}
			finally
			{
				// The connecting process is closed even if a step throws, but changes are stored
				// only when both steps succeed.
				AutoConnector.FinishConnectingProcess();
			}

			CommandsExecutor.StoreChanges();
			// Clearing the executor ends the transaction; StartTransaction must run again before
			// more commands.
			CommandsExecutor = null;
		}

		public abstract void DeleteObject<T>(Layer2Id dataObjectId) where T : PlaceableObject;
	}
}
