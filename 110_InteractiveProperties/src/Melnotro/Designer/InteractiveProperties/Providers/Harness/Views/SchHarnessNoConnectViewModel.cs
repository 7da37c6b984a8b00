/*
 * Exposes the editable properties of one or more harness no-connect schematic objects as bindable
 * view-model properties. Each property reads and writes through the base class's
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue, keyed by the view-model property's
 * own name via nameof. Each setter raises a per-property suppress flag, writes the value, raises
 * OnPropertyChanged, then clears the flag. While no data objects are attached, getters return null
 * or the type's default instead of reading.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.Views.ViewModels;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
  [WarmUp]
  public class SchHarnessNoConnectViewModel : SchGraphicalObjectViewModel
  {
    /// <summary>
    /// Re-entry guards, one per settable property: while a flag is true, a nested assignment to the
    /// same property, such as one triggered from its own change notification, returns without
    /// writing.
    /// </summary>
    bool supressStripLength;
    bool supressPullOffLength;
    bool supressX;
    bool supressY;
    bool supressRotation;
    bool supressColor;
    bool supressStyle;
    bool supressShowName;
    bool supressText;

    /// <summary>
    /// Reads through to the shared TNoERCSymbol-to-text map held by EnumsDescriptionUtils on every
    /// access.
    /// </summary>
    public Dictionary<TNoERCSymbol, string> HarnessNoConnectStyleDescription { get => EnumsDescriptionUtils.HarnessNoConnectStyleDescription; }

    /// <summary>
    /// Names the Text property via nameof, so renaming Text keeps this in step.
    /// </summary>
    public override string DefaultFocusedPropertyName => nameof(Text);

    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SchHarnessNoConnectDataObject);

    [ViewGeneratorIgnore]
    public new IEnumerable<SchHarnessNoConnectDataObject> DataObjects
    {
      // The cast is deferred: it yields null when nothing is attached, and an element of another
      // type throws InvalidCastException only when the sequence is enumerated.
      get => base.DataObjectsInternal?.Cast<SchHarnessNoConnectDataObject>();
      set
      {
        // This is reference equality, so reassigning the same collection instance is a no-op,
        // while a different collection with identical contents still raises the notification.
        if (base.DataObjectsInternal == value)
          return;
        base.DataObjectsInternal = value;
        OnPropertyChanged(nameof(DataObjects));
      }
    }

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => global::InteractiveProperties.Providers.Harness.Views.Properties.Resources.HarnessNoConnectText;

    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<long> StripLength
    {
      // Only writes are guarded; reads always go straight to the data objects.
      get => GetStripLength();
      set
      {
        if (supressStripLength)
          return;
        try
        {
          // The flag is cleared in finally, so an exception from SetStripLength cannot leave
          // StripLength permanently ignoring writes.
          supressStripLength = true;
          SetStripLength(value);
        }
        finally
        {
          supressStripLength = false;
        }
      }
    }

    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<long> PullOffLength
    {
      get => GetPullOffLength();
      set
      {
        if (supressPullOffLength)
          return;
        try
        {
          supressPullOffLength = true;
          SetPullOffLength(value);
        }
        finally
        {
          supressPullOffLength = false;
        }
      }
    }

    /// <summary>
    /// X and Y use the same length converter as the two lengths but are int-valued, while
    /// StripLength and PullOffLength are long.
    /// </summary>
    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> X
    {
      get => GetX();
      set
      {
        if (supressX)
          return;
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

    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> Y
    {
      get => GetY();
      set
      {
        if (supressY)
          return;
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

    /// <summary>
    /// Rotation, Color, Style, ShowName and Text repeat the guarded-setter pattern without
    /// converter or placement attributes.
    /// </summary>
    public TRotationBy90 Rotation
    {
      get => GetRotation();
      set
      {
        if (supressRotation)
          return;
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

    public uint Color
    {
      get => GetColor();
      set
      {
        if (supressColor)
          return;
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

    public TNoERCSymbol Style
    {
      get => GetStyle();
      set
      {
        if (supressStyle)
          return;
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

    public bool ShowName
    {
      get => GetShowName();
      set
      {
        if (supressShowName)
          return;
        try
        {
          supressShowName = true;
          SetShowName(value);
        }
        finally
        {
          supressShowName = false;
        }
      }
    }

    [EditorAvailable(TObjectAttribute.MelnotroHarnessNoConnect)]
    public string Text
    {
      get => GetText();
      set
      {
        if (supressText)
          return;
        try
        {
          supressText = true;
          SetText(value);
        }
        finally
        {
          supressText = false;
        }
      }
    }

    /// <summary>
    /// Font and LengthUnit have no setters and raise no change notifications from this class.
    /// </summary>
    public SchFontWrapper Font => GetFont();

    public THarnessLengthUnit LengthUnit => GetLengthUnit();

    SmartNumericValue<long> GetStripLength()
    {
      if (DataObjectsInternal == null)
        return null;

      // The value is unboxed to long before converting to SmartNumericValue<long>; unboxing needs
      // a boxed long exactly, so a boxed int throws InvalidCastException and null throws
      // NullReferenceException.
      return (SmartNumericValue<long>)(long)GetDataObjectPropertyValue(nameof(StripLength));
    }

    void SetStripLength(SmartNumericValue<long> newValue)
    {
      // The write happens before the notification so that listeners re-reading StripLength see the
      // new value.
      SetDataObjectPropertyValue(nameof(StripLength), newValue);
      OnPropertyChanged(nameof(StripLength));
    }

    SmartNumericValue<long> GetPullOffLength()
    {
      if (DataObjectsInternal == null)
        return null;

      // Same unbox-then-convert as StripLength; the stored object must be a boxed long.
      return (SmartNumericValue<long>)(long)GetDataObjectPropertyValue(nameof(PullOffLength));
    }

    void SetPullOffLength(SmartNumericValue<long> newValue)
    {
      SetDataObjectPropertyValue(nameof(PullOffLength), newValue);
      OnPropertyChanged(nameof(PullOffLength));
    }

    SmartNumericValue<int> GetX()
    {
      if (DataObjectsInternal == null)
        return null;

      // Unboxes to int, so the stored X must be a boxed int, not a long.
      return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
    }

    void SetX(SmartNumericValue<int> newValue)
    {
      SetDataObjectPropertyValue(nameof(X), newValue);
      OnPropertyChanged(nameof(X));
    }

    SmartNumericValue<int> GetY()
    {
      if (DataObjectsInternal == null)
        return null;

      // Same int unboxing rule as X.
      return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
    }

    void SetY(SmartNumericValue<int> newValue)
    {
      SetDataObjectPropertyValue(nameof(Y), newValue);
      OnPropertyChanged(nameof(Y));
    }

    TRotationBy90 GetRotation()
    {
      if (DataObjectsInternal == null)
        return default(TRotationBy90);

      return (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
    }

    void SetRotation(TRotationBy90 newValue)
    {
      SetDataObjectPropertyValue(nameof(Rotation), newValue);
      OnPropertyChanged(nameof(Rotation));
    }

    uint GetColor()
    {
      // Returns 0u as the color when no objects are attached.
      if (DataObjectsInternal == null)
        return 0u;

      return (uint)GetDataObjectPropertyValue(nameof(Color));
    }

    void SetColor(uint newValue)
    {
      SetDataObjectPropertyValue(nameof(Color), newValue);
      OnPropertyChanged(nameof(Color));
    }

    TNoERCSymbol GetStyle()
    {
      // Returns the zero-valued TNoERCSymbol when no objects are attached, which Style then shows.
      if (DataObjectsInternal == null)
        return default(TNoERCSymbol);

      return (TNoERCSymbol)GetDataObjectPropertyValue(nameof(Style));
    }

    void SetStyle(TNoERCSymbol newValue)
    {
      SetDataObjectPropertyValue(nameof(Style), newValue);
      OnPropertyChanged(nameof(Style));
    }

    bool GetShowName()
    {
      // Returns false when no objects are attached, so ShowName reads as off.
      if (DataObjectsInternal == null)
        return false;

      return (bool)GetDataObjectPropertyValue(nameof(ShowName));
    }

    void SetShowName(bool newValue)
    {
      SetDataObjectPropertyValue(nameof(ShowName), newValue);
      OnPropertyChanged(nameof(ShowName));
    }

    string GetText()
    {
      // Text reads as null, not an empty string, while no objects are attached.
      if (DataObjectsInternal == null)
        return null;

      return (string)GetDataObjectPropertyValue(nameof(Text));
    }

    void SetText(string newValue)
    {
      SetDataObjectPropertyValue(nameof(Text), newValue);
      OnPropertyChanged(nameof(Text));
    }

    SchFontWrapper GetFont()
    {
      if (DataObjectsInternal == null)
        return null;

      // A plain reference cast: a null value passes through, while an object of another type
      // throws.
      return (SchFontWrapper)GetDataObjectPropertyValue(nameof(Font));
    }

    THarnessLengthUnit GetLengthUnit()
    {
      // Returns the zero-valued THarnessLengthUnit when no objects are attached.
      if (DataObjectsInternal == null)
        return default(THarnessLengthUnit);

      return (THarnessLengthUnit)GetDataObjectPropertyValue(nameof(LengthUnit));
    }
  }
}
