/*
 * Models a schematic port on top of a SchDataPort: name, geometry, style and IO type live in the
 * data object, while the connected end, harness flags, harness colour and override display string
 * are held here. The port also manages a "CrossRef" parameter that it places beside itself.
 * autoCalculatedLocation caches where that parameter would sit by default, and
 * isDefaultCrossRefPosition is a one-shot hint set on copies. Move, mirror, rotate and
 * set-location calls each check IsDefaultCrossRefPosition before changing geometry. Afterwards
 * they either recompute the CrossRef placement or shift the cache by the same change, so a
 * default-placed CrossRef keeps following the port.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.DataModel.Defaults.GlobalEngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.ImportExport;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	public partial class SchPort : SchParametrizedGroup, Rt_Schematic.ISch_Port, ISch_ParametrizedGroup, ISch_GraphicalObject, ISch_BasicContainer, ISchPort, IParametrizedGroup, IGraphicalObject, IBasicContainer, IHarnessTypeHolder, ISchCrossReferenceObject, Rt_Schematic.ISch_CrossReferenceObject
	{
		/// <summary>
		/// Sentinel meaning the default CrossRef spot is not yet known; IsDefaultCrossRefPosition
		/// computes the spot when it finds this value, and DeleteCrossRef and the field initializer
		/// put it back.
		/// </summary>
		static readonly rt_basic.TLocation UnknownLocation = new rt_basic.TLocation { X = int.MinValue, Y = int.MinValue };

		uint harnessColor;
		/// <summary>
		/// Decides which side of the port the CrossRef is placed on; see
		/// CalculateCrossRefPositionInternal.
		/// </summary>
		TPortConnectedEnd connectedEnd;
		bool harnessTypeInferred;
		bool isHarnessObject;
		/// <summary>
		/// One-shot hint set on copies by CopyFieldsTo; the next IsDefaultCrossRefPosition call
		/// clears it and reports true.
		/// </summary>
		bool isDefaultCrossRefPosition;

		/// <summary>
		/// Uses an "as" cast, so this is null when the underlying data object is not a SchDataPort.
		/// </summary>
		public SchDataPort DataObject => GetDataObject() as SchDataPort;

		#region constructors

		protected SchPort(SchDataPort dataObject)
			: base(dataObject)
        {
        }

		/// <summary>
		/// Init is virtual, so it runs only after the constructor has finished and every override
		/// sees a fully built port.
		/// </summary>
		public static SchPort Create(SchDataPort dataObject)
		{
			var port = new SchPort(dataObject);
			port.Init();
			return port;
		}

		/// <summary>
		/// Goes through Create so that copies made by the base class are initialised like any other
		/// port.
		/// </summary>
		protected override SchBasicContainer CreateInstance(object dataObject)
		{
			return Create(dataObject as SchDataPort);
		}

		protected override void Init()
		{
			base.Init();
			// Resets the port to defaults in the preference's default unit system, passing through
			// whether the data object created it.
			SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), true, CreatedByDataObject);
		}

		#endregion

		#region overridden members from SchParametrizedGroup

		public override TObjectId GetState_ObjectId()
		{
			return TObjectId.eSchPort;
		}

		protected override bool SetFromParameters(Dictionary<string, string> parameters)
		{
			// The non-short-circuit | makes every Process call run even after an earlier one
			// returns true, so all supplied keys are applied; the result is true if the base or
			// any key here was handled. Integer keys are cast straight to their enums.
			return base.SetFromParameters(parameters) |
				   (parameters.Process("Name", v => DataObject.SetName(v)))  |
				   (parameters.Process("Style", (int v) => DataObject.SetStyle((TPortArrowStyle)v))) |
				   (parameters.Process("IOType", (int v) => DataObject.SetIOType((TPortIO)v))) |
				   (parameters.Process("Alignment", (int v) => DataObject.SetAlignment((THorizontalAlign)v))) |
				   (parameters.Process("Width", v => DataObject.SetWidth(v))) |
				   (parameters.Process("Height", v => DataObject.SetHeight(v))) |

				   (parameters.Process("AreaColor", v => SetState_AreaColor(v))) |

				   (parameters.Process("TextColor", v => DataObject.SetTextColor(v))) |
				   (parameters.Process("FontID", v =>
				   {
					   int fontId = SchDataFontManager.Instance.GetFontIdFromDescription(v);
					   // A font lookup that yields zero or a negative id leaves the current font
					   // unchanged.
					   if (fontId > 0)
						   SetState_FontId(fontId);
				   })) |

				   (parameters.Process("OverrideDisplayString", v => overrideDisplayString = v)) |
				   (parameters.Process("BorderWidth", (int v) => DataObject.SetBorderWidth((TSize)v)));
		}

		/// <summary>
		/// isDefaultCrossRefPosition and autoCalculatedLocation are not reset here, so any CrossRef
		/// placement state is kept.
		/// </summary>
		public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
		{
			base.SetState_Default(unit, isNewObject, byDataObject);

			connectedEnd = TPortConnectedEnd.ePortNone;
			overrideDisplayString = String.Empty;
			harnessTypeInferred = false;
			isHarnessObject = false;
			harnessColor = 15187117u;
		}

		protected override void CopyFieldsTo(SchBasicContainer container)
		{
			base.CopyFieldsTo(container);

			if (container is SchPort port)
			{
				port.overrideDisplayString = overrideDisplayString;
				port.harnessTypeInferred = harnessTypeInferred;
				port.isHarnessObject = isHarnessObject;
				// The copy treats its CrossRef as default-placed if this port carried the hint or
				// its CrossRef currently sits at its computed spot; autoCalculatedLocation is not
				// copied here, so the copy starts from UnknownLocation. Calling
				// IsDefaultCrossRefPosition also clears this port's own hint.
				port.isDefaultCrossRefPosition = isDefaultCrossRefPosition || IsDefaultCrossRefPosition();
			}
		}

		public override void Mirror(rt_basic.TLocation axisLocation)
		{
			// temporarily unset the Autoposition property of the CrossRef, as it confuses the algorithm that gets invoked by the base Mirror function
			ISchParameter crossRef = GetState_ParameterByName("CrossRef");
			bool autoPos = crossRef?.GetState_Autoposition() ?? false;
			if (crossRef != null)
				crossRef.SetState_Autoposition(false);

			// Must be evaluated before base.Mirror moves the parameter; afterwards its location
			// would no longer match the cached default spot.
			bool defaultCrossRefPlacement = IsDefaultCrossRefPosition(crossRef);
			base.Mirror(axisLocation);

			if (crossRef != null)
				crossRef.SetState_Autoposition(autoPos);

			rt_basic.TLocation oldLocation = GetState_Location();
			if (!IsVertical())
			{
				// A horizontal port's anchor is one end with the body extending Width along X, so
				// after mirroring the anchor is moved back by Width to keep the body on the
				// mirrored side; alignment left and right swap for the same reason.
				oldLocation.X -= DataObject.GetWidth();
				THorizontalAlign alignment = DataObject.GetAlignment();
				if (alignment == THorizontalAlign.eLeft)
					DataObject.SetAlignment(THorizontalAlign.eRight);
				else if (alignment == THorizontalAlign.eRight)
					DataObject.SetAlignment(THorizontalAlign.eLeft);
				SetState_Location(oldLocation);
			}

			// Only left and right arrows change under a mirror; no-arrow, both-ways and vertical
			// styles stay as they are.
			TPortArrowStyle portStyle = DataObject.GetStyle();
			if (portStyle == TPortArrowStyle.eLeft)
				DataObject.SetStyle(TPortArrowStyle.eRight);
			else if (portStyle == TPortArrowStyle.eRight)
				DataObject.SetStyle(TPortArrowStyle.eLeft);

			if (defaultCrossRefPlacement)
				CalculateCrossRefPosition();
			else
				autoCalculatedLocation = GeometryUtils.MirrorCoords(axisLocation, autoCalculatedLocation);
		}

		public override void RotateBy90(rt_basic.TLocation center, TRotationBy90 rotateBy)
		{
			// Zero rotation returns early, so the CrossRef's Autoposition state is never touched.
			if (rotateBy == TRotationBy90.e0Degrees)
				return;

			// temporarily unset the Autoposition property of the CrossRef, as it confuses the algorithm that gets invoked by the base RotateBy90 function
			ISchParameter crossRef = GetState_ParameterByName("CrossRef");
			bool autoPos = crossRef?.GetState_Autoposition() ?? false;
			if (crossRef != null)
				crossRef.SetState_Autoposition(false);

			bool defaultCrossRefPlacement = IsDefaultCrossRefPosition(crossRef);

			// Only the children are rotated here; the port's own anchor is rotated by hand below
			// instead of by a base call.
			foreach (SchBasicContainer childElem in GetSpatialIterator(TLookupDepth.eChildrenOnly))
				if (childElem is SCHInterfaces.IGraphicalObject gfxObj)
					gfxObj.RotateBy90(center, rotateBy);

			if (crossRef != null)
				crossRef.SetState_Autoposition(autoPos);

			rt_basic.TLocation oldLocation = GetState_Location();
			rt_basic.TLocation end = oldLocation;            

			bool origIsVertical = IsVertical();
			if (origIsVertical)
				end.Y += DataObject.GetWidth();
			else
				end.X += DataObject.GetWidth();

			oldLocation = GeometryUtils.RotateLocation(center, rotateBy, oldLocation);
			end = GeometryUtils.RotateLocation(center, rotateBy, end);

			// Both ends are rotated and the anchor becomes their component-wise minimum, so it
			// stays the lower-left end whichever way the body now points.
			SetState_Location(new rt_basic.TLocation { X = Math.Min(oldLocation.X, end.X), Y = Math.Min(oldLocation.Y, end.Y) });

			// update alignment and arrow style of port
			THorizontalAlign alignment = DataObject.GetAlignment();
			TPortArrowStyle portStyle = DataObject.GetStyle();

			// Each pass is one quarter turn: alignment flips only while the port is horizontal,
			// and orientation toggles each pass. For example, a horizontal port with eLeft
			// alignment and eLeft style rotated by a value of 2 ends with alignment eRight and
			// style eRight, passing through style eBottom.
			for (int i = 0; i < (int)rotateBy; i++)                  // repeat the next block, as many times as the port is being rotated by
			{
				if (!origIsVertical)                     // handle alignment
					switch (alignment)
					{
						case THorizontalAlign.eLeft:
							alignment = THorizontalAlign.eRight;
							break;
						case THorizontalAlign.eRight:
							alignment = THorizontalAlign.eLeft;
							break;
					}

				switch (portStyle)                          // handle port style
				{
					case TPortArrowStyle.eNoneHorizontal:
						portStyle = TPortArrowStyle.eNoneVertical;
						break;
					case TPortArrowStyle.eLeft:
						portStyle = TPortArrowStyle.eBottom;
						break;
					case TPortArrowStyle.eRight:
						portStyle = TPortArrowStyle.eTop;
						break;
					case TPortArrowStyle.eLeftRight:
						portStyle = TPortArrowStyle.eTopBottom;
						break;
					case TPortArrowStyle.eNoneVertical:
						portStyle = TPortArrowStyle.eNoneHorizontal;
						break;
					case TPortArrowStyle.eTop:
						portStyle = TPortArrowStyle.eLeft;
						break;
					case TPortArrowStyle.eBottom:
						portStyle = TPortArrowStyle.eRight;
						break;
					case TPortArrowStyle.eTopBottom:
						portStyle = TPortArrowStyle.eLeftRight;
						break;
					default:
						// Any style outside the eight listed throws, and the message reports the
						// stored style, not the partly rotated one.
						throw new ArgumentOutOfRangeException($"Unhandled value for port style: {DataObject.GetStyle()}");
				}

				origIsVertical = !origIsVertical;
			}

			DataObject.SetAlignment(alignment);
			DataObject.SetStyle(portStyle);

			if (defaultCrossRefPlacement)
				CalculateCrossRefPosition();
			else
				autoCalculatedLocation = GeometryUtils.RotateLocation(center, rotateBy, autoCalculatedLocation);
		}

		public override string GetState_IdentifierString()
		{
			// Harness ports show their harness type in braces; other ports show their IO type in
			// parentheses.
			if (GetState_IsHarnessObject())
				return DataObject.GetName() + " {" + GetState_HarnessType() + "}";

			return DataObject.GetName() + " (" + DataObject.GetIOType().GetStateStringPortIO() + ")";
		}

		public override Basic.TCoordRect GetState_OwnBoundingRectangle()
		{
			// Orcad port bounding box width is port width. 
			if (SchDataPreferences.Instance.GetUseOrcadPortWidth())
				AdjustWidth();

			rt_basic.TLocation location = GetState_Location();
			// Half the height plus one gives the half-thickness across the port; for example, a
			// height of 100 gives 51 on each side of the axis.
			var height = DataObject.GetHeight() / 2 + 1;

			// Vertical.
			if (IsVertical())
			{
				// A vertical port extends upward by Width from its anchor, and its thickness lies
				// across X.
				return new Basic.TCoordRect
				{
					Left = location.X - height,
					Right = location.X + height,
					Top = location.Y + DataObject.GetWidth(),
					Bottom = location.Y
				};
			}

			// Horizontal.
			return new Basic.TCoordRect
			{
				Left = location.X,
				Right = location.X + DataObject.GetWidth(),
				Top = location.Y + height,
				Bottom = location.Y - height
			};
		}

		public override string GetState_PopupString()
		{
			if (GetState_IsHarnessObject())
			{
				var popupString = HarnessUtils.GetHarnessObjectPopupString(this, GetState_Name());
				// An empty harness popup string falls back to the base popup.
				if (popupString.Length > 0)
					return popupString;
			}

			return base.GetState_PopupString();
		}

		public override rt_basic.TLocation GetState_CenterLocation()
		{
			// The anchor is reported as the centre, not the middle of the body.
			return GetState_Location();
		}

		public override bool CanDelete()
		{
			ISchDocument document = GetOwnerDocumentExt();
			// Without an owning document the port can always be deleted.
			return document == null || document.CanDeleteObject(this);
		}

		public override bool CanDragWires()
		{
			return true;
		}

		public override void IncrementString(string incStringA, string incStringB, bool removeLeadingZero)
		{
			incStringA = incStringA ?? string.Empty;
			incStringB = incStringB ?? string.Empty;

			string name = DataObject.GetName();
			// Only incStringA is applied, as the step for incrementing the port name.
			RtUtilEx.GeneralStringInc(ref name, incStringA, removeLeadingZero);
			DataObject.SetName(name);
		}

		public override void PostProcess_Import_FromUser()
		{
			// The width is adjusted before the base post-processing runs.
			if (SchDataPreferences.Instance.GetUseOrcadPortWidth())
				AdjustWidth();

			base.PostProcess_Import_FromUser();
		}

		#endregion

		#region ISchPort Members

		#region Setters from SCHInterfaces.ISchPort

		public void SetState_Name(string value)
		{
			DataObject.SetName(value ?? string.Empty);
		}

		public void SetState_Style(TPortArrowStyle value)
		{
			DataObject.SetStyle(value);
		}

		public void SetState_IOType(TPortIO value)
		{
			// Ignored while the port is a harness object, which matches GetState_IOType reporting
			// Unspecified for harness ports.
			if (!GetState_IsHarnessObject())
				DataObject.SetIOType(value);
		}

		public void SetState_Alignment(THorizontalAlign value)
		{
			DataObject.SetAlignment(value);
		}

		public void SetState_TextColor(uint value)
		{
			DataObject.SetTextColor(value);
		}

		public void SetState_Width(int value)
		{
			DataObject.SetWidth(value);
		}

		public void SetState_Height(int value)
		{
			DataObject.SetHeight(value);
		}

		public void SetState_FontId(int fontId)
		{
			DataObject.SetFontID(fontId);
		}

		public void SetState_BorderWidth(TSize value)
		{
			DataObject.SetBorderWidth(value);
		}

		public void SetState_AutoSize(bool value)
		{
			DataObject.SetAutoSize(value);
		}

		void CalculateCrossRefPosition()
		{
			var param = GetState_ParameterByName("CrossRef");
			if (param != null)
				CalculateCrossRefPosition(param);
		}

		void CalculateCrossRefPosition(ISchParameter param)
		{
			var (newLocation, justification, orientation) = CalculateCrossRefPositionInternal(param);
			// Applies the computed placement to the real parameter: it rotates by the returned
			// quarter-turn increment about the new location, then sets justification and location.
			// It also caches that location so IsDefaultCrossRefPosition sees a match.
			param.RotateBy90(newLocation, orientation);
			param.SetState_Justification(justification);
			param.SetState_Location(newLocation);
			autoCalculatedLocation = newLocation;
		}

		/// <summary>
		/// This function calculates the location, justification, and orientation that the CrossRef parameter should have.
		/// It does not actually modify the parameter in any way.
		/// </summary>
		/// <param name="parameter">CrossRef parameter for which new placement will be calculated</param>
		/// <returns>Calculated location, justification and orientation of the CrossRef</returns>
		(rt_basic.TLocation, TTextJustification, TRotationBy90) CalculateCrossRefPositionInternal(ISchParameter parameter)
		{
			// Distance from the port is not configurable in SCH reader, so setting some
			// reasonable non-configurable value is what we can do here.
			const int distance = 200000;

			// The replica is the scratch object; the moves and rotations below are applied to it
			// and read back at the end.
			ISchParameter param = (ISchParameter)parameter.I_Replicate_ForgetOriginal();
			rt_basic.TLocation tPortLoc = GetState_Location();
			TRotationBy90 origRot = param.GetState_Orientation();
			var portAlign = DataObject.GetAlignment();
			var rotationInc = 0;

			if (!IsVertical())
			{
				// Calculate position for horizontal port.
				// 
				// We need to rotate parameter to be always drawn horizontally.
				if (param.GetState_Orientation() != TRotationBy90.e0Degrees)
				{
					// Brings the replica to e0Degrees: for instance, an orientation with value 1
					// needs 3 more quarter turns.
					rotationInc = 4 - (int)origRot;
					if (rotationInc != 0)
						param.RotateBy90(param.GetState_OwnBoundingRectangle().GetCenter(),
							(TRotationBy90)rotationInc);
				}

				// Set initial param location to port location.
				param.SetState_Location(tPortLoc);

				// Check position of connected end to decide where to put parameter.
				// 
				// Check alignment only, when there is no connected end. 
				if (connectedEnd == TPortConnectedEnd.ePortLeft ||
				    (portAlign == THorizontalAlign.eRight && connectedEnd != TPortConnectedEnd.ePortRight))
				{
					// The parameter goes beyond the right end when the port is connected on its
					// left, or is right-aligned and not connected on its right, and it is then
					// left-justified; for example, an unconnected right-aligned port of width 500
					// places it at X + 500 + distance.
					param.MoveByXY(DataObject.GetWidth() + distance, 0);
					param.SetState_Justification(TTextJustification.eCenterLeft);
				}
				else
				{
					// Otherwise it sits distance to the left of the anchor and is right-justified
					// towards the port.
					param.MoveByXY(-distance, 0);
					param.SetState_Justification(TTextJustification.eCenterRight);
				}
			}
			else
			{
				// Calculate position for vertical port.
				// 
				// We need to rotate parameter to be always drawn vertically.
				if (param.GetState_Orientation() != TRotationBy90.e90Degrees)
				{
					// Targets e90Degrees, wrapping negatives: an orientation with value 3 gives 1
					// - 3 = -2, which becomes 2 quarter turns.
					rotationInc = 1 - (int)origRot;

					if (rotationInc < 0)
						rotationInc += 4;

					if (rotationInc != 0)
						param.RotateBy90(param.GetState_OwnBoundingRectangle().GetCenter(),
							(TRotationBy90)rotationInc);
				}

				// Set initial param location to port location.
				param.SetState_Location(tPortLoc);

				// Check position of connected end to decide where to put parameter.
				// 
				// Check alignment only, when there is no connected end. 
				if (connectedEnd == TPortConnectedEnd.ePortRight ||
				    (portAlign == THorizontalAlign.eRight && connectedEnd != TPortConnectedEnd.ePortLeft))
				{
					// For vertical ports, being connected on the right, or right-aligned and not
					// connected on the left, puts the parameter below the anchor.
					param.MoveByXY(0, -distance);
					param.SetState_Justification(TTextJustification.eCenterRight);
				}
				else
				{
					// Otherwise it sits above the port's far end, at Width + distance from the
					// anchor.
					param.MoveByXY(0, (DataObject.GetWidth() + distance));
					param.SetState_Justification(TTextJustification.eCenterLeft);
				}
			}

			// The third value is the rotation increment applied to the replica, not an absolute
			// orientation; CalculateCrossRefPosition rotates the real parameter by it.
			return (param.GetState_Location(), param.GetState_Justification(), (TRotationBy90)rotationInc);
		}

		public void SetState_CrossRef(string value)
		{
			value = value ?? string.Empty;

			var param = GetState_ParameterByName("CrossRef");
			if (param != null)
			{
				// An existing CrossRef only has its text changed; its placement is left alone.
				param.SetState_Text(value);
			}
			else
			{
				// A new CrossRef takes its hidden default from the owning document's unit system,
				// or from the preference default when there is no owner, and is then placed at the
				// computed spot.
				TUnitSystem unitSystem = GetOwnerDocumentExt()?.GetState_UnitSystem() ?? SchDataPreferences.Instance.GetDefaultUnitSystem();

				param = AddParameter(TParameterType.eParameterString, "CrossRef", value);
				param.SetState_ShowName(false);
				param.SetState_ReadOnlyState(TParameter_ReadOnlyState.eReadOnlyState_System);
				param.SetState_IsHidden(GetState_DefaultCrossRefHidden(unitSystem));
				CalculateCrossRefPosition(param);
			}
		}

		public override void SetState_Text(string value)
		{
			DataObject.SetName(value ?? string.Empty);
		}

		public void SetState_ConnectedEnd(TPortConnectedEnd value)
		{
			connectedEnd = value;

			var param = GetState_ParameterByName("CrossRef");
			// The CrossRef is re-placed only if it still sits at its default spot, so a user-moved
			// one stays where it is.
			if (param != null && IsDefaultCrossRefPosition(param))
				CalculateCrossRefPosition(param);
			GraphicallyInvalidate();
		}

		/// <summary>
		/// Fills the cache first when it holds UnknownLocation. If the one-shot hint is set, the
		/// hint is cleared and the result is true even when the locations differ. Otherwise the
		/// result is true only when the parameter sits exactly on the cached spot. Without a
		/// CrossRef the result is false.
		/// </summary>
		bool IsDefaultCrossRefPosition(ISchParameter param = null)
		{
			if (param == null)
				param = GetState_ParameterByName("CrossRef");

			if (param == null)
				return false;

			TLocationComparer comparer = new TLocationComparer();
			if (comparer.Equals(autoCalculatedLocation, UnknownLocation))
			{
				var loc = CalculateCrossRefPositionInternal(param).Item1;
				autoCalculatedLocation = loc;
			}

			if (isDefaultCrossRefPosition)
			{
				isDefaultCrossRefPosition = false;
				// the port was already marked as placed in the first position, but its location doesn't seem to be matching
				if (!comparer.Equals(autoCalculatedLocation, param.GetState_Location()))
				{
					var loc = CalculateCrossRefPositionInternal(param).Item1;
					autoCalculatedLocation = loc;
				}

				return true;
			}

			return comparer.Equals(autoCalculatedLocation, param.GetState_Location());
		}

		void SetUnknownCrossRefPosition()
		{
			autoCalculatedLocation = UnknownLocation;
		}
		#endregion

		#region Setters from RtSchematicExt.TPort

		public void SetState_OverrideDisplayString(string value)
		{
			overrideDisplayString = value ?? string.Empty;
		}

		public void SetState_HarnessTypeInferred(bool value)
		{
			harnessTypeInferred = value;
		}

		public void SetState_IsHarnessObject(bool value)
		{
			isHarnessObject = value;
		}

		public void SetState_HarnessType(string value)
		{
			DataObject.SetHarnessType(value ?? string.Empty);
		}
		#endregion

		#region Getters from SCHInterfaces.ISchPort

		public string GetState_Name()
		{
			return DataObject.GetName();
		}

		public TPortArrowStyle GetState_Style()
		{
			return DataObject.GetStyle();
		}

		public TPortIO GetState_IOType()
		{
			// Harness ports always report Unspecified, whatever is stored.
			return isHarnessObject ? TPortIO.ePortIO_Unspecified : DataObject.GetIOType();
		}

		public THorizontalAlign GetState_Alignment()
		{
			return DataObject.GetAlignment();
		}

		public uint GetState_TextColor()
		{
			return DataObject.GetTextColor();
		}

		public int GetState_Width()
		{
			return DataObject.GetWidth();
		}

		public int GetState_Height()
		{
			return DataObject.GetHeight();
		}

		public int GetState_FontId()
		{
			return DataObject.GetFontID();
		}

		public TSize GetState_BorderWidth()
		{
			return DataObject.GetBorderWidth();
		}

		public bool GetState_AutoSize()
		{
			return DataObject.GetAutoSize();
		}

		public string GetState_CrossRef()
		{
			return GetState_ParameterByName("CrossRef")?.GetState_Text() ??
				string.Empty;
		}

		public string GetState_CrossRefObjectsInfo()
		{
			return CrossReferenceObjectUtils.GetCrossRefObjectsInfo(this);
		}

		#endregion

		#region Getters from RtSchematicExt.TPort

		public override string GetState_Text()
		{
			return DataObject.GetName();
		}

		public TPortConnectedEnd GetState_ConnectedEnd()
		{
			return connectedEnd;
		}

		public string GetState_OverrideDisplayString()
		{
			return overrideDisplayString;
		}

		public string GetState_DisplayString()
		{
			// An empty override falls back to the port name.
			return overrideDisplayString.Length == 0 ? DataObject.GetName() : overrideDisplayString;
		}

		public bool GetState_HarnessTypeInferred()
		{
			return harnessTypeInferred;
		}

		public bool GetState_IsHarnessObject()
		{
			return isHarnessObject;
		}

		public string GetState_HarnessType()
		{
			return DataObject.GetHarnessType();
		}

		public string GetState_NetNamesForPort()
		{
			return SchDataModel.Instance.Helper.TPort_GetState_NetNamesForPort(this);
		}

		#endregion

		#region Others

		public bool IsVertical()
		{
			// Relies on every vertical style having an enum value at or above eNoneVertical.
			return DataObject.GetStyle() >= TPortArrowStyle.eNoneVertical;
		}

		/// <summary>
		/// Sizes the port to its name, as OrCAD draws ports: the name's width plus the port's
		/// height for the two ends, rounded up to the snap grid.
		/// </summary>
		private void AdjustWidth()
		{
			// Math.Abs keeps the name width positive whatever sign the bounds' Width returns.
			Basic.TCoordRect nameBounds = Melnotro.Sch.Base.Utils.IoCProvider.Resolve<Melnotro.Sch.Interfaces.Objects.IStringSizeCalculator>().GetStringBounds(GetState_Location(), DataObject.GetName(), DataObject.GetFontID());
			DataObject.SetWidth(Math.Abs(nameBounds.Width()) + DataObject.GetHeight());
			RegridWidth();
		}

		public void RegridWidth()
		{
			int nRem;

			//Adjust port length accordingly
			int snapGridSize = GetOwnerDocumentExt()?.GetState_SnapGridSize() ?? 0;
			// With no owning document or a zero grid, the width stays as it is.
			if (snapGridSize != 0)
			{
				nRem = DataObject.GetWidth() % snapGridSize;
				// Rounds up to the next multiple; for example, width 250 on grid 100 leaves
				// remainder 50 and becomes 300.
				if (nRem != 0)
					DataObject.SetWidth(DataObject.GetWidth() + (snapGridSize - nRem));
			}
		}

		public void ToggleIOType(bool wholeCycle)
		{
			TPortIO index = DataObject.GetIOType();

			if (wholeCycle)
			{
				// Cycle through all values: Unspecified->Input->Output->Bidirectional-->Unspecified.
				if (index == TPortIO.ePortIO_Bidirectional)
					DataObject.SetIOType(TPortIO.ePortIO_Unspecified);
				else
					DataObject.SetIOType((TPortIO)((int)index + 1));
			}
			else
			{
				// Toggle Input or Output
				if (index == TPortIO.ePortIO_Input)
					DataObject.SetIOType(TPortIO.ePortIO_Output);
				else if (index == TPortIO.ePortIO_Output)
					DataObject.SetIOType(TPortIO.ePortIO_Input);
			}
		}

		public void DeleteCrossRef()
		{
			ISchParameter param = GetState_ParameterByName("CrossRef");
			if (param != null)
				RemoveParameter(param);

			// The cache is reset even when there was no parameter, so a later CrossRef gets a
			// fresh default spot.
			SetUnknownCrossRefPosition();
		}

		public virtual void SetState_DefaultCrossRefHidden(TUnitSystem argUnitSystem, bool value)
		{
			// The default lives on the global port object for the unit system; if there is none,
			// the call does nothing.
			if (ObjectsFactory.Instance.GetGlobalObject(GetState_ObjectId(), argUnitSystem, TExtendedObjectId.eNone) is
				GlobalSchPort obj)
				obj.SetState_DefaultCrossRefHidden(argUnitSystem, value);
		}

		public virtual bool GetState_DefaultCrossRefHidden(TUnitSystem argUnitSystem)
		{
			// Returns false when no global port object exists for the unit system.
			return ObjectsFactory.Instance.GetGlobalObject(GetState_ObjectId(), argUnitSystem, TExtendedObjectId.eNone) is GlobalSchPort obj
				? obj.GetState_DefaultCrossRefHidden(argUnitSystem)
				: false;
		}

		public void SetState_HarnessColor(uint value)
		{
			harnessColor = value;
		}

		public uint GetState_HarnessColor()
		{
			return harnessColor;
		}
		#endregion
		#endregion

		private string overrideDisplayString = string.Empty;

		/// <summary>
		/// The CrossRef's computed default spot. It is kept in the same relation to the port across
		/// moves, so an equal parameter location means the CrossRef was never moved by hand.
		/// </summary>
		private rt_basic.TLocation autoCalculatedLocation = UnknownLocation;

		public override void MoveByXY(int x, int y)
		{
			// Marking check status
			var defaultPlacement = IsDefaultCrossRefPosition();
			base.MoveByXY(x, y);

			if (defaultPlacement)
				CalculateCrossRefPosition();
			else
			{
				// A user-placed CrossRef's cached default shifts by the same delta as the port.
				autoCalculatedLocation.X += x;
				autoCalculatedLocation.Y += y;
			}
		}

		public override void MoveToXY(int x, int y)
		{
			rt_basic.TLocation currentLocation = GetState_Location();

			// Marking check status
			var defaultPlacement = IsDefaultCrossRefPosition();

			base.MoveToXY(x, y);

			if (defaultPlacement)
				CalculateCrossRefPosition();
			else
			{
				// The delta comes from the location captured before the move; for example, moving
				// from (100,100) to (300,150) shifts the cache by (200,50).
				autoCalculatedLocation.X += x - currentLocation.X;
				autoCalculatedLocation.Y += y - currentLocation.Y;
			}
		}

		public override void SetState_Location(rt_basic.TLocation location)
		{
			rt_basic.TLocation currentLocation = GetState_Location();
			// Marking check status
			var defaultPlacement = IsDefaultCrossRefPosition();

			base.SetState_Location(location);

			if (defaultPlacement)
				CalculateCrossRefPosition();
			else
			{
				// As in MoveToXY, the cache shifts by the difference between the new and previous
				// anchor.
				autoCalculatedLocation.X += location.X - currentLocation.X;
				autoCalculatedLocation.Y += location.Y - currentLocation.Y;
			}
		}
	}
}
