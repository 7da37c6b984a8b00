/*
 * Reads one property of a schematic object, chosen by a TObjectAttribute value, and returns it as
 * an int or a string so callers can treat many object kinds through one flat lookup.
 * GetOrdinalAttribute and GetStringAttribute each switch on the attribute, then type-test the
 * IBasicContainer against the interfaces that expose that property and call the matching getter.
 * Booleans become 1 or 0, enums are cast to int, and justification, IEEE pin symbols and selected
 * polygon vertices go through private helpers that turn them into small indexes or coordinates. No
 * state is kept between calls, and the static methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SCHInterfaces;
using Rt_Schematic;
using rt_basic;

namespace Melnotro.Sch.DataModel.Utils
{
    /// <summary>
    /// Stateless helpers. Each public method takes an object and an attribute and fills an out
    /// value, so callers never need to know the object's concrete interface.
    /// </summary>
    public static class ExploreObjects
    {
        /// <summary>
        /// Maps the attribute to a getter on whichever interface the object implements and writes
        /// the result as an int. Every path that does not throw returns true. That includes
        /// attributes the object lacks and attributes the switch does not list, so true does not
        /// mean the value was found. Exceptions from the justification helpers, or from the
        /// underlying getters, reach the caller.
        /// </summary>
        public static bool GetOrdinalAttribute(IBasicContainer basicContainer, TObjectAttribute attribute, out int value)
        {
            // Zero is the result whenever no type test below matches. A caller cannot tell an
            // unsupported attribute from a real value of 0 or false.
            value = 0;
            // Within a case, the else-if chains are tested in order and the first interface the
            // object implements wins. Moving a branch changes the result for objects that
            // implement several of the tested interfaces.
            switch (attribute)
            {
                // The object id is read straight from IBasicContainer, so this case yields a value
                // for any object passed in.
                case TObjectAttribute.eObjectId:
                    value = (int)basicContainer.GetState_ObjectId();
                    break;

                // Color, area color, location, lock state, error kind and union index are all
                // taken from IGraphicalObject. Any object that is not graphical leaves 0.
                case TObjectAttribute.eColor:
                    if (basicContainer is IGraphicalObject hasColor)
                    {
                        value = (int)hasColor.GetState_Color();
                    }
                    break;
                // Text color has three unrelated sources. An object that is an IBasicEntry is read
                // as an entry even if it also implements ITextFrame or ISchPort.
                case TObjectAttribute.eTextColor:
                    if (basicContainer is IBasicEntry isBasicEntry)
                    {
                        value = (int)isBasicEntry.GetState_TextColor();
                    } else if (basicContainer is ITextFrame hasTextFrame)
                    {
                        value = (int)hasTextFrame.GetState_TextColor();
                    }
                    else if (basicContainer is ISchPort hasTextColor)
                    {
                        value = (int)hasTextColor.GetState_TextColor();
                    }

                    break;
                case TObjectAttribute.eAreaColor:
                    if (basicContainer is IGraphicalObject hasAreaColor)
                    {
                        value = (int)hasAreaColor.GetState_AreaColor();
                    }
                    break;
                // Location is split into separate X and Y attributes, so each call reads the whole
                // location and keeps one coordinate.
                case TObjectAttribute.eLocationX:
                    if (basicContainer is IGraphicalObject hasLocationX)
                    {
                        value = hasLocationX.GetState_Location().X;
                    }
                    break;
                case TObjectAttribute.eLocationY:
                    if (basicContainer is IGraphicalObject hasLocationY)
                    {
                        value = hasLocationY.GetState_Location().Y;
                    }
                    break;
                // Lines and rectangles store their corner directly. Entry containers have no
                // corner getter, so it is computed as location plus size: location X 100 and XSize
                // 50 give a corner X of 150.
                case TObjectAttribute.eCornerX:
                    if (basicContainer is ISchLine line)
                    {
                        value = line.GetState_Corner().X;
                    }
                    else if (basicContainer is IRectangle rect)
                    {
                        value = rect.GetState_Corner().X;
                    }
                    else if (basicContainer is IRectangularEntryContainer rectEntry)
                    {
                        value = rectEntry.GetState_Location().X + rectEntry.GetState_XSize();
                    }
                    break;

                // Mirrors the eCornerX case on the Y axis. For entry containers, location Y 200
                // and YSize 80 give a corner Y of 280.
                case TObjectAttribute.eCornerY:
                    if (basicContainer is ISchLine line2)
                    {
                        value = line2.GetState_Corner().Y;
                    }
                    else if (basicContainer is IRectangle rect)
                    {
                        value = rect.GetState_Corner().Y;
                    }
                    else if (basicContainer is IRectangularEntryContainer rectEntry)
                    {
                        value = rectEntry.GetState_Location().Y + rectEntry.GetState_YSize();
                    }
                    break;
                // AutoSize, XSize and YSize are read only from ports. XSize maps to the port's
                // width and YSize to its height.
                case TObjectAttribute.eAutoSize:
                    if (basicContainer is ISchPort hasAutoSize)
                    {
                        value = hasAutoSize.GetState_AutoSize() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.eXSize:
                    if (basicContainer is ISchPort hasXSize)
                    {
                        value = hasXSize.GetState_Width();
                    }
                    break;
                case TObjectAttribute.eYSize:
                    if (basicContainer is ISchPort hasYSize)
                    {
                        value = hasYSize.GetState_Height();
                    }
                    break;
                // These are two separate if statements, not an else-if chain. If an object
                // implements both IArc and IEllipse, the ellipse radius overwrites the arc radius.
                case TObjectAttribute.eRadius:
                    if (basicContainer is IArc arc)
                    {
                        value = arc.GetState_Radius();
                    }
                    if (basicContainer is IEllipse eli)
                    {
                        value = eli.GetState_Radius();
                    }
                    break;
                // Solid fill is checked on polygon, rectangle, ellipse, pie and sheet symbol in
                // that order, and the first match gives 1 or 0.
                case TObjectAttribute.eIsSolid:
                    if (basicContainer is IPolygon hasIsSolid)
                    {
                        value = hasIsSolid.GetState_IsSolid() ? 1 : 0;
                    }
                    else if (basicContainer is IRectangle hasIsSolid2)
                    {
                        value = hasIsSolid2.GetState_IsSolid() ? 1 : 0;
                    }
                    else if (basicContainer is IEllipse hasIsSolid3)
                    {
                        value = hasIsSolid3.GetState_IsSolid() ? 1 : 0;
                    }
                    else if (basicContainer is IPie hasIsSolid4)
                    {
                        value = hasIsSolid4.GetState_IsSolid() ? 1 : 0;
                    }
                    else if (basicContainer is ISchSheetSymbol hasIsSolid5)
                    {
                        value = hasIsSolid5.GetState_IsSolid() ? 1 : 0;
                    }
                    break;
                // Transparency is exposed only by polygon, rectangle and ellipse here. Other
                // filled shapes, such as pies, return 0.
                case TObjectAttribute.eTransparent:
                    if (basicContainer is IPolygon hasTransparent)
                    {
                        value = hasTransparent.GetState_Transparent() ? 1 : 0;
                    }
                    else if (basicContainer is IRectangle hasTransparent2)
                    {
                       value = hasTransparent2.GetState_Transparent() ? 1 : 0;
                    }
                    else if (basicContainer is IEllipse hasTransparent3)
                    {
                        value = hasTransparent3.GetState_Transparent() ? 1 : 0;
                    }
                    break;
                // Only ellipses and elliptical arcs carry a secondary radius. The ellipse test
                // runs first.
                case TObjectAttribute.eSecondaryRadius:
                    if (basicContainer is IEllipse hasSecondRadius)
                    {
                        value = hasSecondRadius.GetState_SecondaryRadius();
                    }
                    else if (basicContainer is IEllipticalArc hasSecondRadius2)
                    {
                        value = hasSecondRadius2.GetState_SecondaryRadius();
                    }
                    break;

                // A polyline-based object is read first, then a blanket, then a line. The enum is
                // returned as its integer value.
                case TObjectAttribute.eLineStyle:
                    if (basicContainer is IBasicPolyline hasLineStyle)
                    {
                        value = (int)hasLineStyle.GetState_LineStyle();
                    }
                    else if (basicContainer is ISchBlanket hasLineStyle2)
                    {
                        value = (int)hasLineStyle2.GetState_LineStyle();
                    }
                    else if (basicContainer is ISchLine hasLineStyle3)
                    {
                        value = (int)hasLineStyle3.GetState_LineStyle();
                    }
                    break;
                // The start shape, end shape and shape size of line ends are read only from
                // IPolyline.
                case TObjectAttribute.eStartLineShape:
                    if (basicContainer is IPolyline hasStartLineShape)
                    {
                        value = (int)hasStartLineShape.GetState_StartLineShape();
                    }
                    break;
                case TObjectAttribute.eEndLineShape:
                    if (basicContainer is IPolyline hasEndLineShape)
                    {
                        value = (int)hasEndLineShape.GetState_EndLineShape();
                    }
                    break;
                case TObjectAttribute.eLineShapeSize:
                    if (basicContainer is IPolyline hasLineShapeSize)
                    {
                        value = (int)hasLineShapeSize.GetState_LineShapeSize();
                    }
                    break;
                // Despite the case name, the hidden flag is also read from parameters, pins, sheet
                // file names and sheet names, in that order of precedence.
                case TObjectAttribute.eHarnessConnTypeIsHidden:
                    if (basicContainer is IHarnessConnectorType hasIsHidden)
                    {
                        value = hasIsHidden.GetState_IsHidden() ? 1 : 0;
                    }
                    else if (basicContainer is ISchParameter hasIsHidden2)
                    {
                        value = hasIsHidden2.GetState_IsHidden() ? 1 : 0;
                    }
                    else if (basicContainer is ISchPin hasIsHidden3)
                    {
                        value = hasIsHidden3.GetState_IsHidden() ? 1 : 0;
                    }
                    else if (basicContainer is ISheetFileName hasIsHidden4)
                    {
                        value = hasIsHidden4.GetState_IsHidden() ? 1 : 0;
                    }
                    else if (basicContainer is ISheetName hasIsHidden5)
                    {
                        value = hasIsHidden5.GetState_IsHidden() ? 1 : 0;
                    }
                    break;
                // INoERC exposes orientation through GetOrientation rather than a GetState_
                // getter. All six sources are cast to int the same way.
                case TObjectAttribute.eOrientation:
                    if (basicContainer is ILabel hasLabelOrientation)
                    {
                        value = (int)hasLabelOrientation.GetState_Orientation();
                    }
                    else if (basicContainer is INoERC hasNoRecOrientation)
                    {
                        value = (int)hasNoRecOrientation.GetOrientation();
                    }
                    else if (basicContainer is IParameterSet hasOrientation)
                    {
                        value = (int)hasOrientation.GetState_Orientation();
                    }
                    else if (basicContainer is ISchPin hasOrientation2)
                    {
                        value = (int)hasOrientation2.GetState_Orientation();
                    }
                    else if (basicContainer is ISchComponent hasOrientation3)
                    {
                        value = (int)hasOrientation3.GetState_Orientation();
                    }
                    else if (basicContainer is ISymbol hasOrientation4)
                    {
                        value = (int)hasOrientation4.GetState_Orientation();
                    }
                    break;

                // Labels store one combined justification. The helper keeps only the horizontal
                // part as 0, 1 or 2. Any justification value outside the nine handled ones throws
                // out of this method.
                case TObjectAttribute.eJustificationH:
                    if (basicContainer is ILabel hasLabelAlignH)
                    {
                        value = GetValueFromHorizontalJustification(hasLabelAlignH.GetState_Justification());
                    }
                    break;
                // Same combined justification as above, reduced to its vertical part: bottom 0,
                // middle 1, top 2.
                case TObjectAttribute.eJustificationV:
                    if (basicContainer is ILabel hasLabelAlignV)
                    {
                        value = GetValueFromVerticalJustification(hasLabelAlignV.GetState_Justification());
                    }
                    break;
                // The horizontal and vertical text anchors share the same four sources, checked in
                // the same order.
                case TObjectAttribute.eTextHorzAnchor:
                    if (basicContainer is IHarnessConnectorType hasTextHorzAnchor)
                    {
                        value = (int)hasTextHorzAnchor.GetState_TextHorzAnchor();
                    }
                    else if (basicContainer is ISchParameter hasTextHorzAnchor2)
                    {
                        value = (int)hasTextHorzAnchor2.GetState_TextHorzAnchor();
                    }
                    else if (basicContainer is ISheetFileName hasTextHorzAnchor3)
                    {
                        value = (int)hasTextHorzAnchor3.GetState_TextHorzAnchor();
                    }
                    else if (basicContainer is ISheetName hasTextHorzAnchor4)
                    {
                        value = (int)hasTextHorzAnchor4.GetState_TextHorzAnchor();
                    }
                    break;
                case TObjectAttribute.eTextVertAnchor:
                    if (basicContainer is IHarnessConnectorType hasTextVertAnchor)
                    {
                        value = (int)hasTextVertAnchor.GetState_TextVertAnchor();
                    }
                    else if (basicContainer is ISchParameter hasTextVertAnchor2)
                    {
                        value = (int)hasTextVertAnchor2.GetState_TextVertAnchor();
                    }
                    else if (basicContainer is ISheetFileName hasTextVertAnchor3)
                    {
                        value = (int)hasTextVertAnchor3.GetState_TextVertAnchor();
                    }
                    else if (basicContainer is ISheetName hasTextVertAnchor4)
                    {
                        value = (int)hasTextVertAnchor4.GetState_TextVertAnchor();
                    }
                    break;
                // Text frames are tested before ports, so an object implementing both reports the
                // text frame's alignment.
                case TObjectAttribute.eTextAlign:
                    if (basicContainer is ITextFrame hasTextFrameAlignment)
                    {
                        value = (int)hasTextFrameAlignment.GetState_Alignment();
                    }
                    else if (basicContainer is ISchPort hasPortNameAlignment)
                    {
                        value = (int)hasPortNameAlignment.GetState_Alignment();
                    }
                    break;
                // Rectangles, entry containers and pies report their line width as the border
                // width, while ports use their own border width getter.
                case TObjectAttribute.eBorderWidth:
                    if (basicContainer is IRectangle hasBorderWidth)
                    {
                        value = (int)hasBorderWidth.GetState_LineWidth();
                    }
                    else if (basicContainer is IRectangularEntryContainer hasBorderWidth2)
                    {
                        value = (int)hasBorderWidth2.GetState_LineWidth();
                    }
                    else if (basicContainer is IPie hasBorderWidth3)
                    {
                        value = (int)hasBorderWidth3.GetState_LineWidth();
                    }
                    else if (basicContainer is ISchPort hasBorderWidth4)
                    {
                        value = (int)hasBorderWidth4.GetState_BorderWidth();
                    }
                    break;
                // Line width comes from arcs, polygons, lines, ellipses and symbols. Rectangles
                // are handled under eBorderWidth instead.
                case TObjectAttribute.eLineWidth:
                    if (basicContainer is IArc hasLineWidth)
                    {
                        value = (int)hasLineWidth.GetState_LineWidth();
                    }
                    else if (basicContainer is IPolygon hasLineWidth2)
                    {
                        value = (int)hasLineWidth2.GetState_LineWidth();
                    }
                    else if (basicContainer is ISchLine hasLineWidth3)
                    {
                        value = (int)hasLineWidth3.GetState_LineWidth();
                    }
                    else if (basicContainer is IEllipse hasLineWidth4)
                    {
                        value = (int)hasLineWidth4.GetState_LineWidth();
                    }
                    else if (basicContainer is ISymbol hasLineWidth5)
                    {
                        value = (int)hasLineWidth5.GetState_LineWidth();
                    }
                    break;
                case TObjectAttribute.eJunctionSize:
                    if (basicContainer is IJunction hasJunctionSize)
                    {
                        value = (int)hasJunctionSize.GetState_Size();
                    }
                    break;

                // GraphicallyLocked is read only from IGraphicalObject, so non-graphical
                // containers report 0 even if they could be locked some other way.
                case TObjectAttribute.eGraphicallyLocked:
                    if (basicContainer is IGraphicalObject hasGraphicallyLocked)
                    {
                        value = hasGraphicallyLocked.GetState_GraphicallyLocked() ? 1 : 0;
                    }
                    break;

                // Like eObjectId, accessibility is on IBasicContainer itself, so every object
                // yields 1 or 0 here.
                case TObjectAttribute.eIsAccessible:
                    value = basicContainer.GetState_IsAccessible() ? 1 : 0;
                    break;
                // Only parameters and pins are checked for the show-name flag. The parameter test
                // runs first.
                case TObjectAttribute.eShowName:
                    if (basicContainer is ISchParameter hasShowName)
                    {
                        value = hasShowName.GetState_ShowName() ? 1 : 0;
                    }
                    else if (basicContainer is ISchPin hasShowName1)
                    {
                        value = hasShowName1.GetState_ShowName() ? 1 : 0;
                    }
                    break;
                // Labels, components and symbols can report mirroring. The order matters only for
                // an object implementing more than one of them.
                case TObjectAttribute.eIsMirrored:
                    if (basicContainer is ILabel hasIsMirrored)
                    {
                        value = hasIsMirrored.GetState_IsMirrored() ? 1 : 0;
                    }
                    else if (basicContainer is ISchComponent hasIsMirrored1)
                    {
                        value = hasIsMirrored1.GetState_IsMirrored() ? 1 : 0;
                    }
                    else if (basicContainer is ISymbol hasIsMirrored2)
                    {
                        value = hasIsMirrored2.GetState_IsMirrored() ? 1 : 0;
                    }
                    break;
                // The designator lock, part id lock and pin mobility flags are all component-only
                // booleans encoded as 1 or 0.
                case TObjectAttribute.eDesignatorLocked:
                    if (basicContainer is ISchComponent hasDesignatorLocked)
                    {
                        value = hasDesignatorLocked.GetState_DesignatorLocked() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.ePartIdLocked:
                    if (basicContainer is ISchComponent hasPartIdLocked)
                    {
                        value = hasPartIdLocked.GetState_PartIdLocked() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.ePinsMoveable:
                    if (basicContainer is ISchComponent hasPinsMoveable)
                    {
                        value = hasPinsMoveable.GetState_PinsMoveable() ? 1 : 0;
                    }
                    break;
                // The keep-aspect and embed-image flags are read only from images.
                case TObjectAttribute.eKeepAspect:
                    if (basicContainer is ISchImage hasKeepAspect)
                    {
                        value = hasKeepAspect.GetState_KeepAspect() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.eEmbedImage:
                    if (basicContainer is ISchImage hasEmbedImage)
                    {
                        value = hasEmbedImage.GetState_EmbedImage() ? 1 : 0;
                    }
                    break;
                // The parameter type enum and the library and database sync flags are read only
                // from ISchParameter.
                case TObjectAttribute.eParamType:
                    if (basicContainer is ISchParameter hasParamType)
                    {
                        value = (int)hasParamType.GetState_ParamType();
                    }
                    break;
                case TObjectAttribute.eAllowLibSync:
                    if (basicContainer is ISchParameter hasAllowLibSync)
                    {
                        value = hasAllowLibSync.GetState_AllowLibrarySynchronize() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.eAllowDBSync:
                    if (basicContainer is ISchParameter hasAllowDBSync)
                    {
                        value = hasAllowDBSync.GetState_AllowDatabaseSynchronize() ? 1 : 0;
                    }
                    break;
                // Auto-position is supported on six interfaces. A designator is tested first, then
                // harness connector type, parameter, pin text, sheet file name and sheet name.
                case TObjectAttribute.eAutoPosition:
                    if (basicContainer is IDesignator hasAutoPosition)
                    {
                        value = hasAutoPosition.GetState_Autoposition() ? 1 : 0;
                    }
                    else if (basicContainer is IHarnessConnectorType hasAutoPosition2)
                    {
                        value = hasAutoPosition2.GetState_Autoposition() ? 1 : 0;
                    }
                    else if (basicContainer is ISchParameter hasAutoPosition3)
                    {
                        value = hasAutoPosition3.GetState_Autoposition() ? 1 : 0;
                    }
                    else if (basicContainer is ISchPinText hasAutoPosition4)
                    {
                        value = hasAutoPosition4.GetState_Autoposition() ? 1 : 0;
                    }
                    else if (basicContainer is ISheetFileName hasAutoPosition5)
                    {
                        value = hasAutoPosition5.GetState_Autoposition() ? 1 : 0;
                    }
                    else if (basicContainer is ISheetName hasAutoPosition6)
                    {
                        value = hasAutoPosition6.GetState_Autoposition() ? 1 : 0;
                    }
                    break;

                // Pin width uses the pin's own width getter, separate from the port width read
                // under eXSize.
                case TObjectAttribute.ePinWidth:
                    if (basicContainer is ISchPin hasPinWidth)
                    {
                        value = hasPinWidth.GetState_Width();
                    }
                    break;
                // The electrical attribute returns the pin's formal type, while
                // ePinConglomerateElectrical further down returns its electrical getter. Both are
                // cast enums.
                case TObjectAttribute.eElectrical:
                    if (basicContainer is ISchPin hasElectrical)
                    {
                        value = (int)hasElectrical.GetState_FormalType();
                    }
                    break;

                case TObjectAttribute.eShowDesignator:
                    if (basicContainer is ISchPin hasShowDesignator)
                    {
                        value = hasShowDesignator.GetState_ShowDesignator() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.ePinConglomerateElectrical:
                    if (basicContainer is ISchPin hasPinConglomerateElectrical)
                    {
                        value = (int)hasPinConglomerateElectrical.GetState_Electrical();
                    }
                    break;
                case TObjectAttribute.ePinLength:
                    if (basicContainer is ISchPin hasPinLength)
                    {
                        value = hasPinLength.GetState_PinLength();
                    }
                    break;
                // Each of the four pin symbol slots is turned into its position within the slot's
                // own allowed set, not the raw enum value. A position means something only
                // together with the matching set in RtSchematicExt.
                case TObjectAttribute.ePinSymbolInner:
                    if (basicContainer is ISchPin hasPinSymbolInner)
                    {
                        value = GetValueFromIeeeSymbol(hasPinSymbolInner.GetState_Symbol_Inner(), RtSchematicExt.IeeeSymbolsInner);
                    }
                    break;
                case TObjectAttribute.ePinSymbolOuter:
                    if (basicContainer is ISchPin hasPinSymbolOuter)
                    {
                        value = GetValueFromIeeeSymbol(hasPinSymbolOuter.GetState_Symbol_Outer(), RtSchematicExt.IeeeSymbolsOuter);
                    }
                    break;
                case TObjectAttribute.ePinSymbolInnerEdge:
                    if (basicContainer is ISchPin hasPinSymbolInnerEdge)
                    {
                        value = GetValueFromIeeeSymbol(hasPinSymbolInnerEdge.GetState_Symbol_InnerEdge(), RtSchematicExt.IeeeSymbolsInnerEdge);
                    }
                    break;
                case TObjectAttribute.ePinSymbolOuterEdge:
                    if (basicContainer is ISchPin hasPinSymbolOuterEdge)
                    {
                        value = GetValueFromIeeeSymbol(hasPinSymbolOuterEdge.GetState_Symbol_OuterEdge(), RtSchematicExt.IeeeSymbolsOuterEdge);
                    }
                    break;
                // The pin name position mode, margin, relative rotation, rotation anchor, font
                // mode and custom color follow. Each is one ISchPin getter cast or copied to int.
                case TObjectAttribute.ePinNamePositionMode:
                    if (basicContainer is ISchPin hasPinNamePositionMode)
                    {
                        value = (int)hasPinNamePositionMode.GetState_Name_PositionMode();
                    }
                    break;
                case TObjectAttribute.ePinNameMargin:
                    if (basicContainer is ISchPin hasPinNameMargin)
                    {
                        value = hasPinNameMargin.GetState_Name_CustomPosition_Margin();
                    }
                    break;
                case TObjectAttribute.ePinNameRotation:
                    if (basicContainer is ISchPin hasPinNameRotation)
                    {
                        value = (int)hasPinNameRotation.GetState_Name_CustomPosition_RotationRelative();
                    }
                    break;
                case TObjectAttribute.ePinNameRotationAnchor:
                    if (basicContainer is ISchPin hasPinNameRotationAnchor)
                    {
                        value = (int)hasPinNameRotationAnchor.GetState_Name_CustomPosition_RotationAnchor();
                    }
                    break;
                case TObjectAttribute.ePinNameFontMode:
                    if (basicContainer is ISchPin hasPinNameFontMode)
                    {
                        value = (int)hasPinNameFontMode.GetState_Name_FontMode();
                    }
                    break;
                case TObjectAttribute.ePinNameColor:
                    if (basicContainer is ISchPin hasPinNameColor)
                    {
                        value = (int)hasPinNameColor.GetState_Name_CustomColor();
                    }
                    break;

                // Designator settings mirror the pin name block above, using the Designator_
                // getters instead of the Name_ ones.
                case TObjectAttribute.ePinDesignatorPositionMode:
                    if (basicContainer is ISchPin hasPinDesignatorPositionMode)
                    {
                        value = (int)hasPinDesignatorPositionMode.GetState_Designator_PositionMode();
                    }
                    break;
                case TObjectAttribute.ePinDesignatorMargin:
                    if (basicContainer is ISchPin hasPinDesignatorMargin)
                    {
                        value = hasPinDesignatorMargin.GetState_Designator_CustomPosition_Margin();
                    }
                    break;
                case TObjectAttribute.ePinDesignatorRotation:
                    if (basicContainer is ISchPin hasPinDesignatorRotation)
                    {
                        value = (int)hasPinDesignatorRotation.GetState_Designator_CustomPosition_RotationRelative();
                    }
                    break;
                case TObjectAttribute.ePinDesignatorRotationAnchor:
                    if (basicContainer is ISchPin hasPinDesignatorRotationAnchor)
                    {
                        value = (int)hasPinDesignatorRotationAnchor.GetState_Designator_CustomPosition_RotationAnchor();
                    }
                    break;
                case TObjectAttribute.ePinDesignatorFontMode:
                    if (basicContainer is ISchPin hasPinDesignatorFontMode)
                    {
                        value = (int)hasPinDesignatorFontMode.GetState_Designator_FontMode();
                    }
                    break;
                case TObjectAttribute.ePinDesignatorColor:
                    if (basicContainer is ISchPin hasPinDesignatorColor)
                    {
                        value = (int)hasPinDesignatorColor.GetState_Designator_CustomColor();
                    }
                    break;


                // Ports and sheet entries share the style attribute and are tested in that order.
                // The variable names swap style and IO type, but each branch calls the getter
                // named in its case.
                case TObjectAttribute.ePortStyle:
                    if (basicContainer is ISchPort hasPortStyle)
                    {
                        value = (int)hasPortStyle.GetState_Style();
                    }
                    else if (basicContainer is ISchSheetEntry hasSheetEntryHarnessType)
                    {
                        value = (int)hasSheetEntryHarnessType.GetState_Style();
                    }
                    break;
                // The harness type attribute reads the IO type getter from a port, or failing that
                // from a sheet entry.
                case TObjectAttribute.ePortHarnessType:
                    if (basicContainer is ISchPort hasPortHarnessType)
                    {
                        value = (int)hasPortHarnessType.GetState_IOType();
                    }
                    else if (basicContainer is ISchSheetEntry hasSheetEntryStyle)
                    {
                        value = (int)hasSheetEntryStyle.GetState_IOType();
                    }
                    break;
                // Power objects have their own style enum and show-net-name flag, separate from
                // port style.
                case TObjectAttribute.ePowerPortStyle:
                    if (basicContainer is ISchPowerObject hasPowerPortStyle)
                    {
                        value = (int)hasPowerPortStyle.GetState_Style();
                    }
                    break;
                case TObjectAttribute.ePowerPortShowNetName:
                    if (basicContainer is ISchPowerObject hasPowerShowNetNamePortStyle)
                    {
                        value = hasPowerShowNetNamePortStyle.GetState_ShowNetName() ? 1 : 0;
                    }
                    break;
                // The cross-sheet connector exposes its style through GetCrossSheetConnectorStyle
                // rather than a GetState_ getter.
                case TObjectAttribute.eCrossSheetConnectorStyle:
                    if (basicContainer is ICrossSheetConnector hasPowerShowCrossStyle)
                    {
                        value = (int)hasPowerShowCrossStyle.GetCrossSheetConnectorStyle();
                    }
                    break;
                // The X and Y corner radii are read only from round rectangles. Plain rectangles
                // leave 0.
                case TObjectAttribute.eRoundRectangleCornerXRadius:
                    if (basicContainer is IRoundRectangle hasRoundRectangleCornerXRadius)
                    {
                        value = hasRoundRectangleCornerXRadius.GetState_CornerXRadius();
                    }
                    break;
                case TObjectAttribute.eRoundRectangleCornerYRadius:
                    if (basicContainer is IRoundRectangle hasRoundRectangleCornerYRadius)
                    {
                        value = hasRoundRectangleCornerYRadius.GetState_CornerYRadius();
                    }
                    break;
                // The display mode and current part id are returned as the component stores them,
                // with no cast.
                case TObjectAttribute.eComponentDisplayMode:
                    if (basicContainer is ISchComponent hasComponentDisplayMode)
                    {
                        value = hasComponentDisplayMode.GetState_DisplayMode();
                    }
                    break;
                case TObjectAttribute.eComponentCurrentPartId:
                    if (basicContainer is ISchComponent hasComponentCurrentPart)
                    {
                        value = hasComponentCurrentPart.GetState_CurrentPartID();
                    }
                    break;
                case TObjectAttribute.eComponentKind:
                    if (basicContainer is ISchComponent hasComponentKind)
                    {
                        value = (int)hasComponentKind.GetState_ComponentKind();
                    }
                    break;
                // The show-hidden-parameters attribute is read from the component's
                // show-hidden-fields flag. Sheet symbols are also accepted.
                case TObjectAttribute.eComponentShowHiddenParameters:
                    if (basicContainer is ISchComponent hasComponentShowHiddenParameters)
                    {
                        value = hasComponentShowHiddenParameters.GetState_ShowHiddenFields() ? 1 : 0;
                    }
                    else if (basicContainer is ISchSheetSymbol hasComponentShowHiddenParameters2)
                    {
                        value = hasComponentShowHiddenParameters2.GetState_ShowHiddenFields() ? 1 : 0;
                    }
                    break;
                // The component's show-hidden-pins flag, encoded as 1 or 0.
                case TObjectAttribute.eComponentShowHiddenPinds:
                    if (basicContainer is ISchComponent hasComponentShowHiddenPinds)
                    {
                        value = hasComponentShowHiddenPinds.GetState_ShowHiddenPins() ? 1 : 0;
                    }
                    break;
                // The component's designator object is fetched and its hidden flag inverted: a
                // hidden designator gives 0 and a visible one gives 1.
                case TObjectAttribute.eComponentShowDesignator:
                    if (basicContainer is ISchComponent hasComponentShowDesignator)
                    {
                        value = hasComponentShowDesignator.GetState_Designator().GetState_IsHidden() ? 0 : 1;
                    }
                    break;
                // The side enum and distance from top are read from IBasicEntry.
                case TObjectAttribute.eEntrySide:
                    if (basicContainer is IBasicEntry hasEntrySide)
                    {
                        value = (int)hasEntrySide.GetState_Side();
                    }
                    break;
                case TObjectAttribute.eEntryDistanceFromTop:
                    if (basicContainer is IBasicEntry hasEntryDistance)
                    {
                        value = hasEntryDistance.GetState_DistanceFromTop();
                    }
                    break;
                // The symbol kind is cast from its enum, and the scale factor is copied as is.
                case TObjectAttribute.eSymbolSymbol:
                    if (basicContainer is ISymbol hasSymbol)
                    {
                        value = (int)hasSymbol.GetState_Symbol();
                    }
                    break;
                case TObjectAttribute.eSymbolSymbolScaleFactor:
                    if (basicContainer is ISymbol hasScaleFactor)
                    {
                        value = hasScaleFactor.GetState_ScaleFactor();
                    }
                    break;
                // The word wrap flag is read only from text frames.
                case TObjectAttribute.eTextFrameWordWrap:
                    if (basicContainer is ITextFrame hasWordWrap)
                    {
                        value = hasWordWrap.GetState_WordWrap() ? 1 : 0;
                    }
                    break;
                // Two independent if statements. An image reports its solid flag as the border
                // flag. If the object is also a text frame, the text frame's show-border value
                // overwrites it.
                case TObjectAttribute.eTextFrameShowBorder:
                    if (basicContainer is ISchImage hasShowBorder2)
                    {
                        value = hasShowBorder2.GetState_IsSolid() ? 1 : 0;
                    }
                    if (basicContainer is ITextFrame hasShowBorder)
                    {
                        value = hasShowBorder.GetState_ShowBorder() ? 1 : 0;
                    }
                    break;
                // Text frame clip-to-rectangle flag, encoded as 1 or 0.
                case TObjectAttribute.eTextFrameClipToRect:
                    if (basicContainer is ITextFrame hasClipToRect)
                    {
                        value = (hasClipToRect.GetState_ClipToRect() ? 1 : 0);
                    }
                    break;
                // The collapsed flag is checked on collapsible polygon, collapsible rectangle and
                // note, in that order.
                case TObjectAttribute.eCollapsed:
                    if (basicContainer is ICollapsiblePolygon hasCollapsed)
                    {
                        value = hasCollapsed.GetState_Collapsed() ? 1 : 0;
                    }
                    else if (basicContainer is ICollapsibleRectangle hasCollapsed2)
                    {
                        value = hasCollapsed2.GetState_Collapsed() ? 1 : 0;
                    }
                    else if (basicContainer is INote hasCollapsed3)
                    {
                        value = hasCollapsed3.GetState_Collapsed() ? 1 : 0;
                    }
                    break;
                // The error kind comes from IGraphicalObject and is cast to int.
                case TObjectAttribute.eErrorKind:
                    if (basicContainer is IGraphicalObject hasErrorKind)
                    {
                        value = (int)hasErrorKind.GetState_ErrorKind();
                    }
                    break;
                // The selected vertex coordinates go through GetSelectedVertex, which returns
                // (-100000, -100000) when the polygon's selected index is 0. So X and Y both read
                // -100000 in that case.
                case TObjectAttribute.eSelectedVertexX:
                    if (basicContainer is IPolygon hasSelectedVertexX)
                    {
                        value = GetSelectedVertex(hasSelectedVertexX).X;
                    }
                    break;
                case TObjectAttribute.eSelectedVertexY:
                    if (basicContainer is IPolygon hasSelectedVertexY)
                    {
                        value = GetSelectedVertex(hasSelectedVertexY).Y;
                    }
                    break;
                // The second selected vertex needs both selection indexes to be nonzero. Otherwise
                // both coordinates read -100000.
                case TObjectAttribute.eSelectedVertexX2:
                    if (basicContainer is IPolygon hasSelectedVertexX2)
                    {
                        value = GetSelectedVertex2(hasSelectedVertexX2).X;
                    }
                    break;
                case TObjectAttribute.eSelectedVertexY2:
                    if (basicContainer is IPolygon hasSelectedVertexY2)
                    {
                        value = GetSelectedVertex2(hasSelectedVertexY2).Y;
                    }
                    break;
                // The union index of the graphical object is returned under the owner-union
                // attribute.
                case TObjectAttribute.eOwnerUnionId:
                    if (basicContainer is IGraphicalObject hasOwnerUnionId)
                    {
                        value = hasOwnerUnionId.GetState_UnionIndex();
                    }
                    break;
                // Component flags for using the library name or the database table name, encoded
                // as 1 or 0.
                case TObjectAttribute.eComponentUseLibName:
                    if (basicContainer is ISchComponent hasComponentUseLibName)
                    {
                        value = hasComponentUseLibName.GetState_UseLibraryName() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.eComponentUseDatabaseName:
                    if (basicContainer is ISchComponent hasComponentUseDatabaseName)
                    {
                        value = hasComponentUseDatabaseName.GetState_UseDBTableName() ? 1 : 0;
                    }
                    break;
                // The harness connector's primary connection position, side enum and
                // hide-connector-type flag follow.
                case TObjectAttribute.eHarnessPrimaryConnectionPosition:
                    if (basicContainer is ISchHarnessConnector hasHarnessPrimaryConnectionPosition)
                    {
                        value = hasHarnessPrimaryConnectionPosition.GetState_PrimaryConnectionPosition();
                    }
                    break;
                case TObjectAttribute.eHarnessSide:
                    if (basicContainer is ISchHarnessConnector hasHarnessKind)
                    {
                        value = (int)hasHarnessKind.GetState_Side();
                    }
                    break;
                case TObjectAttribute.eHarnessHideHarnessConnectorType:
                    if (basicContainer is ISchHarnessConnector hasHarnessHideHarnessConnectorType)
                    {
                        value = hasHarnessHideHarnessConnectorType.GetState_HideHarnessConnectorType() ? 1 : 0;
                    }
                    break;
                // The text style is read from IBasicEntry, so any entry type answers, not only
                // harness entries.
                case TObjectAttribute.eHarnessTextStyle:
                    if (basicContainer is IBasicEntry hasHarnessTextStyle)
                    {
                        value = (int)hasHarnessTextStyle.GetState_TextStyle();
                    }
                    break;
                // The arrow kind enum is read from sheet entries only.
                case TObjectAttribute.eSheetEntryArrowKind:
                    if (basicContainer is ISchSheetEntry hasSheetEntryArrowKind)
                    {
                        value = (int)hasSheetEntryArrowKind.GetState_ArrowKind();
                    }
                    break;
                // The parameter set style enum, cast to int.
                case TObjectAttribute.eParameterSetStyle:
                    if (basicContainer is IParameterSet hasParameterSetStyle)
                    {
                        value = (int)hasParameterSetStyle.GetState_Style();
                    }
                    break;
                // The three directive attributes read INoERC through plain Get methods:
                // suppress-all and active as 1 or 0, and the symbol as an int.
                case TObjectAttribute.eDirectiveSuppressAll:
                    if (basicContainer is INoERC hasSuppressAll)
                    {
                        value = hasSuppressAll.GetSuppressAll() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.eDirectiveActive:
                    if (basicContainer is INoERC hasActive)
                    {
                        value = hasActive.GetIsActive() ? 1 : 0;
                    }
                    break;
                case TObjectAttribute.eDirectiveSymbol:
                    if (basicContainer is INoERC hasSymbol2)
                    {
                        value = (int)hasSymbol2.GetSymbol();
                    }
                    break;
                // Pin symbol line width and package length close the pin-only attributes.
                case TObjectAttribute.ePinSymbolLineWidth:
                    if (basicContainer is ISchPin hasLineWidthPin)
                    {
                        value = (int)hasLineWidthPin.GetState_Symbol_LineWidth();
                    }
                    break;
                case TObjectAttribute.ePinPackageLength:
                    if (basicContainer is ISchPin hasPinPackageLength)
                    {
                        value = hasPinPackageLength.GetState_PinPackageLength();
                    }
                    break;
            }

            // Reached for every attribute, handled or not, so the return value carries no
            // information beyond the call not having thrown.
            return true;
        }

        /// <summary>
        /// Unlike GetOrdinalAttribute, this method returns false for any attribute it does not
        /// handle, leaving value as the empty string. Callers can use that to fall back to the
        /// ordinal lookup.
        /// </summary>
        public static bool GetStringAttribute(IBasicContainer basicContainer, TObjectAttribute attribute, out string value)
        {
            // The empty string is also the result when a handled attribute finds no data, for
            // example an object with no owner document.
            value = string.Empty;
            switch (attribute)
            {
                case TObjectAttribute.eObjectIdString:
                    // The object id enum is cast to int and used as an index into
                    // RtSchematicExt.GetStateStringObjectId to get its display text.
                    value = RtSchematicExt.GetStateStringObjectId[(int)basicContainer.GetState_ObjectId()];
                    break;
                case TObjectAttribute.eDocumentName:
                    // The null-conditional call yields null when the object has no owner document.
                    // In that case value stays empty.
                    string documentPath = basicContainer.GetOwnerDocumentExt()?.GetState_DocumentName();
                    if (!string.IsNullOrEmpty(documentPath))
                    {
                        // Only the file name is kept: a stored path of C:\designs\main.sch yields
                        // main.sch.
                        value = System.IO.Path.GetFileName(documentPath);
                    }
                    break;
                // The name is read only when the object is an ISchParameter. Any other object
                // returns true with an empty string.
                case TObjectAttribute.ePinName:
                    if (basicContainer is ISchParameter hasPinoName)
                    {
                        value = hasPinoName.GetState_Name();
                    }
                    break;
                default:
                    return false;
            }
            
            return true;
        }

        /// <summary>
        /// Returns the vertex at the polygon's selected index. An index of 0 is never passed to
        /// GetState_Vertex; the fixed point (-100000, -100000) is returned instead.
        /// </summary>
        private static TLocation GetSelectedVertex(IPolygon polygon)
        {
            int index = polygon.GetState_SelectedVertexIndex();
            if(index == 0)
            {
                return new TLocation()
                {
                    X = -100000,
                    Y = -100000
                };
            }
            
            return polygon.GetState_Vertex(index);
        }

        /// <summary>
        /// Both selection indexes are read, and the vertex is taken from the second one. An index
        /// of 0 in either gives the fixed point (-100000, -100000), so a second vertex is reported
        /// only when both indexes are nonzero.
        /// </summary>
        private static TLocation GetSelectedVertex2(IPolygon polygon)
        {
            int index1 = polygon.GetState_SelectedVertexIndex();
            int index2 = polygon.GetState_SelectedVertexIndex2();
            if (index1 == 0 || index2 == 0)
            {
                return new TLocation()
                {
                    X = -100000,
                    Y = -100000
                };
            }

            return polygon.GetState_Vertex(index2);
        }

        /// <summary>
        /// Collapses the nine combined justifications to their column, ignoring the row: any Left
        /// gives 0, any Center gives 1 and any Right gives 2. TopCenter, for example, yields 1.
        /// </summary>
        private static int GetValueFromHorizontalJustification(TTextJustification justification)
        {
            switch(justification)
            {
                case TTextJustification.eTextJustify_BottomLeft:
                case TTextJustification.eTextJustify_MiddleLeft:
                case TTextJustification.eTextJustify_TopLeft:
                    return 0;

                case TTextJustification.eTextJustify_BottomCenter:
                case TTextJustification.eTextJustify_MiddleCenter:
                case TTextJustification.eTextJustify_TopCenter:
                    return 1;

                case TTextJustification.eTextJustify_BottomRight:
                case TTextJustification.eTextJustify_MiddleRight:
                case TTextJustification.eTextJustify_TopRight:
                    return 2;

                // Reached only for enum values outside the nine listed. The exception propagates
                // out through GetOrdinalAttribute.
                default:
                    throw new ArgumentOutOfRangeException($"Unhandled value for text justification: {justification}");
            }
        }

        /// <summary>
        /// Collapses the nine combined justifications to their row, ignoring the column: Bottom
        /// gives 0, Middle gives 1 and Top gives 2. TopCenter, for example, yields 2.
        /// </summary>
        private static int GetValueFromVerticalJustification(TTextJustification justification)
        {
            switch (justification)
            {
                case TTextJustification.eTextJustify_BottomLeft:
                case TTextJustification.eTextJustify_BottomCenter:
                case TTextJustification.eTextJustify_BottomRight:
                    return 0;

                case TTextJustification.eTextJustify_MiddleLeft:
                case TTextJustification.eTextJustify_MiddleCenter:
                case TTextJustification.eTextJustify_MiddleRight:
                    return 1;

                case TTextJustification.eTextJustify_TopLeft:
                case TTextJustification.eTextJustify_TopCenter:
                case TTextJustification.eTextJustify_TopRight:
                    return 2;

                // Same as the horizontal helper: any value beyond the nine listed throws to the
                // caller.
                default:
                    throw new ArgumentOutOfRangeException($"Unhandled value for text justification: {justification}");
            }
        }

        /// <summary>
        /// Returns the zero-based position of ieeeSymbol among the enum values that are in
        /// symbolFilter, in Enum.GetValues order. With values A, B, C, D and filter {B, D}, B gives
        /// 0 and D gives 1. A symbol not in the filter also gives 0, the same as the first member.
        /// </summary>
        private static int GetValueFromIeeeSymbol(TIeeeSymbol ieeeSymbol, HashSet<TIeeeSymbol> symbolFilter)
        {
            // The index starts at -1 so the first filtered value found becomes position 0.
            int index = -1;
            int result = 0;
            // Enum.GetValues lists values sorted by their underlying numeric value, so positions
            // follow numeric order, not the order of the filter set.
            var ieeeSymbols = Enum.GetValues(typeof(TIeeeSymbol));
            foreach(TIeeeSymbol tieeeSymbol in ieeeSymbols)
            {
                // Only filtered values advance the counter. Unfiltered values in between do not
                // shift the positions.
                if (symbolFilter.Contains(tieeeSymbol))
                {
                    index++;
                    // Find index
                    if (tieeeSymbol == ieeeSymbol)
                    {
                        result = index;
                    }
                }
            }

            // The loop does not stop early, so the whole enum is scanned even after a match.
            return result;
        }
    }
}
