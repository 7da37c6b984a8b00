/*
 * Exposes a PCB rectangle tool as a set of editable properties: center location, size, rotation,
 * corner mode, line width, chamfer/fillet size, aspect-ratio lock and a layer list. Most getters
 * read straight from the wrapped parent object. Property setters route values through
 * CallDomainSetter, and the size and shape setters then raise a change notification. The center
 * coordinates get an extra LibraryBoardOrigin offset when the object is in a PCB library and its
 * parent is not in a board. Any domain method run through this object is followed by Invalidate,
 * which refreshes the parent unless the object stands for primitive defaults.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
public class PcbRectangleToolDataObject : PcbPrimitiveWithLocationDataObject, IPcbPrimitiveWithRotation, IDataObject
{

    /// <summary>
    /// The rectangle's location is its center, so the base class's location logic reads and writes
    /// the same offset-adjusted center as XCenter and YCenter.
    /// </summary>
    protected override int GetLocationX() => GetXCenter();

    protected override int GetLocationY() => GetYCenter();

    protected override void SetLocationX(int newValue) => SetXCenter(newValue);

    protected override void SetLocationY(int newValue) => SetYCenter(newValue);

    /// <summary>
    /// A new list is built on every read, so the values reflect the board's current layers and
    /// display order.
    /// </summary>
    public IEnumerable<PcbLayerWrapper> Layers => GetLayers();

    private IEnumerable<PcbLayerWrapper> GetLayers()
    {
        List<PcbLayerWrapper> layers = new();
        foreach (var layer in ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetLayersInDisplayOrder(Board, true))
        {
            // The releaser is disposed at the end of each iteration, after the layer's id, name,
            // colour and route-tool-path flag have been copied into plain values for the wrapper.
            using var com = new ComObjectReleaser(layer);
            var layerId = layer.V7_LayerID();
            layers.Add(new PcbLayerWrapper(layerId, layer.GetState_LayerName(), ColorUtils.PcbColorToColor(layerId.LayerColor()), LayerHelper.IsRouteToolPathLayer(layerId, Board)));
        }

        return layers;
    }

    public override void Invalidate()
    {
        // when accessing defaults no primitive exist, since they do not belong to any parent
        if (IsPrimitiveDefaults) return;

        ParentObject?.Invalidate();
    }

    public override void InvokeDomainMethod(Action method)
    {
        // Invalidate runs inside the same base invocation as the caller's action, so the parent is
        // refreshed as part of that domain call rather than afterwards.
        base.InvokeDomainMethod(() =>
        {
            method();
            Invalidate();
        });
    }

    public int XCenter
    {
        get => TranslateXCoordForGet(GetXCenter());
        // The base translation is applied first, and then SetXCenter removes the library offset.
        // For example, with LibraryBoardOrigin 1000 in a library outside a board, a stored 200
        // reads as 1200, and setting 1200 stores 200.
        set => CallDomainSetter(v => SetXCenter(v), TranslateXCoordForSet(value));
    }

    public int YCenter
    {
        get => TranslateYCoordForGet(GetYCenter());
        set => CallDomainSetter(v => SetYCenter(v), TranslateYCoordForSet(value));
    }

    private int GetXCenter()
    {
        // The offset applies only when both conditions hold. Inside a board, or outside a library,
        // the stored center is used unchanged.
        if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
        {
            return ParentObject.GetState_XCenter() + LibraryBoardOrigin;
        }

        return ParentObject.GetState_XCenter();
    }

    private void SetXCenter(int newValue)
    {
        if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
        {
            // This subtracts the same offset that GetXCenter adds, so a value written and then
            // read back comes out the same.
            ParentObject.SetState_XCenter(newValue - LibraryBoardOrigin);
        }
        else
        {
            ParentObject.SetState_XCenter(newValue);
        }
    }

    private int GetYCenter()
    {
        if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
        {
            return ParentObject.GetState_YCenter() + LibraryBoardOrigin;
        }

        return ParentObject.GetState_YCenter();
    }

    private void SetYCenter(int newValue)
    {
        if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
        {
            ParentObject.SetState_YCenter(newValue - LibraryBoardOrigin);
        }
        else
        {
            ParentObject.SetState_YCenter(newValue);
        }
    }

    public PcbRectangleToolDataObject()
    {
    }

    public PcbRectangleToolDataObject(RT_PCB.IPCB_RectangleTool parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
    {
    }

    protected RT_PCB.IPCB_RectangleTool ParentObject
    {
        // The 'as' cast yields null if the base parent is not a rectangle tool, and the member
        // calls below would then fail.
        get { return base.ParentObject as RT_PCB.IPCB_RectangleTool; }
    }

    public override int ObjectId
    {
        // A constant, the same for every instance of this class.
        get { return 1114; }
    }

    // *********************************************************
    //                       Properties
    // *********************************************************
    public int Width
    {
        // Unlike the center, width is passed through with no coordinate translation or library
        // offset.
        get { return GetWidth(); }
        set { SetWidth(value); }
    }

    public int Height
    {
        get { return GetHeight(); }
        set { SetHeight(value); }
    }

    public double Rotation
    {
        get { return GetRotation(); }
        set { SetRotation(value); }
    }

    public RT_PCB.TPlaceRectangleCornerMode CornerMode
    {
        get { return GetCornerMode(); }
        set { SetCornerMode(value); }
    }

    public int LineWidth
    {
        get { return GetLineWidth(); }
        set { SetLineWidth(value); }
    }

    public int ChamferFilletSize
    {
        get { return GetChamferFilletSize(); }
        set { SetChamferFilletSize(value); }
    }

    public bool HoldAspectRatio
    {
        get { return GetHoldAspectRatio(); }
        set { SetHoldAspectRatio(value); }
    }

    // *********************************************************
    //                    Get/Set methods
    // *********************************************************
    private int GetWidth() { return ParentObject.GetState_Width(); }

    /// <summary>
    /// The notification is raised whenever CallDomainSetter returns, whether or not the value
    /// actually changed.
    /// </summary>
    private void SetWidth(int newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_Width(val), newValue);
        // The string must match the property name exactly, or listeners bound to Width won't
        // update.
        OnPropertyChanged("Width");
    }
    private int GetHeight() { return ParentObject.GetState_Height(); }

    private void SetHeight(int newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_Height(val), newValue);
        OnPropertyChanged("Height");
    }
    private double GetRotation() { return ParentObject.GetState_Rotation(); }

    private void SetRotation(double newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_Rotation(val), newValue);
        OnPropertyChanged("Rotation");
    }
    private RT_PCB.TPlaceRectangleCornerMode GetCornerMode() { return ParentObject.GetState_CornerMode(); }

    private void SetCornerMode(RT_PCB.TPlaceRectangleCornerMode newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_CornerMode(val), newValue);
        OnPropertyChanged("CornerMode");
    }
    private int GetLineWidth() { return ParentObject.GetState_LineWidth(); }

    private void SetLineWidth(int newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_LineWidth(val), newValue);
        OnPropertyChanged("LineWidth");
    }
    private int GetChamferFilletSize() { return ParentObject.GetState_ChamferFilletSize(); }

    private void SetChamferFilletSize(int newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_ChamferFilletSize(val), newValue);
        OnPropertyChanged("ChamferFilletSize");
    }
    private bool GetHoldAspectRatio() { return ParentObject.GetState_HoldAspectRatio(); }

    private void SetHoldAspectRatio(bool newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_HoldAspectRatio(val), newValue);
        OnPropertyChanged("HoldAspectRatio");
    }

}
