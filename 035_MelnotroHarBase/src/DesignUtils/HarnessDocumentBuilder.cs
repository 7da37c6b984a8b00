/*
 * Builds a harness document model from the data model and then applies incremental changes to it.
 * Build runs once: it creates the model builder and processes the whole document as one change
 * set. Each ProcessObjects call applies deleted, updated and added objects inside one model
 * builder transaction. Every object is filtered by supported type, and additions and updates must
 * also lie inside the harness document's container chain. The id of each object that passes is
 * registered so auto-connection may act on it, while subclasses decide which types are supported
 * and do the actual creation and deletion.
 */
using RT_SchDataModel;
using Melnotro.Har.Base.Design;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.DesignUtils;
using Melnotro.Sch.Layer2Base.Utils;
using Rt_Schematic;

namespace Melnotro.Har.Base.DesignUtils
{
	public abstract class HarnessDocumentBuilder
	{
		protected HarnessDocumentModelBuilder ModelBuilder { get; private set; }

		public void Build(string documentFilePath, HarnessDocumentState documentState)
		{
			// Once a model builder exists, later calls do nothing, even with a different path or
			// state.
			if (ModelBuilder != null) return;

			// Construct new document
			ModelBuilder = CreateModelBuilder(documentFilePath, documentState);
			var processAction = CreateWholeDocumentScopeProcessAction();
			ProcessObjects(processAction);
		}

		protected abstract HarnessDocumentModelBuilder CreateModelBuilder(string documentFilePath,
			HarnessDocumentState documentState);

		protected abstract ProcessAction CreateWholeDocumentScopeProcessAction();
		/// <summary>
		/// Requires Build to have run; before that ModelBuilder is null.
		/// </summary>
		public HarnessDocument GetDocument() { return ModelBuilder.Document; }

		public void ProcessObjects(ProcessAction processAction)
		{
			// Runs deletions first, then updates passed deleteExisting true, then additions. All
			// of them happen inside one transaction, and finishing it triggers auto-connection for
			// the registered ids.
			ModelBuilder.StartTransaction();
			foreach (var dataObject in processAction.Deleted) DeleteObject(dataObject);
			foreach (var dataObject in processAction.Updated) AddOrUpdateObject(dataObject, true);
			foreach (var dataObject in processAction.Added) AddOrUpdateObject(dataObject, false);
			ModelBuilder.FinishTransaction();
		}

		private void AddOrUpdateObject(ISchDataObject dataObject, bool deleteExisting)
		{
			var dataObjectType = dataObject.GetObjectID();
			// The type check comes first, so the container walk runs only for supported types.
			if (!IsObjectTypeSupported(dataObjectType)) return;
			if (!ShouldObjectBeProcessed(dataObject)) return;
			var dataObjectId = new Layer2Id(dataObject.GetUniqueId());
			ModelBuilder.RegisterAutoConnectObjectId(dataObjectId);
			AddOrUpdateObject(dataObject, dataObjectType, dataObjectId, deleteExisting);
		}

		protected abstract bool IsObjectTypeSupported(TObjectId dataObjectType);

		private bool ShouldObjectBeProcessed(ISchDataObject dataObject)
		{
			// Walks up the owner containers. It returns true when a harness document is reached
			// and false when an object is not in a container or the chain ends. An object in a
			// container owned by the harness document returns true on the third check.
			do
			{
				if (dataObject is ISchDataHarnessDocument) return true;
				if (!dataObject.GetInContainer()) return false;
				dataObject = dataObject.GetOwnerContainer();
			} while (dataObject != null);

			return false;
		}

		protected abstract void AddOrUpdateObject(ISchDataObject dataObject, TObjectId dataObjectType,
			Layer2Id dataObjectId, bool deleteExisting);

		private void DeleteObject(ISchDataObject dataObject)
		{
			var dataObjectType = dataObject.GetObjectID();
			if (!IsObjectTypeSupported(dataObjectType)) return;
			// Unlike additions and updates, deletions are not checked against the container chain.
			var dataObjectId = new Layer2Id(dataObject.GetUniqueId());
			ModelBuilder.RegisterAutoConnectObjectId(dataObjectId);
			DeleteObject(dataObject, dataObjectType, dataObjectId);
		}

		protected abstract void DeleteObject(ISchDataObject dataObject, TObjectId dataObjectType, Layer2Id dataObjectId);
	}
}
