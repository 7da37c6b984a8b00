/*
 * Gives a group of selected sheet entries shared ArrowKind, Color and AreaColor properties on top
 * of the font handling of its base collection. Each property reads a combined value through
 * GetValue and, on a real change, writes it to every item through SetValue. Each change then
 * raises notices for the value and for its IsDefinedValue companion, so bound views refresh both.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
	public class SchSheetEntryWrapperCollection : SchViewModelWrapperGroupEditCollection<ISchSheetEntry>
	{
		public SchSheetEntryWrapperCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects)
		{
		}

		public SchSheetEntryWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel) : base(dataObjects, viewModel)
		{
		}

		public TArrowKind? ArrowKind
		{
			get { return GetValue(p => p.ArrowKind); }
			set
			{
				// A null value or one equal to the current combined value is ignored, so nothing
				// is written to the items and no notice is raised.
				if (value != null && ArrowKind != value.Value)
				{
					// Sets the property on each item's wrapper; for a single SchSheetEntryWrapper
					// that setter skips the entry again if its own arrow kind already matches.
					SetValue(p => p.ArrowKind = value.Value);

					NotifyPropertyChange("ArrowKind");
					NotifyPropertyChange("IsDefinedValueArrowKind");
				}
			}
		}

		public uint? Color
		{
			get { return GetValue(p => p.Color); }
			set
			{
				if (value != null && Color != value.Value)
				{
					SetValue(p => p.Color = value.Value);

					NotifyPropertyChange("Color");
					NotifyPropertyChange("IsDefinedValueColor");
				}
			}
		}

		public uint? AreaColor
		{
			get { return GetValue(p => p.AreaColor); }
			set
			{
				if (value != null && AreaColor != value.Value)
				{
					SetValue(p => p.AreaColor = value.Value);

					NotifyPropertyChange("AreaColor");
					NotifyPropertyChange("IsDefinedValueAreaColor");
				}
			}
		}

		protected override void NotifyAllPropertiesChanged()
		{
			// Keeps the base class's Font notice and adds the six entry-specific names, so views
			// refresh all of them when the selection's font editor changes.
			base.NotifyAllPropertiesChanged();
			OnPropertyChanged(new PropertyChangedEventArgs("Color"));
			OnPropertyChanged(new PropertyChangedEventArgs("AreaColor"));
			OnPropertyChanged(new PropertyChangedEventArgs("ArrowKind"));
			OnPropertyChanged(new PropertyChangedEventArgs("IsDefinedValueColor"));
			OnPropertyChanged(new PropertyChangedEventArgs("IsDefinedValueAreaColor"));
			OnPropertyChanged(new PropertyChangedEventArgs("IsDefinedValueArrowKind"));
		}

		public bool IsDefinedValueColor
		{
			get { return IsDefinedValue(p => p.Color); }
		}

		public bool IsDefinedValueAreaColor
		{
			get { return IsDefinedValue(p => p.AreaColor); }
		}

		public bool IsDefinedValueArrowKind
		{
			get { return IsDefinedValue(p => p.ArrowKind); }
		}
	}
}
