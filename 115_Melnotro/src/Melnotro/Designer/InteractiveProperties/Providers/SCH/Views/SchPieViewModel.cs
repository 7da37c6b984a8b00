/*
 * Exposes a schematic pie's editable settings (position, lock state, radius, border width and
 * colour, fill colour, start and end angles, solid drawing) as bindable properties over whatever
 * data objects the base class holds in DataObjectsInternal. Each public getter calls a private Get
 * helper, which returns the type's default when nothing is bound and otherwise unboxes the base
 * lookup for that property name. Each setter checks a per-property flag, sets it, and calls a
 * private Set helper, which writes through the base and then raises OnPropertyChanged. The flag is
 * cleared in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
  /// <summary>
  /// The view model holds no pie values itself; every property is routed by name string to the base
  /// class's data-object accessors.
  /// </summary>
  public class SchPieViewModel : SchGraphicalObjectViewModel
  {
    /// <summary>
    /// These are per-property re-entrancy flags, each true only while its own setter runs. A nested
    /// write to the same property, for example one made by a PropertyChanged listener, is dropped.
    /// </summary>
    private bool supressX;
    private bool supressY;
    private bool supressLocked;
    private bool supressRadius;
    private bool supressLineWidth;
    private bool supressColor;
    private bool supressAreaColor;
    private bool supressStartAngle;
    private bool supressEndAngle;
    private bool supressIsSolid;

    [ViewGeneratorIgnore]
    public override Type DataObjectType
    {
      get => typeof (SchPieDataObject);
    }

    [ViewGeneratorIgnore]
    public IEnumerable<SchPieDataObject> DataObjects
    {
      get
      {
        // LINQ Cast is deferred, so an element that is not a SchPieDataObject only throws when the
        // sequence is enumerated, not here.
        IEnumerable<Melnotro.Designer.InteractiveProperties.Contracts.IDataObject> enumerable = this.DataObjectsInternal;
        return enumerable == null ? (IEnumerable<SchPieDataObject>) null : enumerable.Cast<SchPieDataObject>();
      }
      set
      {
        // This is reference equality on the sequence. Assigning the same instance again raises no
        // notification, but a new sequence with identical contents is stored and raises it.
        if (this.DataObjectsInternal == value)
          return;
        this.DataObjectsInternal = (IEnumerable<Melnotro.Designer.InteractiveProperties.Contracts.IDataObject>) value;
        this.OnPropertyChanged(nameof (DataObjects));
      }
    }

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => "Pie Chart";

    public int X
    {
      get => this.GetX();
      set
      {
        // If this setter is re-entered for X while an earlier call is still inside SetX, the
        // nested value is ignored and the outer write stands.
        if (this.supressX)
          return;
        try
        {
          this.supressX = true;
          this.SetX(value);
        }
        finally
        {
          // The flag is cleared in finally, so an exception from the base write does not leave X
          // permanently ignoring later sets.
          this.supressX = false;
        }
      }
    }

    public int Y
    {
      get => this.GetY();
      set
      {
        if (this.supressY)
          return;
        try
        {
          this.supressY = true;
          this.SetY(value);
        }
        finally
        {
          this.supressY = false;
        }
      }
    }

    public bool Locked
    {
      get => this.GetLocked();
      set
      {
        if (this.supressLocked)
          return;
        try
        {
          this.supressLocked = true;
          this.SetLocked(value);
        }
        finally
        {
          this.supressLocked = false;
        }
      }
    }

    public int Radius
    {
      get => this.GetRadius();
      set
      {
        if (this.supressRadius)
          return;
        try
        {
          this.supressRadius = true;
          this.SetRadius(value);
        }
        finally
        {
          this.supressRadius = false;
        }
      }
    }

    /// <summary>
    /// DisplayName only relabels the property for the property grid; the data object is still
    /// addressed by the name LineWidth.
    /// </summary>
    [DisplayName("Border Width")]
    public TSize LineWidth
    {
      get => this.GetLineWidth();
      set
      {
        if (this.supressLineWidth)
          return;
        try
        {
          this.supressLineWidth = true;
          this.SetLineWidth(value);
        }
        finally
        {
          this.supressLineWidth = false;
        }
      }
    }

    [DisplayName("Border Color")]
    public uint Color
    {
      get => this.GetColor();
      set
      {
        if (this.supressColor)
          return;
        try
        {
          this.supressColor = true;
          this.SetColor(value);
        }
        finally
        {
          this.supressColor = false;
        }
      }
    }

    [DisplayName("Fill Color")]
    public uint AreaColor
    {
      get => this.GetAreaColor();
      set
      {
        if (this.supressAreaColor)
          return;
        try
        {
          this.supressAreaColor = true;
          this.SetAreaColor(value);
        }
        finally
        {
          this.supressAreaColor = false;
        }
      }
    }

    [DisplayName("Start Angle")]
    public double StartAngle
    {
      get => this.GetStartAngle();
      set
      {
        if (this.supressStartAngle)
          return;
        try
        {
          this.supressStartAngle = true;
          this.SetStartAngle(value);
        }
        finally
        {
          this.supressStartAngle = false;
        }
      }
    }

    [DisplayName("End Angle")]
    public double EndAngle
    {
      get => this.GetEndAngle();
      set
      {
        if (this.supressEndAngle)
          return;
        try
        {
          this.supressEndAngle = true;
          this.SetEndAngle(value);
        }
        finally
        {
          this.supressEndAngle = false;
        }
      }
    }

    [DisplayName("Draw Solid")]
    public bool IsSolid
    {
      get => this.GetIsSolid();
      set
      {
        if (this.supressIsSolid)
          return;
        try
        {
          this.supressIsSolid = true;
          this.SetIsSolid(value);
        }
        finally
        {
          this.supressIsSolid = false;
        }
      }
    }

    private int GetX()
    {
      // With no bound objects the getter reports 0. Otherwise the cast needs the base lookup to
      // return a boxed int; any other boxed type throws InvalidCastException.
      return this.DataObjectsInternal == null ? 0 : (int) this.GetDataObjectPropertyValue(nameof (X));
    }

    private void SetX(int newValue)
    {
      // The write happens before the notification, so a listener that reads X back sees the new
      // value.
      this.SetDataObjectPropertyValue(nameof (X), (object) newValue);
      this.OnPropertyChanged(nameof (X));
    }

    private int GetY()
    {
      return this.DataObjectsInternal == null ? 0 : (int) this.GetDataObjectPropertyValue(nameof (Y));
    }

    private void SetY(int newValue)
    {
      this.SetDataObjectPropertyValue(nameof (Y), (object) newValue);
      this.OnPropertyChanged(nameof (Y));
    }

    private bool GetLocked()
    {
      // Short-circuit && yields false when nothing is bound and skips the lookup entirely.
      return this.DataObjectsInternal != null && (bool) this.GetDataObjectPropertyValue(nameof (Locked));
    }

    private void SetLocked(bool newValue)
    {
      this.SetDataObjectPropertyValue(nameof (Locked), (object) newValue);
      this.OnPropertyChanged(nameof (Locked));
    }

    private int GetRadius()
    {
      return this.DataObjectsInternal == null ? 0 : (int) this.GetDataObjectPropertyValue(nameof (Radius));
    }

    private void SetRadius(int newValue)
    {
      this.SetDataObjectPropertyValue(nameof (Radius), (object) newValue);
      this.OnPropertyChanged(nameof (Radius));
    }

    private TSize GetLineWidth()
    {
      // When nothing is bound, the default is the zero literal converted to TSize, mirroring the
      // zero defaults of the other getters.
      return this.DataObjectsInternal == null ? (TSize) 0 : (TSize) this.GetDataObjectPropertyValue(nameof (LineWidth));
    }

    private void SetLineWidth(TSize newValue)
    {
      this.SetDataObjectPropertyValue(nameof (LineWidth), (object) newValue);
      this.OnPropertyChanged(nameof (LineWidth));
    }

    private uint GetColor()
    {
      // These helpers use the literal "Color" instead of nameof. The literal must be kept in step
      // by hand with the property name, because the base lookup and change notification depend on
      // it.
      return this.DataObjectsInternal == null ? 0U : (uint) this.GetDataObjectPropertyValue("Color");
    }

    private void SetColor(uint newValue)
    {
      this.SetDataObjectPropertyValue("Color", (object) newValue);
      this.OnPropertyChanged("Color");
    }

    private uint GetAreaColor()
    {
      // Fill colour is read as a boxed uint, like the border colour, and defaults to 0U when
      // nothing is bound.
      return this.DataObjectsInternal == null ? 0U : (uint) this.GetDataObjectPropertyValue(nameof (AreaColor));
    }

    private void SetAreaColor(uint newValue)
    {
      this.SetDataObjectPropertyValue(nameof (AreaColor), (object) newValue);
      this.OnPropertyChanged(nameof (AreaColor));
    }

    private double GetStartAngle()
    {
      // The angle is passed through as a double with no range check or normalisation in this
      // class.
      return this.DataObjectsInternal == null ? 0.0 : (double) this.GetDataObjectPropertyValue(nameof (StartAngle));
    }

    private void SetStartAngle(double newValue)
    {
      this.SetDataObjectPropertyValue(nameof (StartAngle), (object) newValue);
      this.OnPropertyChanged(nameof (StartAngle));
    }

    private double GetEndAngle()
    {
      // The end angle is read independently of the start angle; no ordering between the two is
      // enforced here.
      return this.DataObjectsInternal == null ? 0.0 : (double) this.GetDataObjectPropertyValue(nameof (EndAngle));
    }

    private void SetEndAngle(double newValue)
    {
      this.SetDataObjectPropertyValue(nameof (EndAngle), (object) newValue);
      this.OnPropertyChanged(nameof (EndAngle));
    }

    private bool GetIsSolid()
    {
      // As with Locked, an unbound view model reports false for solid drawing without querying the
      // base.
      return this.DataObjectsInternal != null && (bool) this.GetDataObjectPropertyValue(nameof (IsSolid));
    }

    private void SetIsSolid(bool newValue)
    {
      this.SetDataObjectPropertyValue(nameof (IsSolid), (object) newValue);
      this.OnPropertyChanged(nameof (IsSolid));
    }
  }
}
