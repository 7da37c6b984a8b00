/*
 * Represents a schematic line by its start point (X, Y) and end corner (X2, Y2), with derived
 * absolute sizes and line style values. Setting one end leaves the other where it was, and the
 * size setters move only the end corner. Each coordinate setter writes through the base domain
 * helpers and then reports both the coordinate and the affected size by name.
 */
using System;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;
using rt_basic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public class SchLineDataObject : SchGraphicalObjectDataObject, ILineStyleDataObject
{
    public int X2
    {
        get => GetX2();
        set => SetX2(value);
    }

    public int Y2
    {
        get => GetY2();
        set => SetY2(value);
    }

    #region private accessors

    private int GetX2() => ParentObject.GetState_Corner().X;

    private void SetX2(int newValue)
    {
        // The new corner keeps the current Y2, read back from the domain object, so only the X
        // coordinate changes.
        var corner = new TLocation {X = newValue, Y = Y2};
        CallDomainSetter(val => ParentObject.SetState_Corner(val), corner);
        OnPropertyChanged(nameof(X2));
        OnPropertyChanged(nameof(SizeX));
    }

    private int GetY2() => ParentObject.GetState_Corner().Y;

    private void SetY2(int newValue) {
        TLocation corner = new()
        {
            X = X2,
            Y = newValue
        };
        CallDomainSetter(val => ParentObject.SetState_Corner(val), corner);
        OnPropertyChanged(nameof(Y2));
        OnPropertyChanged(nameof(SizeY));
    }

    #endregion

    public int X
    {
        get => GetX();
        set => SetX(value);
    }

    public int Y
    {
        get => GetY();
        set => SetY(value);
    }

    #region private accessors

    private int GetX() => ParentObject.GetState_Location().X;

    private void SetX(int newValue)
    {
        InvokeDomainMethod(
            () =>
            {
                // The start point is moved with MoveByXY by the difference, then the saved corner
                // is written back so the end stays put. Example: with X 10 and X2 50, setting X to
                // 20 calls MoveByXY(10, 0) and restores the corner to 50, giving SizeX 30. If the
                // parent is not an IGraphicalObject, nothing moves but the corner is still
                // rewritten.
                var corner = ParentObject.GetState_Corner();
                var movable = ParentObject as IGraphicalObject;
                movable?.MoveByXY(newValue - X, 0);
                ParentObject.SetState_Corner(corner);
            }
        );

        OnPropertyChanged(nameof(X));
        OnPropertyChanged(nameof(SizeX));
    }

    private int GetY() => ParentObject.GetState_Location().Y;

    private void SetY(int newValue) {
        InvokeDomainMethod(() =>
        {
            TLocation corner = ParentObject.GetState_Corner();
            var movable = ParentObject as IGraphicalObject;
            movable?.MoveByXY(0, newValue - Y);
            ParentObject.SetState_Corner(corner);
        });

        OnPropertyChanged(nameof(Y));
        OnPropertyChanged(nameof(SizeY));
    }

    #endregion

    public int SizeX
    {
        get => Math.Abs(X2 - X);
        // The sign of the requested size is dropped, and the direction comes from where X2
        // currently lies relative to X.
        set => SetSizeX(Math.Abs(value));
    }

    public int SizeY
    {
        get => Math.Abs(Y2 - Y);
        set => SetSizeY(Math.Abs(value));
    }

    private void SetSizeX(int value)
    {
        // Keeps the end on its current side of the start: with X 100 and X2 40, setting SizeX to
        // 30 gives X2 70. When X2 equals X, the else branch puts it at X plus the size.
        if (X2 - X < 0)
        {
            X2 = X - value;
        }
        else
        {
            X2 = X + value;
        }
    }

    private void SetSizeY(int value)
    {
        // Same rule as SetSizeX on the vertical axis.
        if (Y2 - Y < 0)
        {
            Y2 = Y - value;
        }
        else
        {
            Y2 = Y + value;
        }
    }

    public virtual string LineStyleName => "Line";

    public bool ShowLineStyleVisible => false;

    /// <summary>
    /// A plain stored value, never read from or written to the domain object.
    /// </summary>
    public bool IsLineVisible { get; set; }
    public bool ShowLineWidth => true;

    public uint LineColor
    {
        // LineColor is an alias of the inherited Color property.
        get => Color;
        set => Color = value;
    }

    public SchLineDataObject() { }

    public SchLineDataObject(ISch_Line parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper) { }

    protected new ISch_Line ParentObject => base.ParentObject as ISch_Line;

    public override int ObjectId => 5;

    public TSize LineWidth
    {
        get => GetLineWidth();
        set => SetLineWidth(value);
    }

    public TLineStyle LineStyle
    {
        get => GetLineStyle();
        set => SetLineStyle(value);
    }

    #region private accessors

    private TSize GetLineWidth() => ParentObject.GetState_LineWidth();

    private void SetLineWidth(TSize newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_LineWidth(val), newValue);
        OnPropertyChanged(nameof(LineWidth));
    }

    private TLineStyle GetLineStyle() => ParentObject.GetState_LineStyle();

    private void SetLineStyle(TLineStyle newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_LineStyle(val), newValue);
        OnPropertyChanged(nameof(LineStyle));
    }

    #endregion
}
