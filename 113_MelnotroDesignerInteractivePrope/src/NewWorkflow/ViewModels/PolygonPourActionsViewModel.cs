/*
 * Backs the panel row of polygon actions for a set of pourable data objects: repour, shelve,
 * assign net, bring to front, send to back and modify border. Each action is a SimpleCommand bound
 * to a private method. All actions except repour run through the shared update strategy with the
 * data objects, this property's id and the command name. Repour instead flags the first object,
 * disables the actions and raises the shared notification messages. Visibility and read-only state
 * come from the shared panel data.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Properties = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
	internal class PolygonPourActionsViewModel : PropertyViewModelBase<IPourableDataObject>
	{
		private readonly IUpdateStrategy updateStrategy;
		private readonly PcbPropertiesSharedData propertiesSharedData;

		/// <summary>
		/// Starts true and is set false by a repour. It is set back to true only when automatic
		/// repour on change is enabled; otherwise it stays false.
		/// </summary>
		public bool AreActionsEnabled { get; private set; } = true;

		public PolygonPourActionsViewModel(IReadOnlyList<IPourableDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
		{
			// True as soon as any one object is a split plane, even if the others are not.
			this.IsSplitPlanes = dataObjects.Any(dataObject => dataObject is PcbSplitPlaneDataObject);

			this.propertiesSharedData = propertiesSharedData;
			updateStrategy = propertiesSharedData.UpdateStrategy;
			RepourPolygonCommand = new SimpleCommand(RepourPolygon);
			ShelvePolygonCommand = new SimpleCommand(ShelvePolygon);
			AssignNetToObjectCommand = new SimpleCommand(AssignNetToObject);
			BringToFrontPolygonCommand = new SimpleCommand(BringToFrontPolygon);
			SendToBackPolygonCommand = new SimpleCommand(SendToBackPolygon);
			ModifyPolygonCommand = new SimpleCommand(ModifyPolygon);
		}

		public override string PropAutomationId { get; } = "PolygonPourActions";

		public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

		public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

		/// <summary>
		/// An empty property name tells WPF bindings that every property of this view model may
		/// have changed.
		/// </summary>
		public override void Update() => OnPropertyChanged(string.Empty);

		protected override IEnumerable<string> GetSearchableStrings()
		{
			yield return Properties.Resources.AssignNetToObjectCommandName;
			yield return Properties.Resources.BringToFrontPolygonCommandName;
			yield return Properties.Resources.ModifyPolygonCommandName;
			yield return Properties.Resources.RepourPolygonCommandName;
			yield return Properties.Resources.SendToBackPolygonCommandName;
			yield return Properties.Resources.ShelvePolygonCommandName;
		}

		protected override bool IsVisibleOverride()
		{
			// Shown only while the panel is in Properties display mode.
			return propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Properties;
		}

		protected override bool IsReadOnlyOverride()
		{
			return propertiesSharedData.IsLockPrimitive;
		}
		public bool IsSplitPlanes { get; }

		public ICommand RepourPolygonCommand { get; }

		public ICommand ShelvePolygonCommand { get; }

		public ICommand AssignNetToObjectCommand { get; }

		public ICommand BringToFrontPolygonCommand { get; }

		public ICommand SendToBackPolygonCommand { get; }

		public ICommand ModifyPolygonCommand { get; }

		private void RepourPolygon()
		{
			try
			{
				// Only the first object is flagged, and only when it is available.
				if (FirstObjectUnchecked?.IsAvailable == true)
				{
					FirstObjectUnchecked.IsAutostartRepourOnNotification = true;
				}

				AreActionsEnabled = false;
				RaisePropertyChanged(nameof(AreActionsEnabled));
				// The notifications are raised while the flag is set, so handlers that read it can
				// start the repour.
				propertiesSharedData.InvokeUpdateNotificationMessages();
			}
			finally
			{
				// Clearing the flag in finally limits it to the notifications raised above, even
				// if they throw.
				if (FirstObjectUnchecked?.IsAvailable == true)
				{
					FirstObjectUnchecked.IsAutostartRepourOnNotification = false;
				}

				TryEnableActions();
			}
		}

		private void TryEnableActions()
		{
			// Without automatic repour on change, the return leaves the actions disabled after a
			// repour.
			if (!PcbHelper.IsAutomaticRepourOnChange())
			{
				return;
			}

			AreActionsEnabled = true;
			RaisePropertyChanged(nameof(AreActionsEnabled));
		}

		private void ShelvePolygon()
		{
			// The delegate ignores its polygon argument; PcbHelper acts on the currently selected
			// polygons instead.
			updateStrategy.ExecuteUpdate(
				DataObjectsUnchecked,
				(IPourableDataObject polygon) => PcbHelper.ShelfSelectedPolygons(),
				PropertyId,
				nameof(ShelvePolygonCommand),
				reportStartChanging: true);
		}

		private void AssignNetToObject()
		{
			string netName = PcbHelper.SelectNetForObject();
			// The net is looked up by name among the nets of the first object only; if the dialog
			// returns a name not found there, no net is assigned.
			var net = GetFromFirstObjectChecked(
				(IPourableDataObject f) => f.EnumerateNets())
					?.FirstOrDefault(b => b?.GetState_Name() == netName);
			if (net == null)
			{
				return;
			}
			// The same net instance taken from the first object is assigned to every object passed
			// to the update.
			updateStrategy.ExecuteUpdate(
				DataObjectsUnchecked,
				(IPourableDataObject polygon) => polygon.Net = net,
				PropertyId,
				nameof(AssignNetToObjectCommand),
				reportStartChanging: true);
		}

		private void BringToFrontPolygon()
		{
			// Like shelve, this uses the current selection rather than the polygon argument.
			updateStrategy.ExecuteUpdate(
				DataObjectsUnchecked,
				(IPourableDataObject polygon) => PcbHelper.BringSelectedPolygonsToFront(),
				PropertyId,
				nameof(BringToFrontPolygonCommand),
				reportStartChanging: true);
		}

		private void SendToBackPolygon()
		{
			updateStrategy.ExecuteUpdate(
				DataObjectsUnchecked,
				(IPourableDataObject polygon) => PcbHelper.SendSelectedPolygonsToBack(),
				PropertyId,
				nameof(SendToBackPolygonCommand),
				reportStartChanging: true);
		}

		private void ModifyPolygon()
		{
			// The border edit goes through PcbHelper on the selection and is reported under the
			// modify command name.
			updateStrategy.ExecuteUpdate(
				DataObjectsUnchecked,
				(IPourableDataObject polygon) => PcbHelper.ModifyPolygonBorder(),
				PropertyId,
				nameof(ModifyPolygonCommand),
				reportStartChanging: true);
		}
	}
}
