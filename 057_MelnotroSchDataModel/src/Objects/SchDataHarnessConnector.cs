/*
 * Adds a side, a primary connection position, a flag to hide the connector type, and a connector
 * type label to the rectangular entry container, with copy and default handling layered on the
 * base class.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A harness connector with its harness entries.
	/// </summary>
	public class SchDataHarnessConnector : SchDataRectangularEntryContainer, Melnotro.Sch.Interfaces.Objects.ISchDataHarnessConnector
	{
		public SchDataHarnessConnector(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public TLeftRightSide GetSide() => side;

		public void SetSide(TLeftRightSide value) => side = value;

		public int GetPrimaryConnectionPosition() => primaryConnectionPosition;

		public void SetPrimaryConnectionPosition(int value) => primaryConnectionPosition = value;

		public bool GetHideHarnessConnectorType() => hideHarnessConnectorType;

		public Melnotro.Sch.Interfaces.Objects.ISchDataLabel GetConnectorType() => connectorType;

		public void SetHideHarnessConnectorType(bool value) => hideHarnessConnectorType = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// Only the three plain fields go to another connector; the target's own connector type
			// label stays in place.
			if (argDataObject is SchDataHarnessConnector connector)
			{
				connector.side = side;
				connector.primaryConnectionPosition = primaryConnectionPosition;
				connector.hideHarnessConnectorType = hideHarnessConnectorType;
			}
		}

		/// <summary>
		/// A new connector has its harness on the right and shows its type.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			side = TLeftRightSide.eRight;
			primaryConnectionPosition = 0;
			hideHarnessConnectorType = false;
		}

		private TLeftRightSide side;

		private int primaryConnectionPosition;

		private bool hideHarnessConnectorType;

		/// <summary>
		/// Each connector builds its own type label once, with no owner. Because the field is
		/// readonly, the reference stays fixed, and GetConnectorType returns this same object each
		/// time.
		/// </summary>
		private readonly SchDataHarnessConnectorType connectorType = new SchDataHarnessConnectorType(null, TObjectId.eHarnessConnectorType);
	}
}
