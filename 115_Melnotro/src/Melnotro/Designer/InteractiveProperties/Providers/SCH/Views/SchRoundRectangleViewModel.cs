/*
 * Exposes the editable properties of one or more round rectangle data objects as bindable
 * view-model properties. Each public property reads and writes its value by name through the base
 * class's GetDataObjectPropertyValue and SetDataObjectPropertyValue, which work over the shared
 * DataObjectsInternal collection. Each setter then raises OnPropertyChanged. A per-property
 * suppress flag stops a setter from re-entering itself while its own write is in progress. When no
 * data objects are attached, getters return null, zero or false instead of querying the base.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

[MarkPropertiesToViewUpdate]
public class SchRoundRectangleViewModel : SchGraphicalObjectViewModel
{
	/// <summary>
	/// Each flag is true only while its property's setter is running. A nested assignment to the
	/// same property, for example one caused by the change notification raised inside that setter,
	/// is then ignored instead of recursing.
	/// </summary>
	private bool supressX;
	private bool supressY;
	private bool supressWidth;
	private bool supressHeight;
	private bool supressLineWidth;
	private bool supressColor;
	private bool supressAreaColor;
	private bool supressCornerXRadius;
	private bool supressCornerYRadius;
	private bool supressIsSolid;
	private bool supressLocked;

	/// <summary>
	/// Ties this view model to SchRoundRectangleDataObject, the element type that the DataObjects
	/// getter casts to.
	/// </summary>
	[ViewGeneratorIgnore]
	public override Type DataObjectType => typeof(SchRoundRectangleDataObject);

	[ViewGeneratorIgnore]
	public IEnumerable<SchRoundRectangleDataObject> DataObjects
	{
		get
		{
			// The base collection is the single store for the attached objects, and every getter
			// and setter below goes through it.
			IEnumerable<IDataObject> iterator = base.DataObjectsInternal;
			// Cast is lazy, so an element that is not a SchRoundRectangleDataObject throws
			// InvalidCastException only when the sequence is enumerated, not here.
			return (iterator == null) ? null : iterator.Cast<SchRoundRectangleDataObject>();
		}
		set
		{
			// For interface types, != compares references. A new sequence holding the same
			// elements still counts as a change and raises the notification.
			if (base.DataObjectsInternal != value)
			{
				base.DataObjectsInternal = value;
				OnPropertyChanged("DataObjects");
			}
		}
	}
	[ViewGeneratorIgnore]
	public override string DataObjectTypeDisplayName => "Round Rectangle";

	[ViewGeneratorIgnore]
	public override string DefaultFocusedPropertyName => "LineWidth";

	[ConverterType("SchLengthValueConverter")]
	[HiddenWhenPlacing]
	[UseInViewUpdate]
	public SmartNumericValue<int> X
	{
		get
		{
			return GetX();
		}
		set
		{
			// The guard, the flag and the finally reset follow the same pattern in every setter
			// below. The finally clears the flag even when SetX throws, so later edits are not
			// blocked for good.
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

	[ConverterType("SchLengthValueConverter")]
	[HiddenWhenPlacing]
	[UseInViewUpdate]
	public SmartNumericValue<int> Y
	{
		get
		{
			return GetY();
		}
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

	[ConverterType("SchLengthValueConverter")]
	[HiddenWhenPlacing]
	[UseInViewUpdate]
	public SmartNumericValue<int> Width
	{
		get
		{
			return GetWidth();
		}
		set
		{
			if (!supressWidth)
			{
				try
				{
					supressWidth = true;
					SetWidth(value);
				}
				finally
				{
					supressWidth = false;
				}
			}
		}
	}

	[ConverterType("SchLengthValueConverter")]
	[HiddenWhenPlacing]
	[UseInViewUpdate]
	public SmartNumericValue<int> Height
	{
		get
		{
			return GetHeight();
		}
		set
		{
			if (!supressHeight)
			{
				try
				{
					supressHeight = true;
					SetHeight(value);
				}
				finally
				{
					supressHeight = false;
				}
			}
		}
	}

	[DisplayName("Border Width")]
	[UseInViewUpdate]
	public TSize LineWidth
	{
		get
		{
			return GetLineWidth();
		}
		set
		{
			if (!supressLineWidth)
			{
				try
				{
					supressLineWidth = true;
					SetLineWidth(value);
				}
				finally
				{
					supressLineWidth = false;
				}
			}
		}
	}

	[DisplayName("Border Color")]
	[UseInViewUpdate]
	public uint Color
	{
		get
		{
			return GetColor();
		}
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

	[DisplayName("Fill Color")]
	[UseInViewUpdate]
	public uint AreaColor
	{
		get
		{
			return GetAreaColor();
		}
		set
		{
			if (!supressAreaColor)
			{
				try
				{
					supressAreaColor = true;
					SetAreaColor(value);
				}
				finally
				{
					supressAreaColor = false;
				}
			}
		}
	}

	[DisplayName("X-Radius")]
	[ConverterType("SchLengthValueConverter")]
	[HiddenWhenPlacing]
	[UseInViewUpdate]
	public SmartNumericValue<int> CornerXRadius
	{
		get
		{
			return GetCornerXRadius();
		}
		set
		{
			if (!supressCornerXRadius)
			{
				try
				{
					supressCornerXRadius = true;
					SetCornerXRadius(value);
				}
				finally
				{
					supressCornerXRadius = false;
				}
			}
		}
	}

	[DisplayName("Y-Radius")]
	[ConverterType("SchLengthValueConverter")]
	[HiddenWhenPlacing]
	[UseInViewUpdate]
	public SmartNumericValue<int> CornerYRadius
	{
		get
		{
			return GetCornerYRadius();
		}
		set
		{
			if (!supressCornerYRadius)
			{
				try
				{
					supressCornerYRadius = true;
					SetCornerYRadius(value);
				}
				finally
				{
					supressCornerYRadius = false;
				}
			}
		}
	}

	[DisplayName("Draw Solid")]
	[UseInViewUpdate]
	public bool IsSolid
	{
		get
		{
			return GetIsSolid();
		}
		set
		{
			if (!supressIsSolid)
			{
				try
				{
					supressIsSolid = true;
					SetIsSolid(value);
				}
				finally
				{
					supressIsSolid = false;
				}
			}
		}
	}

	[UseInViewUpdate]
	public bool Locked
	{
		get
		{
			return GetLocked();
		}
		set
		{
			if (!supressLocked)
			{
				try
				{
					supressLocked = true;
					SetLocked(value);
				}
				finally
				{
					supressLocked = false;
				}
			}
		}
	}

	private SmartNumericValue<int> GetX()
	{
		// The value is unboxed to int and then converted to SmartNumericValue<int>, so the boxed
		// value must be exactly an int, or the unboxing throws. With no data objects the getter
		// returns null rather than a zero value.
		return base.DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
	}

	private void SetX(SmartNumericValue<int> newValue)
	{
		// The write comes before the notification, so a listener that reads X back through the
		// getter sees the new value.
		SetDataObjectPropertyValue("X", newValue);
		OnPropertyChanged("X");
	}

	private SmartNumericValue<int> GetY()
	{
		return base.DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
	}

	private void SetY(SmartNumericValue<int> newValue)
	{
		SetDataObjectPropertyValue("Y", newValue);
		OnPropertyChanged("Y");
	}

	private SmartNumericValue<int> GetWidth()
	{
		return base.DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Width");
	}

	private void SetWidth(SmartNumericValue<int> newValue)
	{
		SetDataObjectPropertyValue("Width", newValue);
		OnPropertyChanged("Width");
	}

	private SmartNumericValue<int> GetHeight()
	{
		return base.DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Height");
	}

	private void SetHeight(SmartNumericValue<int> newValue)
	{
		SetDataObjectPropertyValue("Height", newValue);
		OnPropertyChanged("Height");
	}

	private TSize GetLineWidth()
	{
		// Unlike the length properties, which return null, LineWidth falls back to the zero TSize
		// when there are no data objects.
		return base.DataObjectsInternal == null ? ((TSize)0) : (TSize)GetDataObjectPropertyValue("LineWidth");
	}

	private void SetLineWidth(TSize newValue)
	{
		SetDataObjectPropertyValue("LineWidth", newValue);
		OnPropertyChanged("LineWidth");
	}

	private uint GetColor()
	{
		// Both colour getters fall back to 0 when nothing is attached, which cannot be told apart
		// from an attached object whose colour is 0.
		return base.DataObjectsInternal == null ? 0u : (uint)GetDataObjectPropertyValue("Color");
	}

	private void SetColor(uint newValue)
	{
		SetDataObjectPropertyValue("Color", newValue);
		OnPropertyChanged("Color");
	}

	private uint GetAreaColor()
	{
		return base.DataObjectsInternal == null ? 0u : (uint)GetDataObjectPropertyValue("AreaColor");
	}

	private void SetAreaColor(uint newValue)
	{
		SetDataObjectPropertyValue("AreaColor", newValue);
		OnPropertyChanged("AreaColor");
	}

	private SmartNumericValue<int> GetCornerXRadius()
	{
		return base.DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("CornerXRadius");
	}

	private void SetCornerXRadius(SmartNumericValue<int> newValue)
	{
		SetDataObjectPropertyValue("CornerXRadius", newValue);
		OnPropertyChanged("CornerXRadius");
	}

	private SmartNumericValue<int> GetCornerYRadius()
	{
		return base.DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("CornerYRadius");
	}

	private void SetCornerYRadius(SmartNumericValue<int> newValue)
	{
		SetDataObjectPropertyValue("CornerYRadius", newValue);
		OnPropertyChanged("CornerYRadius");
	}

	private bool GetIsSolid()
	{
		// An unboxing cast: the stored value must be a boxed bool. False is the fallback when no
		// data objects are attached.
		return base.DataObjectsInternal == null ? false : (bool)GetDataObjectPropertyValue("IsSolid");
	}

	private void SetIsSolid(bool newValue)
	{
		SetDataObjectPropertyValue("IsSolid", newValue);
		OnPropertyChanged("IsSolid");
	}

	private bool GetLocked()
	{
		return base.DataObjectsInternal == null ? false : (bool)GetDataObjectPropertyValue("Locked");
	}

	private void SetLocked(bool newValue)
	{
		SetDataObjectPropertyValue("Locked", newValue);
		OnPropertyChanged("Locked");
	}
}
