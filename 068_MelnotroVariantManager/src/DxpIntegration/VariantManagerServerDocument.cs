/*
 * Acts as the host-side document for a project's variant data. It is built with the project file
 * name and given an Autofac container through InitContainer; only then does Initialize resolve the
 * repository, model document, messenger and integration service, name the document, add its editor
 * view and subscribe to messages. Change tracking compares a hash built from the project's
 * schematic documents with the value stored by UpdateState. Saving needs a command proxy from the
 * container, and temporary documents bypass it and go straight through the repository. Dispose
 * unregisters the document-modified handler and disposes the container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.Services;
using Melnotro.VariantManager.UI;
using Autofac;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.DxpIntegration
{
	internal class VariantManagerServerDocument : DXP.ServerDocument, IDisposable, RT_ClientServerInterface.IUndoRedoSupport, IVariantManagerEntitySource
	{
		private readonly string sourceFileName;
		private IVariantManagerRepository repository;
		/// <summary>
		/// State hash stored by the last UpdateState; it is 0 until then.
		/// </summary>
		private int currentState;

		/// <summary>
		/// The base class receives the derived ".vm" name, while the original project path is kept
		/// in sourceFileName for finding the project in Initialize.
		/// </summary>
		public VariantManagerServerDocument(RT_ClientServerInterface.IServerModule argServerModule, string argKind, string argFileName) : base(argServerModule, argKind, GetVariantDocumentName(argFileName))
		{
			sourceFileName = argFileName;
		}

		/// <summary>
		/// Find variant document name for the project.
		/// </summary>
		/// <param name="projectName">Project's name.</param>
		/// <returns>Variant document name.</returns>
		internal static string GetVariantDocumentName(string projectName)
		{
			return Path.GetFileNameWithoutExtension(projectName) + ".vm";
		}

		internal RT_Workspace.IProject Project { get; private set; }

		internal IContainer Container { get; private set; }

		internal IMessenger Messenger { get; private set; }

		internal IIntegrationService IntegrationService { get; private set; }

		internal IVariantManagerDocument Document { get; private set; }

		internal string ProjectFileName => Project?.DM_ProjectFileName();

		/// <summary>
		/// Cache flag so we know we need to restore our view when we first get an on activate event.
		/// </summary>
		internal bool ActivatedAtLeastOnce { get; set; }

		internal VariantManagerDocumentEditorView DocumentEditorView { get; private set; }

		public void Dispose()
		{
			Messenger?.Unregister<UI.Messages.DocumentModifiedMessage>(this);
			Container?.Dispose();
		}

		public string GetCommandName_Undo()
		{
			return "VariantManager:Undo";
		}

		public string GetCommandName_Redo()
		{
			return "VariantManager:Redo";
		}

		public IContainerServiceProvider[] GetServices()
		{
			// Each call returns a new array holding one ContainerServiceProvider.
			IContainerServiceProvider[] result =
			{
				new ContainerServiceProvider()
			};

			return result;
		}

		public void InitContainer(IContainer container)
		{
			Container = container;
		}

		public void Initialize()
		{
			// InitContainer must run first, since every service below is resolved from the
			// container.
			if (Container == null)
			{
				throw new Exception("Container is null");
			}

			// Falls back to the current project when none matches the stored path. Later code
			// still checks Project for null.
			Project = DxpHelper.GetProjectByFilePath(sourceFileName) ?? DxpHelper.GetCurrentProject();


			repository = Container.Resolve<IVariantManagerRepository>();

			// Must come after Project is set, since it reads ProjectFileName, and before
			// SetFileName, whose override forwards the name to Document.
			Document = CreateVariantManagerDocument();

			Messenger = Container.Resolve<IMessenger>();

			IntegrationService = Container.Resolve<IIntegrationService>();
			repository?.Initialize(Project);
			// Uses the name the model derived from the project file, for example "Main.vm".
			SetFileName(Document.DocumentFileName);
			SetDisplayName(Document.DocumentName);

			DocumentEditorView = new VariantManagerDocumentEditorView(new VariantManagerDocumentEditorForm(), GetKind() + "View", this);
			AddView(DocumentEditorView);
			
			DXP.GlobalVars.Client.BroadcastNotification(new DXP.DocumentNotification(RT_ClientServerInterface.ClientNotifications.eDocumentInitialized, this));
			
			// This instance is the recipient, which Dispose uses to unregister the
			// modified-message handler.
			Messenger?.Register<UI.Messages.DocumentModifiedMessage>(this, OnDocumentModified);
			Messenger?.Register<UI.Messages.ViewStateIsSynchronizedMessage>(this, OnDocumentsSynchronized);
		}

		private void OnDocumentsSynchronized(UI.Messages.ViewStateIsSynchronizedMessage message)
		{
			// A synchronized view records the current state as the baseline for
			// IsSynchronizationNeeded.
			UpdateState();
		}

		private void OnDocumentModified(UI.Messages.DocumentModifiedMessage message)
		{
			SetModified(message.Modified);
		}

		private IVariantManagerDocument CreateVariantManagerDocument()
		{
			IVariantManagerDocument variantManagerDocument = Container.Resolve<IVariantManagerDocument>();

			variantManagerDocument?.Initialize(ProjectFileName);

			return variantManagerDocument;
		}

		public void UpdateState()
		{
			currentState = GetCurrentState();
			ActivatedAtLeastOnce = true;
		}

		public bool IsSynchronizationNeeded()
		{
			// True when the state hash differs from the one stored by UpdateState, for example
			// after a schematic is added or removed or gets a new modified date.
			return currentState != GetCurrentState();
		}

		/// <summary>
		/// Calculate current state of Variant Document.
		/// </summary>
		private int GetCurrentState()
		{
			// If project is null - return unattainable unique state value.
			if (Project == null)
			{
				// After UpdateState with no project, both stored and current values are
				// int.MaxValue, so no synchronization is reported.
				return int.MaxValue;
			}

			var schDocs = DxpHelper.GetSchematicDocuments(Project)?.ToList();
			// Starts from the schematic count and folds in each modified date. For two documents
			// whose date hashes are a and b, the result is (2*23 + a)*23 + b, and int overflow
			// wraps in an unchecked context.
			int schNumber = schDocs?.Count() ?? 0;
			foreach (var doc in schDocs ?? new List<RT_Workspace.IDocument>())
			{
				var serverDoc = doc.DM_ServerDocument();
				// Documents without a server document still count toward the starting number but
				// add no date.
				if (serverDoc != null)
				{
					schNumber = schNumber * 23 + serverDoc.GetDocumentModifiedDate().GetHashCode();
				}
			}

			return schNumber;
		}

		public void OutdatedDataNotify()
		{
			// Sends this document along with the message so handlers can tell which document is
			// outdated.
			Messenger.Send(new UI.Messages.ViewStateIsOutdatedMessage(this));
		}

		public IVariantManagerEntity[] GetSelectedEntities()
		{
			// Returns an empty array when no integration service was resolved.
			return IntegrationService?.GetSelectedEntities() ?? Array.Empty<IVariantManagerEntity>();
		}

		public override bool GetSupportsOwnSave()
		{
			return true;
		}

		/// <summary>
		/// Reads Document, so it works only after Initialize.
		/// </summary>
		private bool IsTemporary => Document.DocumentFileName.EndsWith(".$$$");

		public override void SetModified(bool value)
		{
			// Only a real change of the flag broadcasts, so repeated calls with the same value
			// raise no notifications.
			if (GetModified() != value)
			{
				base.SetModified(value);
				NotifyModifiedChange();
			}
		}

		private void NotifyModifiedChange()
		{
			if (Project != null)
			{
				// The notification names the project's full path rather than this document.
				DXP.GlobalVars.Client.BroadcastNotification(new DXP.DocumentNotification(RT_ClientServerInterface.ClientNotifications.eDocumentModifiedChange, Project.DM_ProjectFullPath()));
			}
		}

		public override string SetFileName(string argFileName)
		{
			// Keeps the model's file name in step with the host's; SetDocumentFileName replaces
			// the extension of a differing name with ".vm".
			base.SetFileName(argFileName);
			Document.SetDocumentFileName(argFileName);
			return argFileName;
		}

		private bool SaveDocumentWithoutUi(string argKind)
		{
			try
			{
				// With no repository, nothing is written, yet the modified flag is still cleared
				// and true is returned.
				repository?.SaveToProject(Document);
				SetModified(false);
				return true;
			}
			catch (Exception ex)
			{
				// Failures are logged and reported as false, and the modified flag stays set.
				Logger.Error(ex.Message);
				return false;
			}
		}

		private bool SaveDocumentUseCommandProxy(string argKind, ICommandProxyManager commandProxy)
		{
			// The kind "BINARY", in any letter case, saves into the project; every other kind
			// saves to the current file name.
			if (argKind.ToUpper() == "BINARY")
			{
				commandProxy?.ExecuteCommand("SaveVariantsToProject", null);
			}
			else
			{
				commandProxy?.ExecuteCommand("SaveVariantsToFile", GetFileName());
			}

			// Clears the modified flag once the command has been issued.
			SetModified(false);
			return true;
		}

		public override bool DoFileSave(string argKind)
		{
			ICommandProxyManager commandProxy = null;
			// Nothing is saved, and false is returned, when Document is null or no command proxy
			// resolves from the container.
			if (Document != null && (Container?.TryResolve(out commandProxy) ?? false))
			{
				// Temporary ".$$$" documents skip the proxy and save directly through the
				// repository.
				return commandProxy==null||IsTemporary
					? SaveDocumentWithoutUi(argKind)
					: SaveDocumentUseCommandProxy(argKind, commandProxy);
			}
		
			return false;
		}
	}
}
