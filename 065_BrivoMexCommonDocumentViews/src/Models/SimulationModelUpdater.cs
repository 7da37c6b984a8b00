/*
 * Keeps a simulation model and its view models in step with the current schematic. A caller sets
 * the repository, model and view-model properties, then calls UpdateVerificationStep or
 * UpdatePreparationAndAnalysisSteps. Both first refresh the cached source document, and every
 * later query walks that document's components, nets and probes through the repository.
 * Verification builds a netlist, turns the native checker's error tokens into electrical and
 * component warnings, and sends usage analytics. Preparation and analysis rebuild the source and
 * probe lists, the node and sweep parameter choices, and the transient defaults taken from the
 * source frequencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.DCSweep;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Config;
using BrivoMex.Common.DocumentViews.Models.Preparation;
using BrivoMex.Common.DocumentViews.Models.Profiles;
using BrivoMex.Common.DocumentViews.Models.Verification;
using BrivoMex.Common.DocumentViews.Models.Verification.Messenger;
using BrivoMex.Common.DocumentViews.Repositories;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using BrivoMex.Common.DocumentViews.ViewModels.Preparation;
using BrivoMex.Common.DocumentViews.ViewModels.Verification;
using DXP;
using Messages = BrivoMex.Common.DocumentViews.Models.Verification.Messenger.Messages;
using Utils = BrivoMex.Common.DocumentViews.Models.Config.Utils;
using HelperUtils = BrivoMex.Common.DocumentViews.Helpers.Utils;

namespace BrivoMex.Common.DocumentViews.Models
{
	/// <summary>
	/// Keeps no lock and holds the source document between calls, so UpdateSourceDocumentList must
	/// run before any query that reads sourceDocument.
	/// </summary>
	public class SimulationModelUpdater
	{
		/// <summary>
		/// Static, so it is shared by all instances: measurement usage is reported at most once for
		/// the life of the type, not once per updater.
		/// </summary>
		private static bool measurementUsageAnalyticsSent;
		/// <summary>
		/// Static like the usage flag, so sensitivity measurement is reported at most once for all
		/// instances together.
		/// </summary>
		private static bool measurementSensitivityAnalyticsSent;

		private readonly ServerDocumentReference documentReference;
		/// <summary>
		/// Set only by UpdateSourceDocumentList; until then it is null and the component, net and
		/// probe queries run against a null document.
		/// </summary>
		private RT_Workspace.IDocument sourceDocument;
		/// <summary>
		/// Lazily filled map from SIM model name to the name of the generic library component that
		/// owns it; null until first read.
		/// </summary>
		private Dictionary<string, string> simulationGenericLibraryComponents;

		public SimulationModelUpdater(ServerDocumentReference documentReference)
		{
			this.documentReference = documentReference;
			this.sourceDocument = null;
			this.simulationGenericLibraryComponents = null;
		}

		/// <summary>
		/// Builds the map on first access and reuses it for the rest of this instance's life, so
		/// library changes made later are not seen.
		/// </summary>
		private Dictionary<string, string> SimulationGenericLibraryComponents
		{
			get
			{
				return this.simulationGenericLibraryComponents ?? (this.simulationGenericLibraryComponents = GetSimulationGenericLibraryComponents());
			}
		}

		/// <summary>
		/// Scans every component in the generic library and every SIM model of each. When two
		/// components share a model name, the first one scanned keeps it, because later duplicates
		/// are skipped rather than overwritten.
		/// </summary>
		private static Dictionary<string, string> GetSimulationGenericLibraryComponents()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();

			string path = SimulationConsts.SimulationGenericsLibraryPath;
			RT_IntegratedLibrary.IIntegratedLibraryManager library = EDP.Utils.LoadIntegratedLibraryManager();

			int count = library.GetComponentCount(path);
			for (int i = 0; i < count; i++)
			{
				string componentName = library.GetComponentName(path, i);

				int modelCount = library.ModelCount(componentName, path, "SIM");
				for (int j = 0; j < modelCount; j++)
				{
					string modelName = library.ModelName(componentName, path, "SIM", j);
					if (!result.ContainsKey(modelName))
					{
						result.Add(modelName, componentName);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Recomputed on each read: the referenced document is used when it is a schematic,
		/// otherwise the schematic last used in simulation for that document is taken from the
		/// global config, which may still be null.
		/// </summary>
		public SCHInterfaces.ISchDocument SchDocument
		{
			get { return (documentReference.Document as SCHInterfaces.ISCH_DocumentInterface)?.GetIData() ?? GlobalConfig.GetLastUsedInSimulationSchDocument(documentReference.Document); }
		}

		/// <summary>
		/// Set by the caller before updates run. Of these, the entry points null-check only
		/// SimulationModel, PreparationViewModel and AnalysisViewModel; the rest are dereferenced
		/// directly on most paths.
		/// </summary>
		public IRepository Repository { get; set; }
		public SimulationModel SimulationModel { get; set; }
		public VerificationViewModel VerificationViewModel { get; set; }
		public AdvancedSettingsModel AdvancedSettings { get; set; }
		public PreparationViewModel PreparationViewModel { get; set; }
		public AnalysisViewModel AnalysisViewModel { get; set; }

		/// <summary>
		/// Returns whether a netlist was produced, not whether verification passed; the pass or
		/// fail outcome goes only to analytics and the warning lists. Returns false without
		/// touching anything when there is no schematic or model.
		/// </summary>
		public bool UpdateVerificationStep(bool limitTime)
		{
			if (SchDocument == null || SimulationModel == null)
			{
				return false;
			}

			UpdateSourceDocumentList();

			return VerifyCircuit(limitTime);
		}

		/// <summary>
		/// Order matters: the source document is refreshed first, and sources are rebuilt before
		/// the node and parameter lists that are derived from the same document.
		/// </summary>
		public void UpdatePreparationAndAnalysisSteps()
		{
			if (SchDocument == null || SimulationModel == null || PreparationViewModel == null || AnalysisViewModel == null)
			{
				return;
			}

			UpdateSourceDocumentList();
			UpdateSources();
			UpdateProbes();
			UpdateAnalyzesSourcesAndNets();
			UpdateParameters();
			UpdateSignalFrequencies();
		}

		/// <summary>
		/// The sorted designator list is passed on and extended in place with "Temp" and global
		/// parameter names before becoming the available choices.
		/// </summary>
		public void UpdateParametricSweepList(AdvancedSettingsModel settings)
		{
			List<string> componentNames = GetSortedComponentList();
			UpdateAdvancedSettingsParameters(settings, componentNames);
		}

		public void UpdateAnalyzesNodeList()
		{
			List<string> nodeNames = GetSortedNodeList();
			UpdateAnalyzesNodes(nodeNames);
		}

		public void UpdateProbeDisplayValues()
		{
			UpdateProbes();
		}

		/// <summary>
		/// Only documents in the free-documents project are compiled here. The comparison is by
		/// reference, so when both sides are null the branch is also taken, but the
		/// null-conditional call then does nothing.
		/// </summary>
		public void UpdateSourceDocumentList()
		{
			sourceDocument = Repository?.GetSourceDocument();
			if (sourceDocument?.DM_Project() == (GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace)?.DM_FreeDocumentsProject())
			{
				sourceDocument?.DM_Compile();
			}
		}

		/// <summary>
		/// Step order: analytics and the model cache run first, the warning lists are cleared
		/// before any are added (every add appends), and UpdateStatus runs last so it sees all
		/// warnings. Verification counts as passed only when no netlist check warning was added and
		/// every component has a SIM model.
		/// </summary>
		private bool VerifyCircuit(bool limitTime)
		{
			var analytics = GlobalVars.Client.GetClientAPI().GetAnalyticsMonitor();
			analytics.TrackFeature("Simulation", "Verification");

			// Model-file and auto-assign warnings below are read from the component data, so the
			// cache is refreshed before them.
			UpdateModelsCache();
			SendComponentAnalytics();
			SendMeasurementAnalytics();

			ClearVerificationStep();

			bool hasNetlist;
			string netlist = GenerateNetlist(limitTime, out hasNetlist);

			Dictionary<MessageGroup, Messages> errors = GetNetlistErrors(netlist, out List<DigitalNode> digitalNodes);
			SetDigitalNodes(digitalNodes);

			bool noWarnings;
			AddVerificationWarnings(errors, out noWarnings);

			AddModelFileWarnings();

			bool allComponentsHaveModels;
			SetNeedToAutoAssignModels(out allComponentsHaveModels);

			AddAutoAssignedWarnings();

			VerificationViewModel.UpdateStatus();

			bool verificationOk = noWarnings && allComponentsHaveModels;
			analytics.TrackFeature("Simulation", verificationOk ? "Verification.Succeeded" : "Verification.Failed");

			return hasNetlist;
		}

		/// <summary>
		/// Skipped for free documents and for a missing project. For every component, each SIM
		/// implementation that has at least one data file gets its schematic implementation pushed
		/// into the model cache, when the cache manager exists.
		/// </summary>
		private void UpdateModelsCache()
		{
			RT_Workspace.IProject project = sourceDocument?.DM_Project();
			if (project == null || project == (GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace)?.DM_FreeDocumentsProject())
			{
				return;
			}

			Rt_UnifiedDataModel.IUnifiedDataModel dataModel = project.DM_DataModel();
			foreach (RT_Workspace.IComponent component in GetComponents())
			{
				int implCount = component.DM_ImplementationCount();
				for (int i = 0; i < implCount; i++)
				{
					RT_Workspace.IComponentImplementation implementation = component.DM_Implementations(i);
					if (implementation?.DM_ModelType() != "SIM" || implementation.DM_DatafileCount() <= 0)
					{
						continue;
					}

					if (dataModel.SupportsInterface(implementation.DM_SchHandle(), out object iDataObj))
					{
						SimSupportImports.SimModelCacheManager?.UpdateCache(iDataObj as Rt_Schematic.ISch_Implementation);
					}
				}
			}
		}

		/// <summary>
		/// Template usage is sent only when nonzero; generic components and generic models are sent
		/// as one value per distinct name with its count.
		/// </summary>
		private void SendComponentAnalytics()
		{
			TrackComponents(out int templateCount, out Dictionary<string, int> genericComponents, out Dictionary<string, int> genericModels);

			var monitor = GlobalVars.Client.GetClientAPI().GetAnalyticsMonitor();
			if (templateCount > 0)
			{
				monitor.TrackFeatureValue("Simulation.Models", "Template", templateCount);
			}

			foreach (KeyValuePair<string, int> component in genericComponents)
			{
				var componentName = component.Key;
				var count = component.Value;
				monitor.TrackFeatureValue("Simulation.Generic.Component", componentName, count);
			}

			foreach (KeyValuePair<string, int> component in genericModels)
			{
				var componentName = component.Key;
				var count = component.Value;
				monitor.TrackFeatureValue("Simulation.Generic.Model", componentName, count);
			}
		}

		/// <summary>
		/// Looks only at each component's current SIM implementation. Template counting is separate
		/// from the generic split: a component can count as a template and also as a generic
		/// component or model. Example: two parts with library reference "X" and the
		/// generic-component parameter give genericComponents["X"] = 2.
		/// </summary>
		private void TrackComponents(out int templateCount, out Dictionary<string, int> genericComponents, out Dictionary<string, int> genericModels)
		{
			templateCount = 0;
			genericComponents = new Dictionary<string, int>();
			genericModels = new Dictionary<string, int>();

			foreach (RT_Workspace.IComponent component in GetComponents())
			{
				RT_Workspace.IComponentImplementation impl = component.DM_CurrentImplementation("SIM");
				if (impl == null)
				{
					continue;
				}

				var kind = impl.DM_GetStringParameterValue("Kind");
				var subKind = impl.DM_GetStringParameterValue("SubKind");

				if (string.Equals(kind, "General", StringComparison.OrdinalIgnoreCase) &&
					string.Equals(subKind, "Generic Editor", StringComparison.OrdinalIgnoreCase))
				{
					templateCount++;
				}

				if (component.DM_GetParameterByName("SimulationGenericComponent") != null)
				{
					var libref = component.DM_LibraryReference();
					if (!genericComponents.ContainsKey(libref))
					{
						genericComponents.Add(libref, 1);
					}
					else
					{
						genericComponents[libref]++;
					}
				}
				else
				{
					// A component with no data file gets an empty path, so it fails the prefix
					// test and is not counted.
					var datafilePath = impl.DM_DatafileCount() == 0 ? string.Empty : impl.DM_DatafileLocation(0);
					if (datafilePath.StartsWith("Simulation Generic Components:", StringComparison.OrdinalIgnoreCase))
					{
						var modelName = impl.DM_ModelName();
						// A model name missing from the generic library map yields an empty key
						// and is dropped instead of counted under an empty name.
						string key = SimulationGenericLibraryComponents.ContainsKey(modelName) ? SimulationGenericLibraryComponents[modelName] : string.Empty;
						if (!string.IsNullOrEmpty(key))
						{
							if (!genericModels.ContainsKey(key))
							{
								genericModels.Add(key, 1);
							}
							else
							{
								genericModels[key]++;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each flag is set only after its event is sent, so until some sweep has a matching output
		/// expression, every verification checks again.
		/// </summary>
		private void SendMeasurementAnalytics()
		{
			var monitor = GlobalVars.Client.GetClientAPI().GetAnalyticsMonitor();
			var setup = SimulationModel.AnalysisSetupStep;

			if (!measurementUsageAnalyticsSent)
			{
				// True when any DC sweep output expression carries at least one measurement; AC
				// sweep and transient are checked the same way.
				var dc = setup.DcSweep.OutputExpressions.Exists(x => x.Measurements.Count > 0);
				var ac = setup.AcSweep.OutputExpressions.Exists(x => x.Measurements.Count > 0);
				var trn = setup.Transient.OutputExpressions.Exists(x => x.Measurements.Count > 0);
				if (dc || ac || trn)
				{
					monitor.TrackFeature("Simulation", "Measurement.Usage");
					measurementUsageAnalyticsSent = true;
				}
			}

			if (!measurementSensitivityAnalyticsSent)
			{
				var dc = setup.DcSweep.OutputExpressions.Exists(x => x.MeasSensInfo != null);
				var ac = setup.AcSweep.OutputExpressions.Exists(x => x.MeasSensInfo != null);
				var trn = setup.Transient.OutputExpressions.Exists(x => x.MeasSensInfo != null);
				if (dc || ac || trn)
				{
					monitor.TrackFeature("Simulation", "Measurement.Sensitivity");
					measurementSensitivityAnalyticsSent = true;
				}
			}
		}

		/// <summary>
		/// Model and view-model lists are cleared in pairs because the Add helpers always append to
		/// both.
		/// </summary>
		private void ClearVerificationStep()
		{
			VerificationModel model = SimulationModel.VerificationStep;
			model.ElectricalWarnings.Clear();
			VerificationViewModel.ElectricalCheckWarnings.Clear();
			model.ComponentWarnings.Clear();
			VerificationViewModel.ComponentCheckWarnings.Clear();
		}

		/// <summary>
		/// Each netlist group maps to the electrical list, the component list, or, for global
		/// parameter errors, both. Groups not named in the switch add nothing and leave noWarnings
		/// true.
		/// </summary>
		private void AddVerificationWarnings(Dictionary<MessageGroup, Messages> errors, out bool noWarnings)
		{
			noWarnings = true;
			foreach (KeyValuePair<MessageGroup, Messages> error in errors)
			{
				switch (error.Key)
				{
					case MessageGroup.DuplicateDesignators:
						AddElectricalCheckWarning(ElectricalCheckType.DuplicateDesignators, error.Value);
						noWarnings = false;
						break;

					case MessageGroup.NoReferenceNode:
						AddElectricalCheckWarning(ElectricalCheckType.NoReferenceNode, error.Value);
						noWarnings = false;
						break;

					case MessageGroup.NoElements:
						AddElectricalCheckWarning(ElectricalCheckType.NoElements, error.Value);
						noWarnings = false;
						break;

					case MessageGroup.VoltageSourceInductorLoop:
						AddElectricalCheckWarning(ElectricalCheckType.VoltageSourceInductorLoop, error.Value);
						noWarnings = false;
						break;

					case MessageGroup.GlobalParamErrors:
						AddElectricalCheckWarning(ElectricalCheckType.GlobalParamErrors, error.Value);
						// The same messages go to the component list as well;
						// AddComponentCheckWarnings rewrites their element names and text in
						// place.
						AddComponentCheckWarnings(ComponentCheckType.ModelSyntaxErrors, error.Value);
						noWarnings = false;
						break;

					case MessageGroup.UnsupportedModels:
						AddComponentCheckWarnings(ComponentCheckType.UnsupportedModels, error.Value);
						noWarnings = false;
						break;

					case MessageGroup.ModelSyntaxErrors:
						AddComponentCheckWarnings(ComponentCheckType.ModelSyntaxErrors, error.Value);
						noWarnings = false;
						break;

					case MessageGroup.ComponentPinMappingErrors:
						AddComponentCheckWarnings(ComponentCheckType.ComponentPinMappingErrors, error.Value);
						noWarnings = false;
						break;
				}
			}
		}

		/// <summary>
		/// Each component whose model description could not be found gets its own component
		/// warning; null entries in the returned sequence are skipped.
		/// </summary>
		private void AddModelFileWarnings()
		{
			IEnumerable<RT_Workspace.IComponent> components = ExternalDllsHelper.GetComponentsWithUnfoundModels();
			foreach (var component in components)
			{
				if (component != null)
				{
					var message = new Message(component, "Model description is not found", MessageType.Error);
					AddSingleComponentCheckWarning(ComponentCheckType.ModelFileErrors, new Messages { message }, component);
				}
			}
		}

		/// <summary>
		/// Every component with no current SIM implementation gets a "No model" error. Only those
		/// whose designator starts with R, L or C, in any case, are queued for auto-assignment;
		/// e.g. "r5" and "LED1" qualify, "U3" does not. The queue is always passed on, even when
		/// empty.
		/// </summary>
		private void SetNeedToAutoAssignModels(out bool allComponentsHaveModels)
		{
			allComponentsHaveModels = true;

			var resistorsLCList = new List<RT_Workspace.IComponent>();
			IEnumerable<RT_Workspace.IComponent> componentsWithoutModels = GetComponentsWithoutModels();
			foreach (RT_Workspace.IComponent component in componentsWithoutModels)
			{
				var message = new Message(component, "No model", MessageType.Error);
				AddSingleComponentCheckWarning(ComponentCheckType.MissingModels, new Messages { message }, component);
				allComponentsHaveModels = false;

				// Add R, L, C to the queue
				string designator = component.DM_FullPhysicalDesignator();
				if (designator.StartsWith("R", StringComparison.OrdinalIgnoreCase) ||
					designator.StartsWith("L", StringComparison.OrdinalIgnoreCase) ||
					designator.StartsWith("C", StringComparison.OrdinalIgnoreCase))
				{
					resistorsLCList.Add(component);
				}
			}

			Repository.SetNeedToAutoAssignModels(resistorsLCList);
		}

		/// <summary>
		/// Does nothing when auto-assign is switched off. A component counts as auto-assigned when
		/// its SIM implementation has an "AutoAssigned" parameter: an empty value means full
		/// assignment, any other value means partial pin mapping. Partial cases are added first so
		/// they come before the full ones in the list.
		/// </summary>
		private void AddAutoAssignedWarnings()
		{
			if (!HelperUtils.ModelAutoAssignEnabledOption)
			{
				return;
			}

			var partiallyAutoAssigned = new List<Tuple<RT_Workspace.IComponent, Messages>>();
			var autoAssigned = new List<Tuple<RT_Workspace.IComponent, Messages>>();

			using (IEnumerator<RT_Workspace.IComponent> enumerator = GetComponents().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RT_Workspace.IComponent component = enumerator.Current;
					RT_Workspace.IComponentImplementation impl = component.DM_CurrentImplementation("SIM");
					RT_Workspace.IParameter autoAssignedParam = impl?.DM_GetParameterByName("AutoAssigned");
					if (autoAssignedParam != null)
					{
						List<string> autoAssignHistory = VerificationViewModel.GetAutoAssignSearchHistory(component);
						var searchHistoryMessages = new Messages();
						// The stored search history follows as information messages; the headline
						// message is then inserted at index 0 so it comes first.
						searchHistoryMessages.AddRange(autoAssignHistory.Select(x => new Message(component, x, MessageType.Information)));

						if (string.IsNullOrEmpty(autoAssignedParam.DM_Value()))
						{
							var info = new Message(component, "Model is Auto-Assigned", MessageType.Information);
							searchHistoryMessages.Insert(0, info);
							autoAssigned.Add(Tuple.Create(component, searchHistoryMessages));
						}
						else
						{
							var info = new Message(component, "Model is Auto-Assigned with partial Pin Mapping", MessageType.Error);
							searchHistoryMessages.Insert(0, info);
							partiallyAutoAssigned.Add(Tuple.Create(component, searchHistoryMessages));
						}
					}
				}
			}

			foreach (Tuple<RT_Workspace.IComponent, Messages> entry in partiallyAutoAssigned)
			{
				AddSingleComponentCheckWarning(ComponentCheckType.PartlyAutoAssignedModels, entry.Item2, entry.Item1);
			}

			foreach (Tuple<RT_Workspace.IComponent, Messages> entry in autoAssigned)
			{
				AddSingleComponentCheckWarning(ComponentCheckType.AutoAssignedModels, entry.Item2, entry.Item1);
			}
		}

		/// <summary>
		/// Adds one entry to both the model list and the view-model list, keeping the two in
		/// matching order.
		/// </summary>
		private void AddElectricalCheckWarning(ElectricalCheckType checkType, Messages messages)
		{
			var model = new ElectricalCheckWarning(SchDocument, checkType, messages);
			SimulationModel.VerificationStep.ElectricalWarnings.Add(model);
			var viewModel = new ElectricalCheckWarningViewModel(model);
			VerificationViewModel.ElectricalCheckWarnings.Add(viewModel);
		}

		private void AddSingleComponentCheckWarning(ComponentCheckType checkType, Messages messages, RT_Workspace.IComponent component)
		{
			var model = new ComponentCheckWarning(SchDocument, checkType, messages, component);
			SimulationModel.VerificationStep.ComponentWarnings.Add(model);
			var viewModel = new ComponentCheckWarningViewModel(model);
			VerificationViewModel.ComponentCheckWarnings.Add(viewModel);
		}

		/// <summary>
		/// Groups messages per element and adds one warning per element with a null component. A
		/// message with a model name gets its element looked up and its text prefixed, e.g. "Model
		/// D1N4148: bad param". Messages whose element is still empty are dropped.
		/// </summary>
		private void AddComponentCheckWarnings(ComponentCheckType checkType, Messages messages)
		{
			Dictionary<string, Messages> elemMessages = new Dictionary<string, Messages>();
			foreach (Message message in messages)
			{
				if (!string.IsNullOrEmpty(message.ModelName))
				{
					message.ElemName = GetComponentNameByModelName(message.ModelName);
					message.Text = "Model " + message.ModelName + ": " + message.Text;
				}

				if (!string.IsNullOrEmpty(message.ElemName))
				{
					if (!elemMessages.ContainsKey(message.ElemName))
					{
						elemMessages.Add(message.ElemName, new Messages());
					}
					elemMessages[message.ElemName].Add(message);
				}
			}

			foreach (KeyValuePair<string, Messages> component in elemMessages)
			{
				AddSingleComponentCheckWarning(checkType, component.Value, null);
			}
		}

		/// <summary>
		/// Generated models map straight to a name by cutting the prefix plus one more character,
		/// so "GENERATED_MODEL__R1" gives "R1". Other names are matched case-insensitively against
		/// every implementation of every component, and the first match's designator is returned;
		/// no match gives an empty string.
		/// </summary>
		private string GetComponentNameByModelName(string modelName)
		{
			if (string.IsNullOrEmpty(modelName))
			{
				return string.Empty;
			}

			const string generatedModelPrefix = "GENERATED_MODEL_";
			if (modelName.StartsWith(generatedModelPrefix))
			{
				return modelName.Remove(0, generatedModelPrefix.Length + 1);
			}

			foreach (RT_Workspace.IComponent comp in GetComponents())
			{
				int implCount = comp.DM_ImplementationCount();
				for (int i = 0; i < implCount; i++)
				{
					if (string.Equals(comp.DM_Implementations(i)?.DM_ModelName(), modelName, StringComparison.OrdinalIgnoreCase))
					{
						return comp.DM_FullPhysicalDesignator();
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Rebuilds both source lists from scratch. A source whose owning document is loaded is
		/// dimmed on the schematic when its model is unused, and the schematic is then redrawn.
		/// </summary>
		private void UpdateSources()
		{
			SimulationModel.PreparationStep.SimulationSources.Clear();
			PreparationViewModel.SimulationSources.Clear();
			foreach (RT_Workspace.IComponent source in GetSources())
			{
				var model = new SimulationSource(source);
				SimulationModel.PreparationStep.SimulationSources.Add(model);

				var viewModel = new SimulationSourceViewModel(model, Repository);
				PreparationViewModel.SimulationSources.Add(viewModel);

				if (ComponentHelper.IsOwnerDocumentLoaded(source))
				{
					ComponentHelper.GetSchComponent(source)?.SetState_Dimmed(!model.Used);
				}
			}

			SchDocument.GraphicallyInvalidate();
			PreparationViewModel.UpdateStatus();
		}

		/// <summary>
		/// The probe's shown value comes from the repository, keyed by its generated name. Dimming
		/// needs a focused project data model and a loaded owner document; otherwise the probe is
		/// listed but left as drawn.
		/// </summary>
		private void UpdateProbes()
		{
			Rt_UnifiedDataModel.IUnifiedDataModel dataModel = (GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace)?.DM_FocusedProject()?.DM_DataModel();

			SimulationModel.PreparationStep.Probes.Clear();
			foreach (RT_Workspace.INetItem probe in GetProbes())
			{
				var model = new ProbeSource(probe);
				SimulationModel.PreparationStep.Probes.Add(model);
				model.Value = Repository.GetProbeDisplayValue(model.GeneratedName);

				if (probe.DM_OwnerDocument().DM_DocumentIsLoaded())
				{
					if (dataModel != null)
					{
						dataModel.SupportsInterface(probe.DM_SchHandle(), out object iDataObj);
						if (iDataObj is SCHInterfaces.IProbe iProbeObj)
						{
							iProbeObj.SetState_Dimmed(!model.Used);
						}
					}
				}
			}

			SchDocument.GraphicallyInvalidate();

			// View models are built after all probes are collected, from the model list; Create
			// may return null, and those probes stay in the model without a view entry.
			PreparationViewModel.Probes.Clear();
			foreach (ProbeSource source in SimulationModel.PreparationStep.Probes)
			{
				ProbeViewModel viewModel = ProbeViewModel.Create(source, SimulationModel.PreparationStep, Repository);
				if (viewModel != null)
				{
					PreparationViewModel.Probes.Add(viewModel);
				}
			}
		}

		private void UpdateAnalyzesSourcesAndNets()
		{
			List<string> sourceList = GetSortedSourceList();
			UpdateAnalyzesSources(sourceList);
			UpdateAnalyzesNodeList();
		}

		private void UpdateParameters()
		{
			List<string> dcSweepParameters = GetDcSweepList();
			UpdateDcSweepParameters(dcSweepParameters);

			if (AdvancedSettings != null)
			{
				UpdateParametricSweepList(AdvancedSettings);
			}
		}

		/// <summary>
		/// Transient defaults are derived from the highest frequency and the longest period among
		/// all sources.
		/// </summary>
		private void UpdateSignalFrequencies()
		{
			GetMaxFrequency(out double maxFrequency, out double maxPeriod);
			SetTransientDefaults(maxFrequency, maxPeriod);
		}

		/// <summary>
		/// Frequencies of zero or less count toward neither result, and the two maxima can come
		/// from different sources. Example: sources at 1 kHz and 10 kHz give maxFrequency 10000 and
		/// maxPeriod 0.001.
		/// </summary>
		private void GetMaxFrequency(out double maxFrequency, out double maxPeriod)
		{
			maxFrequency = 0;
			maxPeriod = 0;
			foreach (RT_Workspace.IComponent source in GetSources())
			{
				double frequency = ComponentHelper.GetSignalFrequency(source);
				maxFrequency = Math.Max(frequency, maxFrequency);
				if (frequency > 0)
				{
					double period = 1 / frequency;
					maxPeriod = Math.Max(period, maxPeriod);
				}
			}
		}

		/// <summary>
		/// With the example above: stop time is 5 × 0.001 = 5 ms, step is 1/(25 × 10000) = 4 µs,
		/// and the fundamental is 1/0.001 = 1 kHz. With no positive frequency, fixed fallback
		/// values are used instead.
		/// </summary>
		private void SetTransientDefaults(double maxFrequency, double maxPeriod)
		{
			TransientViewModel viewModel = AnalysisViewModel.TransientSimulation;
			viewModel.StartTime.DefaultValue = "0";
			viewModel.NumberOfHarmonics.DefaultValue = "10";

			if (maxFrequency > 0)
			{
				viewModel.StopTime.DefaultValue = ExternalDllsHelper.DoubleToSpiceString(5 * maxPeriod);
				viewModel.Step.DefaultValue = ExternalDllsHelper.DoubleToSpiceString(1 / (25 * maxFrequency));
				viewModel.FundamentalFrequency.DefaultValue = ExternalDllsHelper.DoubleToSpiceString(1 / maxPeriod);
			}
			else
			{
				viewModel.StopTime.DefaultValue = "5u";
				viewModel.Step.DefaultValue = "0.1u";
				viewModel.FundamentalFrequency.DefaultValue = "1Meg";
			}
		}

		/// <summary>
		/// The null-conditional lets a null source add a null name to the list instead of throwing.
		/// </summary>
		private List<string> GetSortedSourceList()
		{
			List<string> result = new List<string>();
			foreach (RT_Workspace.IComponent source in GetSources())
			{
				string name = source?.DM_FullPhysicalDesignator();
				result.Add(name);
			}

			result.Sort();
			return result;
		}

		private List<string> GetSortedNodeList()
		{
			List<string> result = new List<string>();
			foreach (RT_Workspace.INet net in GetNets())
			{
				string name = net.DM_FullNetName();
				result.Add(name);
			}

			result.Sort();
			return result;
		}

		private List<string> GetSortedComponentList()
		{
			List<string> result = new List<string>();
			foreach (RT_Workspace.IComponent source in GetComponents())
			{
				string name = source.DM_FullPhysicalDesignator();
				result.Add(name);
			}

			result.Sort();
			return result;
		}

		/// <summary>
		/// Keeps components whose current SIM implementation has a SPICE prefix other than L or C;
		/// components with no implementation or an empty prefix are skipped. After sorting, "Temp"
		/// is put first, e.g. R2, V1, R1 become Temp, R1, R2, V1.
		/// </summary>
		private List<string> GetDcSweepList()
		{
			var result = new List<string>();
			foreach (RT_Workspace.IComponent component in GetComponents())
			{
				RT_Workspace.IComponentImplementation impl = component.DM_CurrentImplementation("SIM");
				string spicePrefix = impl?.DM_GetStringParameterValue("Spice Prefix");
				if (string.IsNullOrEmpty(spicePrefix) ||
					string.Equals(spicePrefix, "L", StringComparison.OrdinalIgnoreCase) ||
					string.Equals(spicePrefix, "C", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				string name = component.DM_FullPhysicalDesignator();
				result.Add(name);
			}
			result.Sort();
			result.Insert(0, "Temp");
			return result;
		}

		/// <summary>
		/// The view-model parameter list is read with the same index as model.Parameters, so the
		/// two must stay in step. After a removal i is stepped back so the entry now at that index
		/// is not skipped. If none remain, one parameter is added.
		/// </summary>
		private void UpdateDcSweepParameters(List<string> parameters)
		{
			var model = SimulationModel.AnalysisSetupStep.DcSweep;

			model.AvailableParameters.Clear();
			model.AvailableParameters.AddRange(parameters);

			for (int i = 0; i < model.Parameters.Count; i++)
			{
				DCSweepParameter oldModel = model.Parameters[i];
				DCSweepParameterViewModel viewModel = AnalysisViewModel.DcSweepSimulation.Parameters[i];
				if (!parameters.Contains(oldModel.Name))
				{
					AnalysisViewModel.DcSweepSimulation.RemoveParameter(viewModel, false);
					i--;
				}
				else
				{
					using (viewModel.AvailableParameters.DeclareSuppressChangeEventsBlock())
					{
						viewModel.AvailableParameters.Clear();
						viewModel.AvailableParameters.AddRange(parameters);
					}
					viewModel.UpdateDefaultValues();
				}
			}

			if (model.Parameters.Count < 1)
			{
				AnalysisViewModel?.DcSweepSimulation.AddParameter(false);
			}
		}

		/// <summary>
		/// Mutates the given list. Final order: "Temp", NSX global parameter names, the settings'
		/// global parameter names, then the sorted designators; e.g. globals {A}, NSX {B}, parts
		/// {R1} give Temp, B, A, R1. Sweep and sensitivity parameters no longer in that list are
		/// removed, and each list gets one new entry when left empty.
		/// </summary>
		private void UpdateAdvancedSettingsParameters(AdvancedSettingsModel settings, List<string> parameters)
		{
			List<string> nsxGlobalParameters = settings.GlobalParameters.Select(x => x.Name).ToList();
			parameters.InsertRange(0, nsxGlobalParameters);

			settings.NsxGlobalParameters = ExternalDllsHelper.GetNsxGlobalParameters(sourceDocument);
			List<string> errorGlobalParameters = settings.NsxGlobalParameters.Select(x => x.Name).ToList();
			parameters.InsertRange(0, errorGlobalParameters);
			parameters.Insert(0, "Temp");

			settings.AvailableParameters.Clear();
			settings.AvailableParameters.AddRange(parameters);

			for (int i = 0; i < settings.Parameters.Count; i++)
			{
				SweepParameter swParamModel = settings.Parameters[i];
				if (!parameters.Contains(swParamModel.Name))
				{
					settings.Parameters.Remove(swParamModel);
					i--;
				}
				else
				{
					Repository.UpdateSweepParameterDefaultValues(swParamModel);
				}
			}

			for (int i = 0; i < settings.SensitivityParameters.Count; i++)
			{
				SensitivityParameter senseParamModel = settings.SensitivityParameters[i];
				if (!parameters.Contains(senseParamModel.Name))
				{
					settings.SensitivityParameters.Remove(senseParamModel);
					i--;
				}
			}

			if (settings.Parameters.Count < 1)
			{
				Repository?.AddSweepParameter(settings);
			}

			if (settings.SensitivityParameters.Count < 1)
			{
				Repository?.AddSensitivityParameter(settings);
			}
		}

		private void UpdateAnalyzesSources(List<string> sourceList)
		{
			UpdateAnalysisSourcesOrNodes(SimulationModel.AnalysisSetupStep.OperationPoint.Sources, AnalysisViewModel.OperationPointSimulation.Sources, sourceList);
			UpdateAnalysisSourcesOrNodes(SimulationModel.AnalysisSetupStep.AcSweep.NoiseSources, AnalysisViewModel.AcSweepSimulation.Sources, sourceList);
		}

		/// <summary>
		/// The reference net is listed as SPICE node "0" at the head of the list, and its schematic
		/// name is removed so ground is not offered twice. When AdvancedSettings is not set, no
		/// schematic name is removed.
		/// </summary>
		private void UpdateAnalyzesNodes(List<string> nodeList)
		{
			// With no advanced settings, gndName is null and no list entry equals it, so nothing
			// is removed.
			string gndName = AdvancedSettings?.SpiceRefNetName.ActualValue;
			nodeList.RemoveAll(x => string.Equals(x, gndName, StringComparison.OrdinalIgnoreCase));

			// Example: nets GND, N1, OUT with reference net "gnd" become 0, N1, OUT.
			nodeList.Insert(0, "0");
			UpdateAnalysisSourcesOrNodes(SimulationModel.AnalysisSetupStep.OperationPoint.Nodes, AnalysisViewModel.OperationPointSimulation.Nodes, nodeList);
			UpdateAnalysisSourcesOrNodes(SimulationModel.AnalysisSetupStep.AcSweep.Nodes, AnalysisViewModel.AcSweepSimulation.Nodes, nodeList);
		}

		/// <summary>
		/// Replaces the model list and the view-model list with the same names; the view-model
		/// change happens inside the block returned by DeclareSuppressChangeEventsBlock.
		/// </summary>
		private void UpdateAnalysisSourcesOrNodes(List<string> modelList, ObservableCollectionEx<string> viewModelList, List<string> sourcesOrNodes)
		{
			modelList.Clear();
			modelList.AddRange(sourcesOrNodes);

			using (viewModelList.DeclareSuppressChangeEventsBlock())
			{
				viewModelList.Clear();
				viewModelList.AddRange(sourcesOrNodes);
			}
		}

		/// <summary>
		/// Lazy: nothing is read until enumerated, and every enumeration queries the repository
		/// again.
		/// </summary>
		private IEnumerable<RT_Workspace.IComponent> GetSources()
		{
			foreach (RT_Workspace.IComponent curr in DataRepository.GetComponents(sourceDocument))
			{
				if (ComponentHelper.IsSource(curr))
				{
					yield return curr;
				}
			}
		}

		/// <summary>
		/// Lazy iterator that reloads probes from the project on each enumeration and yields
		/// nothing when there is no project or no probe manager. In project mode every schematic
		/// probe is yielded; otherwise only those whose owning document path equals the source
		/// document's path, ignoring case.
		/// </summary>
		private IEnumerable<RT_Workspace.INetItem> GetProbes()
		{
			RT_Workspace.IProject project = sourceDocument?.DM_Project();
			if (project == null)
			{
				yield break;
			}

			Rt_AdvSim.ISimSupportServerModule module = GlobalVars.Client.GetServerModuleByName("SIM") as Rt_AdvSim.ISimSupportServerModule;
			Rt_AdvSim.ISimProbeManager probeManager = module?.GetSimProbeManager();
			if (probeManager == null)
			{
				yield break;
			}

			probeManager.LoadFromProject(project);

			bool collectForProject = SimulationModel.CurrentDataSource == DataSource.Project;
			string sourceDocumentPath = sourceDocument?.DM_FullPath();
			int probeCount = probeManager.GetProbeCount();
			for (int index = 0; index < probeCount; index++)
			{
				Rt_AdvSim.ISimProbe probe = probeManager.GetProbe(index);
				for (int index2 = 0; index2 < probe.GetProbeSchProbeCount(); index2++)
				{
					RT_Workspace.INetItem probeSchProbe = probe.GetProbeSchProbe(index2);
					if (collectForProject || string.Equals(sourceDocumentPath, probeSchProbe?.DM_OwnerDocumentFullPath(), StringComparison.OrdinalIgnoreCase))
					{
						yield return probeSchProbe;
					}
				}
			}
		}

		private IEnumerable<RT_Workspace.IComponent> GetComponents()
		{
			foreach (RT_Workspace.IComponent curr in DataRepository.GetComponents(sourceDocument))
			{
				yield return curr;
			}
		}

		/// <summary>
		/// A component is without a model when it has no current SIM implementation at all.
		/// </summary>
		private IEnumerable<RT_Workspace.IComponent> GetComponentsWithoutModels()
		{
			foreach (RT_Workspace.IComponent curr in GetComponents())
			{
				if (curr.DM_CurrentImplementation("SIM") == null)
				{
					yield return curr;
				}
			}
		}

		private IEnumerable<RT_Workspace.INet> GetNets()
		{
			foreach (RT_Workspace.INet curr in DataRepository.GetNets(sourceDocument))
			{
				yield return curr;
			}
		}

		/// <summary>
		/// Starts from the active profile's config or an empty string, then forces the time-limit
		/// flag from the caller and turns message display off. The result is true exactly when the
		/// netlist text is non-empty.
		/// </summary>
		private string GenerateNetlist(bool limitTime, out bool result)
		{
			string config = SimulationProfileManager.ActiveProfile?.Config ?? string.Empty;

			Utils.SetParamValue(ref config, "DoLimitTime", Utils.BoolToString(limitTime));
			Utils.SetParamValue(ref config, "ShowMessages", "False");

			string netlistText = ExternalDllsHelper.GenerateNetlist(sourceDocument, config);
			result = !string.IsNullOrEmpty(netlistText);
			return netlistText;
		}

		/// <summary>
		/// The native checker returns a flat array of ANSI string pointers. A token that parses as
		/// a MessageGroup starts a new group; any other token begins a four-token record: element
		/// name, text, model name, expected value. Example: ["NoElements", "R1", "open", "", "1k"]
		/// gives one NoElements message for R1. A group named twice makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<MessageGroup, Messages> GetNetlistErrors(string netlistText, out List<DigitalNode> digitalNodes)
		{
			digitalNodes = ExternalDllsHelper.VerifyNetlistTextWithDigitalNodes(netlistText, out IntPtr errors, out uint count).ToList();

			var result = new Dictionary<MessageGroup, Messages>();
			if (count != 0)
			{
				Messages messages = null;

				// The count pointers are copied out of native memory before any string is read
				// from them.
				var tokenPointers = new IntPtr[count];
				Marshal.Copy(errors, tokenPointers, 0, tokenPointers.Length);
				for (var i = 0; i < tokenPointers.Length; i++)
				{
					var message = Marshal.PtrToStringAnsi(tokenPointers[i]);

					if (Enum.TryParse(message, out MessageGroup messageGroup))
					{
						result.Add(messageGroup, new Messages());
						messages = result[messageGroup];
					}
					else
					{
						var actualValue = message;
						string comment = GetComponentComment(actualValue);
						// The index is advanced inside the loop body, so each record consumes its
						// three extra tokens and the loop resumes at the next group or record.
						var text = Marshal.PtrToStringAnsi(tokenPointers[++i]);
						var modelName = Marshal.PtrToStringAnsi(tokenPointers[++i]);
						var expectedValue = Marshal.PtrToStringAnsi(tokenPointers[++i]);
						// Records that appear before any group token have no list to join and are
						// dropped.
						messages?.Add(new Message(actualValue, comment, text, modelName, expectedValue, MessageType.Error));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Linear scan by designator, ignoring case; the first match's comment is returned,
		/// otherwise an empty string.
		/// </summary>
		private string GetComponentComment(string componentName)
		{
			string result = string.Empty;
			foreach (RT_Workspace.IComponent component in GetComponents())
			{
				if (string.Equals(component.DM_FullPhysicalDesignator(), componentName, StringComparison.OrdinalIgnoreCase))
				{
					return component.DM_Comment();
				}
			}
			return result;
		}

		private void SetDigitalNodes(List<DigitalNode> digitalNodes)
		{
			Repository.SetDigitalNodes(digitalNodes);
		}
	}
}
