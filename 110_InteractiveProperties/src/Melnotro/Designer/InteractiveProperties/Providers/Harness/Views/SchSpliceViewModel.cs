#region Usings
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.Views.Properties;
#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
	[Export(typeof(IViewModel))]
	public class SchSpliceViewModel : SchGraphicalObjectViewModel
	{
		#region Constants

		/// <summary>
		/// Maps each splice style to its display text for the style picker; a style missing here
		/// has no label, so new enum members must be added.
		/// </summary>
		static readonly Dictionary<Rt_Schematic.TSpliceObjectStyle, string> spliceObjectStyleDescription = new Dictionary<Rt_Schematic.TSpliceObjectStyle, string>
		{
			{Rt_Schematic.TSpliceObjectStyle.eInline, Resources.InlineText},
			{Rt_Schematic.TSpliceObjectStyle.eCircle, Resources.CircleText}
		};

		#endregion
		#region Properties

		public Dictionary<Rt_Schematic.TSpliceObjectStyle, string> SpliceObjectStyleDescription
		{
			get { return spliceObjectStyleDescription; }
		}


		#endregion

		#region SchViewModel overrides

		[ViewGeneratorIgnore]
		public override Type DataObjectType
		{
			get
			{
				return typeof(SchSpliceDataObject);
			}
		}

		[ViewGeneratorIgnore]
		public IEnumerable<SchSpliceDataObject> DataObjects
		{
			get
			{
				if (DataObjectsInternal == null)
					return null;

				// Cast throws if any object in the collection is not a SchSpliceDataObject.
				return DataObjectsInternal.Cast<SchSpliceDataObject>();
			}
			set
			{
				// Reference comparison only: assigning the same collection again raises no change
				// notification.
				if (DataObjectsInternal == value)
					return;

				DataObjectsInternal = value;
				OnPropertyChanged("DataObjects");
			}
		}

		[ViewGeneratorIgnore]
		public override string DataObjectTypeDisplayName
		{
			get
			{
				return Resources.SpliceText;
			}
		}

		[ViewGeneratorIgnore]
		public override string DefaultFocusedPropertyName
		{
			// Property names here and in the Get/Set calls are plain strings, so renaming a
			// property means updating these strings too.
			get { return "Text"; }
		}

		#endregion
		#region SpliceTemplate specific properties

		[HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
		public SmartNumericValue<int> X
		{
			get { return GetX(); }
			set
			{
				// The guard blocks re-entry: if setting X raises a change that writes X back into
				// this setter, the nested write is dropped instead of pushing the value to the
				// data objects again. The flag is cleared in finally so a throwing SetX cannot
				// leave X permanently read-only.
				if (!supressX)
				{
					try
					{
						supressX = true;
						SetX(value);
					}
					finally
					{
						supressX = false;
					}
				}
			}
		}
		private bool supressX = false;
	
		[HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
		public SmartNumericValue<int> Y
		{
			get { return GetY(); }
			set
			{
				if (!supressY)
				{
					try
					{
						supressY = true;
						SetY(value);
					}
					finally
					{
						supressY = false;
					}
				}
			}
		}
		private bool supressY = false;
	
		public Rt_Schematic.TRotationBy90 Rotation
		{
			get { return GetRotation(); }
			set
			{
				if (!supressRotation)
				{
					try
					{
						supressRotation = true;
						SetRotation(value);
					}
					finally
					{
						supressRotation = false;
					}
				}
			}
		}
		private bool supressRotation = false;
	
		public uint Color
		{
			get { return GetColor(); }
			set
			{
				if (!supressColor)
				{
					try
					{
						supressColor = true;
						SetColor(value);
					}
					finally
					{
						supressColor = false;
					}
				}
			}
		}
		private bool supressColor = false;
	
		public Rt_Schematic.TSpliceObjectStyle Style
		{
			get { return GetStyle(); }
			set
			{
				if (!supressStyle)
				{
					try
					{
						supressStyle = true;
						SetStyle(value);
					}
					finally
					{
						supressStyle = false;
					}
				}
			}
		}
		private bool supressStyle = false;
	
	
		/// <summary>Get the value for property X.</summary>
		SmartNumericValue<int> GetX()
		{
			
			// With no selection the panel shows null rather than a number.
			if (DataObjectsInternal == null)
			    return null;
			// With several selected objects this returns one shared value for all of them; the
			// cast assumes the base class hands back a SmartNumericValue<int> for "X".
			// We know it is not a null, only the compiler does not know it.
			return (SmartNumericValue<int>)GetDataObjectPropertyValue("X");
			
		}
	
		/// <summary>Set the value of property X.</summary>
        void SetX(SmartNumericValue<int> newValue)
        {
			
			// The value is written to every data object first and the change is raised afterwards,
			// so bindings reread the value already stored.
			SetDataObjectPropertyValue("X", newValue);
			OnPropertyChanged("X");
			
		}
	
		/// <summary>Get the value for property Y.</summary>
		SmartNumericValue<int> GetY()
		{
			
			if (DataObjectsInternal == null)
			    return null;
			// We know it is not a null, only the compiler does not know it.
			return (SmartNumericValue<int>)GetDataObjectPropertyValue("Y");
			
		}
	
		/// <summary>Set the value of property Y.</summary>
        void SetY(SmartNumericValue<int> newValue)
        {
			
			SetDataObjectPropertyValue("Y", newValue);
			OnPropertyChanged("Y");
			
		}
	
		/// <summary>Get the value for property Rotation.</summary>
		Rt_Schematic.TRotationBy90 GetRotation()
		{
			
			// Without data objects rotation reads as eRotate0 and colour as 0, so the panel never
			// throws before a selection exists.
			if (DataObjectsInternal == null)
			    return Rt_Schematic.TRotationBy90.eRotate0;
			// We know it is not a null, only the compiler does not know it.
			return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue("Rotation");
			
		}
	
		/// <summary>Set the value of property Rotation.</summary>
        void SetRotation(Rt_Schematic.TRotationBy90 newValue)
        {
			
			SetDataObjectPropertyValue("Rotation", newValue);
			OnPropertyChanged("Rotation");
			
		}
	
		/// <summary>Get the value for property Color.</summary>
		uint GetColor()
		{
			
			if (DataObjectsInternal == null)
			    return 0;
			// We know it is not a null, only the compiler does not know it.
			return (uint)GetDataObjectPropertyValue("Color");
			
		}
	
		/// <summary>Set the value of property Color.</summary>
        void SetColor(uint newValue)
        {
			
			SetDataObjectPropertyValue("Color", newValue);
			OnPropertyChanged("Color");
			
		}
	
		/// <summary>Get the value for property Style.</summary>
		Rt_Schematic.TSpliceObjectStyle GetStyle()
		{
			
			// Without data objects the panel shows the circle style, so a new splice defaults to
			// eCircle.
			if (DataObjectsInternal == null)
			    return Rt_Schematic.TSpliceObjectStyle.eCircle;
			// We know it is not a null, only the compiler does not know it.
			return (Rt_Schematic.TSpliceObjectStyle)GetDataObjectPropertyValue("Style");
			
		}
	
		/// <summary>Set the value of property Style.</summary>
        void SetStyle(Rt_Schematic.TSpliceObjectStyle newValue)
        {
			
			SetDataObjectPropertyValue("Style", newValue);
			OnPropertyChanged("Style");
			
		}
	
	
	#endregion
	}
}
