/*
 * Holds one numbered vertex of a schematic object for editing, copying its X and Y from a location
 * when constructed and again whenever NotifyPropertiesChanged runs. Edits to X or Y change only
 * the wrapper's own fields, and each change raises a property notice.
 */
using System;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.Units.Unit;
using Melnotro.Designer.InteractiveProperties.DataModel;
using PResult = Melnotro.Designer.InteractiveProperties.DataModel.ReturnResults.TreeElementPropertiesResult;
using rt_basic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
	public class SchVertexWrapper : MeasurementWrapper, INotifyObject
	{
		public SchVertexWrapper(int index, TLocation location, IMeasurementSystemProvider measurementSystemProvider)
			: base(index, measurementSystemProvider)
		{
			this.index = index;
			this.location = location;
			ReloadData();
		}

		public override string ToString()
		{
			return string.Format("{0}, ({1}, {2})", index, X, Y);
		}

		public void NotifyPropertiesChanged()
		{
			// Reloads from the location before raising the notices, so the fields again match the
			// location's coordinates.
			ReloadData();
			NotifyPropertyChanged("Index");
			NotifyPropertyChanged("X");
			NotifyPropertyChanged("Y");
		}

		public int Index { get { return index; } }

		public SmartNumericValue<int> X
		{
			get { return x; }
			set
			{
				if (x == value)
					return;

				// A calculated value receives the current coordinate through SetNumericParam
				// before Compute turns it into the stored int.
				if (value.IsCalculated)
					value.SetNumericParam(x);

				x = value.Compute();
				NotifyPropertyChanged("X", true);
			}
		}

		public SmartNumericValue<int> Y
		{
			get { return y; }
			set
			{
				if (y == value)
					return;

				if (value.IsCalculated)
					value.SetNumericParam(y);

				y = value.Compute();
				NotifyPropertyChanged("Y", true);
			}
		}

		private void ReloadData()
		{
			x = location.X;
			y = location.Y;
		}

		private readonly TLocation location;
		private int index;
		private int x;
		private int y;
	}
}
