/*
 * Exposes a PCB track primitive as an editable property object that reads and writes the
 * coordinates, width and length of the IPCB_Track held as ParentObject. When the track is also a
 * wirebond, further properties read the JEDEC wire loop and the start style from its wirebond
 * template. Changes to loop height, die-bond style or angles build a whole new template through
 * UpdateWirebondTemplate. Most setters run through CallDomainSetter or InvokeDomainMethod and then
 * raise OnPropertyChanged. Keepout state decides the reported type id and whether net length,
 * delay and resistance count.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using PCBInterfaces;
using RT_PCB;
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbTrackDataObject : PcbKeepoutPrimitiveDataObject, IPcbTrackWidthDataObject, IDataObject, IMeasurementSystemProvider, IPcbTrackLengthDataObject
{
	/// <summary>
	/// Type ids that ObjectTypeId returns for keepout tracks and for wirebonds in place of the base
	/// id.
	/// </summary>
	public static Guid PcbTrackKeepOutDataObjectType = new Guid("a94e2b90-e10f-468c-9bb5-4bff85090f5a");

	public static Guid PcbWirebondDataObjectType = new Guid("dab1f8c1-fffc-4c20-a843-a630c4651063");

	protected override int GetLocationX()
	{
		// For a track in a PCB library that is not in the board, the stored X1 is shifted by
		// LibraryBoardOrigin. For example, X1 = 100 with an origin of 500 reads as 600.
		if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
		{
			return ParentObject.GetState_X1() + LibraryBoardOrigin;
		}
		return ParentObject.GetState_X1();
	}

	protected override int GetLocationY()
	{
		if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
		{
			return ParentObject.GetState_Y1() + LibraryBoardOrigin;
		}
		return ParentObject.GetState_Y1();
	}

	/// <summary>
	/// Moves the whole track with MoveToXY and keeps Y1. It removes the same library offset that
	/// GetLocationX adds, so reading after a write returns the written value.
	/// </summary>
	protected override void SetLocationX(int newValue)
	{
		if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
		{
			ParentObject.MoveToXY(newValue - LibraryBoardOrigin, ParentObject.GetState_Y1());
		}
		else
		{
			ParentObject.MoveToXY(newValue, ParentObject.GetState_Y1());
		}
	}

	protected override void SetLocationY(int newValue)
	{
		if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
		{
			ParentObject.MoveToXY(ParentObject.GetState_X1(), newValue - LibraryBoardOrigin);
		}
		else
		{
			ParentObject.MoveToXY(ParentObject.GetState_X1(), newValue);
		}
	}

	/// <summary>
	/// The getter applies the library offset in GetStartX and then TranslateXCoordForGet. The
	/// setter undoes these in reverse order and changes only X1, not the whole track as
	/// SetLocationX does.
	/// </summary>
	public int StartX
	{
		get
		{
			return TranslateXCoordForGet(GetStartX());
		}
		set
		{
			CallDomainSetter(delegate(int val)
			{
				SetStartX(val);
			}, TranslateXCoordForSet(value));
		}
	}

	public int StartY
	{
		get
		{
			return TranslateYCoordForGet(GetStartY());
		}
		set
		{
			CallDomainSetter(delegate(int val)
			{
				SetStartY(val);
			}, TranslateYCoordForSet(value));
		}
	}

	private int GetStartX()
	{
		if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
		{
			return ParentObject.GetState_X1() + LibraryBoardOrigin;
		}
		return ParentObject.GetState_X1();
	}

	private void SetStartX(int newValue)
	{
		if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
		{
			ParentObject.SetState_X1(newValue - LibraryBoardOrigin);
		}
		else
		{
			ParentObject.SetState_X1(newValue);
		}
	}

	private int GetStartY()
	{
		if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
		{
			return ParentObject.GetState_Y1() + LibraryBoardOrigin;
		}
		return ParentObject.GetState_Y1();
	}

	private void SetStartY(int newValue)
	{
		if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
		{
			ParentObject.SetState_Y1(newValue - LibraryBoardOrigin);
		}
		else
		{
			ParentObject.SetState_Y1(newValue);
		}
	}

	/// <summary>
	/// End coordinates use GetBoardOriginXOffset and GetBoardOriginYOffset instead of the library
	/// offset and the Translate helpers used by StartX and StartY.
	/// </summary>
	public int EndX
	{
		get
		{
			return GetEndX();
		}
		set
		{
			SetEndX(value);
		}
	}

	public int EndY
	{
		get
		{
			return GetEndY();
		}
		set
		{
			SetEndY(value);
		}
	}

	private int GetEndX()
	{
		// For example, X2 = 1000 with an offset of 200 reads as 800, and SetEndX(800) stores 1000
		// again.
		return ParentObject.GetState_X2() - GetBoardOriginXOffset();
	}

	private void SetEndX(int newValue)
	{
		CallDomainSetter(delegate(int val)
		{
			ParentObject.SetState_X2(val);
		}, newValue + GetBoardOriginXOffset());
		OnPropertyChanged("EndX");
	}

	private int GetEndY()
	{
		return ParentObject.GetState_Y2() - GetBoardOriginYOffset();
	}

	private void SetEndY(int newValue)
	{
		CallDomainSetter(delegate(int val)
		{
			ParentObject.SetState_Y2(val);
		}, newValue + GetBoardOriginYOffset());
		OnPropertyChanged("EndY");
	}

	/// <summary>
	/// This is a relative move, so the deltas are passed on without any origin conversion.
	/// </summary>
	public void MoveBy(int x, int y)
	{
		InvokeDomainMethod(delegate
		{
			ParentObject.MoveByXY(x, y);
		});
	}

	public int LoopHeight
	{
		get
		{
			return GetLoopHeight();
		}
		set
		{
			SetLoopHeight(value);
		}
	}

	public int Diameter
	{
		get
		{
			return GetDiameter();
		}
		set
		{
			SetDiameter(value);
		}
	}

	public int Width
	{
		get
		{
			return GetWidth();
		}
		set
		{
			SetWidth(value);
		}
	}

	public TWirebondConnectStyle DieBondType
	{
		get
		{
			return GetDieBondType();
		}
		set
		{
			SetDieBondType(value);
		}
	}

	public double StartAngle
	{
		get
		{
			return GetStartAngle();
		}
		set
		{
			SetStartAngle(value);
		}
	}

	public double EndAngle
	{
		get
		{
			return GetEndAngle();
		}
		set
		{
			SetEndAngle(value);
		}
	}

	public bool OverrideColor
	{
		get
		{
			return GetOverrideColor();
		}
		set
		{
			SetOverrideColor(value);
		}
	}

	public uint WirebondColor
	{
		get
		{
			return GetWirebondColor();
		}
		set
		{
			SetWirebondColor(value);
		}
	}

	public int Length3D => GetLength3D();

	/// <summary>
	/// A wirebond reports its 3D length; any other track falls back to the stored planar length.
	/// </summary>
	private int GetLength3D()
	{
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond)
		{
			return iPCB_Wirebond.GetState_Length3D();
		}
		return GetLength();
	}

	/// <summary>
	/// Reads the height from the template's wire loop cast to the JEDEC loop type. A track that is
	/// not a wirebond reports 0.
	/// </summary>
	private int GetLoopHeight()
	{
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond)
		{
			IPCB_WireLoop state_WireLoop = iPCB_Wirebond.GetState_WirebondTemplate().GetState_WireLoop();
			return (state_WireLoop as IPCB_WireLoopJedec).GetProperty_Height();
		}
		return 0;
	}

	/// <summary>
	/// A track that is not a wirebond ignores the value without notifying. The current die-bond
	/// type and angles are passed along so that only the height changes in the rebuilt template.
	/// </summary>
	private void SetLoopHeight(int newValue)
	{
		if (ParentObject is IPCB_Wirebond wirebond)
		{
			CallDomainSetter(delegate(int val)
			{
				UpdateWirebondTemplate(wirebond, DieBondType, val, StartAngle, EndAngle);
			}, newValue);
			OnPropertyChanged("LoopHeight");
		}
	}

	private int GetDiameter()
	{
		return Width;
	}

	/// <summary>
	/// Setting Width already raises its own Width notification, so a Diameter change raises two
	/// notifications.
	/// </summary>
	private void SetDiameter(int newValue)
	{
		Width = newValue;
		OnPropertyChanged("Diameter");
	}

	private int GetWidth()
	{
		return ParentObject.GetState_Width();
	}

	private void SetWidth(int newValue)
	{
		// Negative widths throw before any domain call, while zero is accepted.
		if (newValue < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		CallDomainSetter(delegate(int val)
		{
			ParentObject.SetState_Width(val);
		}, newValue);
		OnPropertyChanged("Width");
	}

	private TWirebondConnectStyle GetDieBondType()
	{
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond)
		{
			return iPCB_Wirebond.GetState_WirebondTemplate().GetState_StartStyle();
		}
		// A track that is not a wirebond reports eStyleClipped as its die-bond type.
		return TWirebondConnectStyle.eStyleClipped;
	}

	private void SetDieBondType(TWirebondConnectStyle newValue)
	{
		if (ParentObject is IPCB_Wirebond wirebond)
		{
			CallDomainSetter(delegate(TWirebondConnectStyle val)
			{
				UpdateWirebondTemplate(wirebond, val, LoopHeight, StartAngle, EndAngle);
			}, newValue);
			OnPropertyChanged("DieBondType");
		}
	}

	/// <summary>
	/// Accepts the range (0, 90]. For example, 0 and 90.5 are rejected and 90 is accepted. Both
	/// angle setters ignore rejected values without notifying.
	/// </summary>
	private bool IsValidAngle(double angle)
	{
		if (angle <= 90.0)
		{
			return angle > 0.0;
		}
		return false;
	}

	private double GetStartAngle()
	{
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond)
		{
			IPCB_WireLoop state_WireLoop = iPCB_Wirebond.GetState_WirebondTemplate().GetState_WireLoop();
			return (state_WireLoop as IPCB_WireLoopJedec).GetProperty_StartAngle();
		}
		return 0.0;
	}

	private void SetStartAngle(double newValue)
	{
		if (!IsValidAngle(newValue))
		{
			return;
		}
		if (!(ParentObject is IPCB_Wirebond wirebond))
		{
			return;
		}
		// For a wirebond that is not in a board, a start angle of exactly 90 also sets the end
		// angle to 0.0, so both notifications are raised. A value of 0.0 could not be set through
		// EndAngle, since IsValidAngle rejects it.
		if (!wirebond.GetState_InBoard() && newValue == 90.0)
		{
			CallDomainSetter(delegate(double val)
			{
				UpdateWirebondTemplate(wirebond, DieBondType, LoopHeight, val, 0.0);
			}, newValue);
			OnPropertyChanged("StartAngle");
			OnPropertyChanged("EndAngle");
		}
		else
		{
			CallDomainSetter(delegate(double val)
			{
				UpdateWirebondTemplate(wirebond, DieBondType, LoopHeight, val, EndAngle);
			}, newValue);
			OnPropertyChanged("StartAngle");
		}
	}

	private double GetEndAngle()
	{
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond)
		{
			IPCB_WireLoop state_WireLoop = iPCB_Wirebond.GetState_WirebondTemplate().GetState_WireLoop();
			return (state_WireLoop as IPCB_WireLoopJedec).GetProperty_EndAngle();
		}
		return 0.0;
	}

	private void SetEndAngle(double newValue)
	{
		if (IsValidAngle(newValue) && ParentObject is IPCB_Wirebond wirebond)
		{
			CallDomainSetter(delegate(double val)
			{
				UpdateWirebondTemplate(wirebond, DieBondType, LoopHeight, StartAngle, val);
			}, newValue);
			OnPropertyChanged("EndAngle");
		}
	}

	private bool GetOverrideColor()
	{
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond)
		{
			return iPCB_Wirebond.GetState_WireBody()?.GetOverrideColor() ?? false;
		}
		return false;
	}

	private void SetOverrideColor(bool newValue)
	{
		// An unchanged value skips the domain call and the notification. If the wire body is null,
		// nothing is written, but the notification still fires.
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond && newValue != OverrideColor)
		{
			IPCB_ComponentBody wireBody = iPCB_Wirebond.GetState_WireBody();
			CallDomainSetter(delegate(bool val)
			{
				wireBody?.SetOverrideColor(val);
			}, newValue);
			OnPropertyChanged("OverrideColor");
		}
	}

	private uint GetWirebondColor()
	{
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond)
		{
			return iPCB_Wirebond.GetState_WireBody()?.GetBodyColor3D() ?? 0;
		}
		return 0u;
	}

	private void SetWirebondColor(uint newValue)
	{
		if (ParentObject is IPCB_Wirebond iPCB_Wirebond && newValue != WirebondColor)
		{
			IPCB_ComponentBody wireBody = iPCB_Wirebond.GetState_WireBody();
			// The delegate ignores its argument and writes the captured newValue.
			CallDomainSetter(delegate
			{
				wireBody?.SetBodyColor3D(newValue);
			}, newValue);
			OnPropertyChanged("WirebondColor");
		}
	}

	public bool IsInEditPadMode => PcbHelper.Pad.IsCustomMaskInEditMode(ParentObject, Layer);

	public bool Wirebond => ParentObject is IPCB_Wirebond;

	/// <summary>
	/// Builds a JEDEC loop from the given height and angles with the board's template factory. It
	/// then creates a new template that keeps the current name and end style, uses dieBondType as
	/// the start style, and assigns it to the wirebond. Callers pass the current values for every
	/// field they are not changing.
	/// </summary>
	private void UpdateWirebondTemplate(IPCB_Wirebond wirebond, TWirebondConnectStyle dieBondType, int loopHeight, double startAngle, double endAngle)
	{
		IPCB_WirebondTemplateFactory templateFactory = (wirebond.GetState_Board() as IPCB_Board2Ex).GetWirebondTemplatesManager().GetTemplateFactory();
		IPCB_WireLoopJedecBuilder iPCB_WireLoopJedecBuilder = templateFactory.CreateWireLoopBuilder(TWirebondStandard.eWirebondStandardJEDEC) as IPCB_WireLoopJedecBuilder;
		iPCB_WireLoopJedecBuilder.SetProperty_Height(loopHeight);
		iPCB_WireLoopJedecBuilder.SetProperty_StartAngle(startAngle);
		iPCB_WireLoopJedecBuilder.SetProperty_EndAngle(endAngle);
		IPCB_WirebondTemplate state_WirebondTemplate = wirebond.GetState_WirebondTemplate();
		IPCB_WirebondTemplate domain = templateFactory.CreateTemplate(state_WirebondTemplate.GetState_Name(), dieBondType, state_WirebondTemplate.GetState_EndStyle(), iPCB_WireLoopJedecBuilder.GetWireLoop());
		wirebond.SetState_WirebondTemplate(domain);
	}

	/// <summary>
	/// Keepout tracks add nothing to net delay, length or resistance totals.
	/// </summary>
	public override double NetElementIndividualDelay
	{
		get
		{
			if (!Keepout)
			{
				return PropagationDelay;
			}
			return 0.0;
		}
	}

	public override long NetElementIndividualLength
	{
		get
		{
			if (!Keepout)
			{
				return Length;
			}
			return 0L;
		}
	}

	public override double NetElementIndividualResistance
	{
		get
		{
			if (!Keepout)
			{
				return SelectedResistance;
			}
			return 0.0;
		}
	}

	/// <summary>
	/// Length editing is blocked only on an IPCB_Board3D board that reports itself as 3D-routed.
	/// </summary>
	public bool IsEditableLength
	{
		get
		{
			if (CurrentBoard is IPCB_Board3D iPCB_Board3D)
			{
				return !iPCB_Board3D.Is3DRouted();
			}
			return true;
		}
	}

	public override Guid ObjectTypeId
	{
		// Keepout takes precedence over wirebond; a track that is neither uses the base id.
		get
		{
			if (!Keepout)
			{
				if (!Wirebond)
				{
					return base.ObjectTypeId;
				}
				return PcbWirebondDataObjectType;
			}
			return PcbTrackKeepOutDataObjectType;
		}
	}

	public PcbTrackDataObject()
	{
	}

	public PcbTrackDataObject(IPCB_Track parentObject, IDataObjectHelper DataObjectHelper)
		: base(parentObject, DataObjectHelper)
	{
	}

	/// <summary>
	/// Hides the base ParentObject with an as-cast, so it is null when the base parent is not an
	/// IPCB_Track.
	/// </summary>
	protected IPCB_Track ParentObject => base.ParentObject as IPCB_Track;

	public override int ObjectId => 4;

	public int Length
	{
		get
		{
			return GetLength();
		}
		set
		{
			SetLength(value);
		}
	}

	private int GetLength()
	{
		return ParentObject.GetState_Length();
	}

	/// <summary>
	/// Unlike SetWidth, this passes the value to the domain without a range check.
	/// </summary>
	private void SetLength(int newValue)
	{
		CallDomainSetter(delegate(int val)
		{
			ParentObject.SetState_Length(val);
		}, newValue);
		OnPropertyChanged("Length");
	}
}
