/*
 * Checks every naming object on one connection link and reports whether any violation was raised.
 * Check clears a violation counter, then CheckNetItems looks up the link's schematic in Schematics
 * and passes each active net label to the abstract CheckNetItem. For each active connected pin, it
 * passes either the pin's owner or the pin itself. Subclasses report problems through
 * AddViolation, which forwards to the injected reporter and counts the call. Schematics must be
 * set before Check runs, because the schematic lookup reads it.
 */
using System;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations;
using NLog;

namespace Melnotro.Sch.Validation.Checks
{
	public abstract class MultipleNetViolationCheckBase
	{
	    private readonly Action<BaseViolation, NoErcsCollectiveInfo> violationReporter;
		/// <summary>
		/// Per-run counter: Check sets it to zero, and AddViolation increments it, so the result of
		/// Check reflects only the most recent run.
		/// </summary>
		private int ViolationCount { get; set; }
        public ISchematicsCollection Schematics { get; set; }

        protected MultipleNetViolationCheckBase(Action<BaseViolation, NoErcsCollectiveInfo> violationReporter)
		{
            this.violationReporter = violationReporter;
		}

		/// <summary>
		/// Forwards to the reporter and then counts the violation; a subclass that reports some
		/// other way would leave Check returning true.
		/// </summary>
		protected void AddViolation(BaseViolation violation, NoErcsCollectiveInfo noErcInfo)
		{
		    this.violationReporter.Invoke(violation, noErcInfo);
            this.ViolationCount++;
        }

		/// <summary>
		/// Returns true only when no CheckNetItem call during this run reached AddViolation.
		/// </summary>
		public bool Check(ConnectionLink connectionLink, SuppressionProvider suppression)
		{
			this.ViolationCount = 0;
			this.CheckNetItems(connectionLink, suppression);
			return this.ViolationCount == 0;
		}

		public abstract void CheckNetItem <T> (T connectionItem, SuppressionProvider suppressionProvider) where T : CoreObject, IConnectionItem;

		private void CheckNetItems(ConnectionLink connectionLink, SuppressionProvider suppression)
		{
			var schematicData = this.Schematics.Get(connectionLink.GetSchematicId());

			// The active labels are copied into a list before each one is checked.
			connectionLink.GetNetLabelsActive(schematicData, true).ToList().ForEach(label => this.CheckNetItem(label, suppression));

            foreach (var pinBase in connectionLink.GetConnectedPinsActive(schematicData))
			{
				this.CheckPin(pinBase, suppression);
			}
		}

		private void CheckPin(PinBase pin, SuppressionProvider suppression)
		{
			var owner = pin.OwnerObject;
			// An owner that is itself a naming object takes precedence; the early return keeps the
			// pin from also being checked.
			if (owner != null && ConnectionSignalUtils.IsNamingObject(owner))
			{
				this.CheckNetItem(owner, suppression);
				return;
			}
			// Reached when the owner is null or is not a naming object, so the pin is checked only
			// if it names the net itself.
			if (ConnectionSignalUtils.IsNamingObject(pin))
			{
				this.CheckNetItem(pin, suppression);
			}
		}
	}
}
