/*
 * Defines, for each kind of schematic object, which TObjectAttribute values it carries. Each kind
 * gets a public static read-only HashSet, and one positional array maps an index to one of these
 * sets. Most sets copy AttributesBasicContainer and add members through a collection initializer.
 * Others copy a richer set, or go through CreateAddSubtract to add some members and drop others.
 * Every set is built during static initialization from sets declared above it, so field order is
 * construction order. ObjectAttributesSet must come last so that it captures finished instances
 * rather than nulls.
 */
using System.Collections.Generic;

using Rt_Schematic;
using static Rt_Schematic.TObjectAttribute;

using AttributeHashSet = System.Collections.Generic.HashSet<Rt_Schematic.TObjectAttribute>;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
    /// <summary>
    /// Static field initializers run top to bottom the first time the class is used. A field that
    /// reads one declared below it would see null, and then the HashSet copy constructor or
    /// CreateAddSubtract would throw. That exception would surface as a TypeInitializationException
    /// on the first access to any member.
    /// </summary>
    public static class AttributesSet
    {
        /// <summary>
        /// Returns a new set equal to baseSet, plus every member of add, minus every member of
        /// subtract; none of the three inputs is modified. Adding runs before removing, so a value
        /// listed in both add and subtract ends up absent. Removing a value that is not present
        /// does nothing. An empty add or subtract set just skips that step, but a null argument
        /// would throw in the copy constructor or in foreach.
        /// </summary>
        private static AttributeHashSet CreateAddSubtract(AttributeHashSet baseSet, AttributeHashSet add, AttributeHashSet subtract)
        {
            // Copying into a fresh instance leaves the shared base set untouched, so several
            // derived sets can start from the same base without affecting each other.
            var res = new AttributeHashSet(baseSet);
            // HashSet.Add ignores values already present, so listing a member that the base
            // already holds is harmless.
            foreach (var a in add)
                res.Add(a);
            foreach (var s in subtract)
                res.Remove(s);

            return res;
        }


        /// <summary>
        /// Root of every named set below: each one is built from it directly or through another
        /// set. No subtract list in this class removes any of these five members, so every named
        /// set contains all of them. Only the empty placeholders in ObjectAttributesSet lack them.
        /// </summary>
        public static readonly AttributeHashSet AttributesBasicContainer = new AttributeHashSet()
        {
            eUniqueID,
            eOwnerPartID,
            eOwnerPartDisplayMode,
            eOwnerIndex,
            eLibraryComponentUUID
            
        };

        /// <summary>
        /// The copy constructor seeds the set with the basic members, then the initializer calls
        /// Add for each listed value. The result is a separate instance, so changing
        /// AttributesBasicContainer after initialization would not reach it.
        /// AttributesCollapsibleRectangle, and through it AttributesCompileMask and
        /// AttributesBlanket, are built from this set.
        /// </summary>
        public static readonly AttributeHashSet AttributesRectangle = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eLocationX,
            eLocationY,
            eCornerX,
            eCornerY,
            eBorderWidth,
            eIsSolid,
            eTransparent,
        };

        /// <summary>
        /// Line carries eLineWidth and eLineStyle where the filled shapes carry eBorderWidth, and
        /// it has no eAreaColor.
        /// </summary>
        public static readonly AttributeHashSet AttributesLine = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eCornerX,
            eCornerY,
            eLineWidth,
            eLineStyle,
        };

        /// <summary>
        /// Same location and corner pair as AttributesLine, plus eIndex, but without eLineStyle.
        /// </summary>
        public static readonly AttributeHashSet AttributesBusEntry = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eCornerX,
            eCornerY,
            eLineWidth,
        };

        public static readonly AttributeHashSet AttributesArc = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eRadius,
            eStartAngle,
            eEndAngle,
            eLineWidth,
        };

        /// <summary>
        /// Holds exactly AttributesArc's members plus eSecondaryRadius. It is built from the basic
        /// set rather than from AttributesArc, so edits to AttributesArc do not carry over.
        /// </summary>
        public static readonly AttributeHashSet AttributesEllipticalArc = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eRadius,
            eSecondaryRadius,
            eStartAngle,
            eEndAngle,
            eLineWidth,
        };

        /// <summary>
        /// Adds eCornerXRadius and eCornerYRadius to the rectangle-style members but has no
        /// eTransparent. It is built independently of AttributesRectangle.
        /// </summary>
        public static readonly AttributeHashSet AttributesRoundRectangle = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eLocationX,
            eLocationY,
            eCornerX,
            eCornerY,
            eCornerXRadius,
            eCornerYRadius,
            eBorderWidth,
            eIsSolid,
        };

        public static readonly AttributeHashSet AttributesImage = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eCornerX,
            eCornerY,
            eBorderWidth,
            eImageEmbedded,
            eKeepAspect,
            eFileName,
            eShowBorder,
        };

        public static readonly AttributeHashSet AttributesPie = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eLocationX,
            eLocationY,
            eRadius,
            eStartAngle,
            eEndAngle,
            eBorderWidth,
            eIsSolid,
        };

        /// <summary>
        /// Base of AttributesNote and, through it, AttributesFsmNote. A member added here appears
        /// in both unless it is in AttributesNote's subtract list.
        /// </summary>
        public static readonly AttributeHashSet AttributesTextFrame = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eLocationX,
            eLocationY,
            eBorderWidth,
            eIsSolid,
            eTransparent,
            eAlignment,
            eFont,
            eTextColor,
            eTextMargin,
            eWordWrap,
            eShowBorder,
            eClipToRect,
        };

        /// <summary>
        /// Traced: starts from AttributesTextFrame, gains eCollapsedSize and eAuthor, then loses
        /// eIsSolid, eBorderWidth and eShowBorder. eTransparent, eAlignment, eFont, eTextColor,
        /// eTextMargin, eWordWrap and eClipToRect stay.
        /// </summary>
        public static readonly AttributeHashSet AttributesNote = CreateAddSubtract(AttributesTextFrame,
           new AttributeHashSet()
           {
                eCollapsedSize,
                eAuthor
           },
           new AttributeHashSet()
           {
                eIsSolid,
                eBorderWidth,
                eShowBorder
           }
       );

        /// <summary>
        /// AttributesNote with eIsHidden added. It relies on AttributesNote being declared above,
        /// so that the copy sees the finished set.
        /// </summary>
        public static readonly AttributeHashSet AttributesFsmNote = new AttributeHashSet(AttributesNote) { eIsHidden };

        public static readonly AttributeHashSet AttributesRichTextDocument = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eLocationX,
            eLocationY,
            eCornerX,
            eCornerY,
            eIsSolid,
            eShowBorder,
            eRtfBinaryObject
        };

        /// <summary>
        /// AttributesRectangle plus eCollapsedSize. It is not placed in ObjectAttributesSet; it
        /// only serves as the base of the next two sets.
        /// </summary>
        public static readonly AttributeHashSet AttributesCollapsibleRectangle = new AttributeHashSet(AttributesRectangle) { eCollapsedSize };
        /// <summary>
        /// Traced: the add set is empty, and removing border, solid, transparent and both corners
        /// leaves the basic members plus eColor, eAreaColor, eLocationX, eLocationY and
        /// eCollapsedSize.
        /// </summary>
        public static readonly AttributeHashSet AttributesCompileMask = CreateAddSubtract(AttributesCollapsibleRectangle,
            new AttributeHashSet() { },
            new AttributeHashSet() { eBorderWidth, eIsSolid, eTransparent, eCornerX, eCornerY });

        /// <summary>
        /// Traced: gains eLineStyle and drops eIsSolid, eTransparent, eCornerX and eCornerY. Unlike
        /// AttributesCompileMask it keeps eBorderWidth.
        /// </summary>
        public static readonly AttributeHashSet AttributesBlanket = CreateAddSubtract(AttributesCollapsibleRectangle, new AttributeHashSet() { eLineStyle },
            new AttributeHashSet() { eIsSolid, eTransparent, eCornerX, eCornerY });

        /// <summary>
        /// Uses eLineWidth for its outline where AttributesRectangle uses eBorderWidth, and carries
        /// two radii instead of corner coordinates.
        /// </summary>
        public static readonly AttributeHashSet AttributesEllipse = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eLocationX,
            eLocationY,
            eLineWidth,
            eIsSolid,
            eTransparent,
            eRadius,
            eSecondaryRadius,
        };

        public static readonly AttributeHashSet AttributesJunction = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eJunctionSize,
        };

        /// <summary>
        /// Polygon, Polyline, Wire and Bus describe their geometry through eLocationCount,
        /// eVertexX, eVertexY and eVertexIndex instead of the eLocationX and eLocationY pair.
        /// </summary>
        public static readonly AttributeHashSet AttributesPolygon = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eLineWidth,
            eIsSolid,
            eTransparent,
            eLocationCount,
            eVertexX,
            eVertexY,
            eVertexIndex,
        };

        public static readonly AttributeHashSet AttributesPolyline = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLineWidth,
            eLineStyle,
            eStartLineShape,
            eEndLineShape,
            eLineShapeSize,
            eLocationCount,
            eVertexX,
            eVertexY,
            eVertexIndex,
        };

        public static readonly AttributeHashSet AttributesWire = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eIndex,
            eLineWidth,
            eLocationCount,
            eVertexX,
            eVertexY,
            eVertexIndex,
        };

        /// <summary>
        /// Lists the same members as AttributesWire but is built separately, so the two can
        /// diverge. AttributesHarness copies this set, not AttributesWire.
        /// </summary>
        public static readonly AttributeHashSet AttributesBus = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eIndex,
            eLineWidth,
            eLocationCount,
            eVertexX,
            eVertexY,
            eVertexIndex,
        };

        /// <summary>
        /// The empty initializer still yields a distinct instance whose members match AttributesBus
        /// at the moment of copying.
        /// </summary>
        public static readonly AttributeHashSet AttributesHarness = new AttributeHashSet(AttributesBus) { };

        /// <summary>
        /// Beyond the basic members it carries only eColor and eLineWidth; it has no location or
        /// vertex attributes.
        /// </summary>
        public static readonly AttributeHashSet AttributesBezier = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLineWidth,
        };

        /// <summary>
        /// Base of AttributesHyperlink, AttributesNetLabel, AttributesDesignator and
        /// AttributesPinText. A member added here reaches all four unless a subtract list removes
        /// it.
        /// </summary>
        public static readonly AttributeHashSet AttributesLabel = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eFont,
            eOrientation,
            eJustification,
            eTextAnchor,
            eIsMirrored,
            eText,
            eDisplayType,
        };

        public static readonly AttributeHashSet AttributesHyperlink = new AttributeHashSet(AttributesLabel) { };

        /// <summary>
        /// Traced: AttributesLabel plus eIndex, minus eJustification, eTextAnchor and eIsMirrored.
        /// eOrientation, eFont, eText and eDisplayType remain.
        /// </summary>
        public static readonly AttributeHashSet AttributesNetLabel = CreateAddSubtract(AttributesLabel, new AttributeHashSet() { eIndex },
            new AttributeHashSet() { eJustification, eTextAnchor, eIsMirrored });

        /// <summary>
        /// Traced: AttributesLabel plus eIndex, eDesignatorUniqueID and eAutoPosition, minus
        /// eIsMirrored. It keeps eJustification and eTextAnchor, which AttributesNetLabel drops.
        /// </summary>
        public static readonly AttributeHashSet AttributesDesignator = CreateAddSubtract(AttributesLabel, new AttributeHashSet() { eIndex, eDesignatorUniqueID, eAutoPosition }, new AttributeHashSet() { eIsMirrored });

        /// <summary>
        /// Has no eColor; eOverrideColors is the only color-related member listed.
        /// </summary>
        public static readonly AttributeHashSet AttributesSchComponent = new AttributeHashSet(AttributesBasicContainer)
        {
            eLocationX,
            eLocationY,
            eIndex,
            eOrientation,
            eIsMirrored,
            eLibraryReference,
            eSourceLibraryName,
            eDesignItemId,
            eDisplayModeCount,
            eCurrentPartId,
            eComponentKind,
            eUseDbTableName,
            eUseLibraryName,
            ePartCount,
            eDescription,
            eDatabaseLibraryName,
            eLibraryPath,
            eDisplayMode,
            eDatabaseTableName,
            eSheetPartFileName,
            eFileName,
            eLibraryLink,
            eTargetFileName,
            eOverrideColors,
            eIndexInSheet,
            eVaultGuid,
            eItemGuid,
            eRevisionGuid,
            eRevisionState,
            eSymbolVaultGuid,
            eSymbolItemGuid,
        };

        public static readonly AttributeHashSet AttributesParameter = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eOrientation,
            eJustification,
            eTextAnchor,
            eParameterName,
            eParameterValue,
            eIsHidden,
            eAllowLibrarySynchronize,
            eDesignatorUniqueID,
            eShowName,
            eParameterType,
            eAllowDatabaseSynchronize,
            eFont,
            eParameterDescription,
            eIsConfigurable,
            eAutoPosition,
        };

        /// <summary>
        /// Base of AttributesProbe, so members added here also reach the probe set unless they are
        /// eColor or eItem.
        /// </summary>
        public static readonly AttributeHashSet AttributesParameterSet = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eOrientation,
            eName,
            eItem,
            eStyle,
        };

        /// <summary>
        /// Traced: the add set is empty, and removing eColor and eItem leaves the basic members
        /// plus eLocationX, eLocationY, eOrientation, eName and eStyle.
        /// </summary>
        public static readonly AttributeHashSet AttributesProbe = CreateAddSubtract(AttributesParameterSet,
            new AttributeHashSet() { },
            new AttributeHashSet() { eColor, eItem }
        );
        
        /// <summary>
        /// Lists the same members as AttributesOpenBusDesignator but is a separate instance, so an
        /// edit to one does not reach the other.
        /// </summary>
        public static readonly AttributeHashSet AttributesSheetName = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eOrientation,
            eJustification,
            eTextAnchor,
            eParameterName,
            eParameterValue,
            eAutoPosition,
            eIsHidden,
            eFont,
            eDesignatorUniqueID,
            eText
        };

        /// <summary>
        /// Matches AttributesSheetName except that eFileName takes the place of eText.
        /// </summary>
        public static readonly AttributeHashSet AttributesSheetFileName = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eFont,
            eOrientation,
            eJustification,
            eTextAnchor,
            eParameterName,
            eParameterValue,
            eFileName,
            eDesignatorUniqueID,
            eAutoPosition,
            eIsHidden,
        };

        /// <summary>
        /// Like AttributesSheetFileName but with eHarnessType instead of eFileName, and without
        /// eDesignatorUniqueID.
        /// </summary>
        public static readonly AttributeHashSet AttributesHarnessConnectorType = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eFont,
            eOrientation,
            eJustification,
            eTextAnchor,
            eParameterName,
            eParameterValue,
            eHarnessType,
            eAutoPosition,
            eIsHidden,
        };

        /// <summary>
        /// AttributesSheet, AttributesSchLib and AtrributesOpenBusPinGroup hold only the five basic
        /// members; each empty initializer produces its own copy.
        /// </summary>
        public static readonly AttributeHashSet AttributesSheet = new AttributeHashSet(AttributesBasicContainer) { };

        public static readonly AttributeHashSet AttributesSchLib = new AttributeHashSet(AttributesBasicContainer) { };

        public static readonly AttributeHashSet AttributesOpenBusComponent = new AttributeHashSet(AttributesBasicContainer)
        {
            eName,
            eLocationX,
            eLocationY,
            eOrientation,
            eDisplayModeCount,
            eDisplayMode,
            eOverrideColors,
            eNetEncoding,
            eGroupItemCount,
        };

        public static readonly AttributeHashSet AttributesOpenBusPort = new AttributeHashSet(AttributesBasicContainer)
        {
            eLocationX,
            eLocationY,
            eName,
            eEntryEncoding,
            eDesignatorUniqueID,
            eRemoteLinkEncoding
        };

        public static readonly AttributeHashSet AttributesOpenBusLink = new AttributeHashSet(AttributesBasicContainer)
        {
            eLocationX,
            eLocationY,
            eRepeatColor,
            eRepeatCount,
        };

        public static readonly AttributeHashSet AttributesOpenBusDesignator = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eOrientation,
            eJustification,
            eTextAnchor,
            eParameterName,
            eParameterValue,
            eAutoPosition,
            eIsHidden,
            eFont,
            eDesignatorUniqueID,
            eText,
        };

        /// <summary>
        /// The field name is spelled as it stands, and ObjectAttributesSet refers to it by that
        /// spelling.
        /// </summary>
        public static readonly AttributeHashSet AtrributesOpenBusPinGroup = new AttributeHashSet(AttributesBasicContainer) { };

        /// <summary>
        /// Base of AttributesHarnessConnector, AttributesSheetSymbol and AttributesRtfLink. It does
        /// not appear in ObjectAttributesSet itself.
        /// </summary>
        public static readonly AttributeHashSet AttributesRectangularEntryContainer = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eLocationX,
            eLocationY,
            eIndex,
            eCornerX,
            eCornerY,
            eBorderWidth
        };

        public static readonly AttributeHashSet AttributesHarnessConnector = new AttributeHashSet(AttributesRectangularEntryContainer)
        {
            eHideHarnessConnectorType,
            eMasterEntryLocation,
            eHarnessType,
            ePrimaryConnectionPosition
        };

        /// <summary>
        /// Base of AttributesHarnessEntry and AttributesSheetEntry, and through the latter of
        /// AttributesHighLevelCodeEntry. It does not appear in ObjectAttributesSet itself.
        /// </summary>
        public static readonly AttributeHashSet AttributesBasicEntry = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eTextColor,
            eFont,
            eBorderColor,
            eIndex,
            eSide,
            eDistanceFromTop,
            eName,
            eHarnessType
        };

        public static readonly AttributeHashSet AttributesHarnessEntry = new AttributeHashSet(AttributesBasicEntry) { };

        public static readonly AttributeHashSet AttributesSymbol = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eOrientation,
            eIsMirrored,
            eLineWidth,
            eSymbolKind,
            eScaleFactor
        };

        /// <summary>
        /// Written on one line, but built the same way as the multi-line sets: a copy of the basic
        /// set plus the listed members.
        /// </summary>
        public static readonly AttributeHashSet AttributesNoErc = new AttributeHashSet(AttributesBasicContainer) { eColor, eLocationX, eLocationY, eSymbol, eIsActive, eOrientation, eSuppressAll };

        public static readonly AttributeHashSet AttributesErrorMarker = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eText
        };

        /// <summary>
        /// The largest set in the class. It is built directly from the basic set, so no other set's
        /// edits affect it.
        /// </summary>
        public static readonly AttributeHashSet AttributesPin = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eSwapIdPart,
            eOrientation,
            eIsHidden,
            eDescription,
            eElectrical,
            ePinLength,
            eDesignator,
            eName,
            eShowName,
            eDesignatorUniqueID,
            eFormalType,
            eStyle,
            eSwapIdPin,
            eSwapIdPartPin,
            eHiddenNetName,
            eDefaultValue,
            eSwapIdGroup,
            eSymbolInner,
            eSymbolOuter,
            eSymbolInnerEdge,
            eSymbolOuterEdge,
            eSymbolLineWidth,
            eNameCustomFont,
            eNameCustomColor,
            eNameCustomPosition,
            eNameMargin,
            eDesignatorCustomFont,
            eDesignatorCustomColor,
            eDesignatorCustomPosition,
            eDesignatorMargin,
            ePropagationDelay,
            ePinPackageLength,
            eGroupNum,
            eSymbolKeyValue
        };

        /// <summary>
        /// Traced: AttributesLabel plus eDesignatorUniqueID, minus eIsMirrored. Compared with
        /// AttributesDesignator it lacks eIndex and eAutoPosition.
        /// </summary>
        public static readonly AttributeHashSet AttributesPinText = CreateAddSubtract(AttributesLabel, new AttributeHashSet() { eDesignatorUniqueID }, new AttributeHashSet() { eIsMirrored });

        public static readonly AttributeHashSet AttributesPort = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eTextColor,
            eLocationX,
            eLocationY,
            eIndex,
            ePortAlignment,
            eWidth,
            eHeight,
            eName,
            eFont,
            eHarnessType,
            eTextMargin,
            eBorderWidth,
            eIOType,
            eArrowKind,
            eStyle,
        };

        public static readonly AttributeHashSet AttributesPowerObject = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eOrientation,
            eText,
            eFont,
            ePowerStyle,
            eShowNetName,
        };

        public static readonly AttributeHashSet AttributesCrossSheetConnector = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLocationX,
            eLocationY,
            eIndex,
            eOrientation,
            eText,
            eCrossSheetStyle
        };

        /// <summary>
        /// Adds these members to AttributesBasicEntry. It is the starting point of
        /// AttributesHighLevelCodeEntry, which removes eName and eHarnessType again.
        /// </summary>
        public static readonly AttributeHashSet AttributesSheetEntry = new AttributeHashSet(AttributesBasicEntry)
        {
            eAreaColor,
            eDesignatorUniqueID,
            eIOType,
            eBusSection,
            eArrowKind
        };

        /// <summary>
        /// Base of AttributesHighLevelCodeSymbol, so its members reach that set as well.
        /// </summary>
        public static readonly AttributeHashSet AttributesSheetSymbol = new AttributeHashSet(AttributesRectangularEntryContainer)
        {
            eIsSolid,
            eSymbolType,
            eShowHiddenFields,
            eSymbolReference,
            eStyle,
            eVaultGuid,
            eItemGuid,
            eRevisionGuid
        };

        public static readonly AttributeHashSet AttributesRtfLink = new AttributeHashSet(AttributesRectangularEntryContainer)
        {
            eReadOnlyState,
            eCollapsedSize,
            eDescription
        };

        public static readonly AttributeHashSet AttributesTaskHolder = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eAreaColor,
            eTextColor,
            eLocationX,
            eLocationY,
            eIsSolid,
            eIncludeOption,
            eFullURLEncoding,
            eTaskFileEncoding
        };

        public static readonly AttributeHashSet AttributesHighLevelCodeSymbol = new AttributeHashSet(AttributesSheetSymbol) { eLanguage };
        /// <summary>
        /// Traced: the add set is empty. Removing eName and eHarnessType leaves the basic members
        /// plus eColor, eTextColor, eFont, eBorderColor, eIndex, eSide, eDistanceFromTop,
        /// eAreaColor, eDesignatorUniqueID, eIOType, eBusSection and eArrowKind.
        /// </summary>
        public static readonly AttributeHashSet AttributesHighLevelCodeEntry = CreateAddSubtract(
            AttributesSheetEntry,
            new AttributeHashSet() { },
            new AttributeHashSet() { eName, eHarnessType, eDataType }
        );

        public static readonly AttributeHashSet AttributesFsmState = new AttributeHashSet(AttributesBasicContainer)
        {
            eLocationX,
            eLocationY,
            eName,
            eFont,
            eTextColor,
            eType,
            eBorderWidth,
            eIsSolid,
            eTransparent,
            eCornerX,
            eCornerY,
            eCornerXRadius,
            eColor,
            eAreaColor,
            eFirstState,
            eFinalState
        };

        /// <summary>
        /// Has no location or vertex attributes; eTransitionPoints is the only geometry-related
        /// member listed.
        /// </summary>
        public static readonly AttributeHashSet AttributesFsmTransition = new AttributeHashSet(AttributesBasicContainer)
        {
            eColor,
            eLineWidth,
            eCondition,
            eAction,
            eTransitionPoints,
            ePriority
        };


        #region generated content
        /// <summary>
        /// Callers pick a set by array index, so each slot's meaning comes only from its position:
        /// index 0 and 1 are empty, index 2 is AttributesNote, and index 7 is AttributesBusEntry.
        /// Inserting, removing or reordering an entry shifts every later index. Each new
        /// AttributeHashSet() is a separate empty instance holding a slot with no attributes. An
        /// index past the end throws IndexOutOfRangeException.
        /// </summary>
        public static readonly AttributeHashSet[] ObjectAttributesSet = new AttributeHashSet[]
        {
            new AttributeHashSet(),
            new AttributeHashSet(),

            AttributesNote,
            AttributesProbe,
            AttributesRectangle,
            AttributesLine,
            new AttributeHashSet(),

            AttributesBusEntry,

            AttributesArc,
            AttributesEllipticalArc,
            AttributesRoundRectangle,
            AttributesImage,
            AttributesPie,
            AttributesTextFrame,
            AttributesRichTextDocument,
            AttributesEllipse,
            AttributesJunction,
            AttributesPolygon,
            AttributesPolyline,
            AttributesWire,
            AttributesBus,
            AttributesBezier,
            AttributesLabel,
            AttributesHyperlink,
            AttributesNetLabel,
            AttributesDesignator,
            AttributesSchComponent,
            AttributesParameter,
            AttributesParameterSet,
            new AttributeHashSet(),
            AttributesSheetName,
            AttributesSheetFileName,
            AttributesSheet,
            AttributesSchLib,
            AttributesSymbol,
            AttributesNoErc,
            AttributesErrorMarker,
            AttributesPin,
            AttributesPort,
            AttributesPowerObject,
            AttributesSheetEntry,
            AttributesSheetSymbol,
            new AttributeHashSet(),
            AttributesTaskHolder,
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            AttributesCrossSheetConnector,
            AttributesCompileMask,
            AttributesOpenBusComponent,
            AttributesOpenBusLink,
            AttributesOpenBusDesignator,
            AttributesHarnessConnector,
            AttributesHarnessEntry,
            AttributesHarnessConnectorType,
            AttributesHarness,
            AttributesOpenBusPort,
            AttributesHighLevelCodeSymbol,
            AttributesHighLevelCodeEntry,
            AtrributesOpenBusPinGroup,
            AttributesBlanket,
            AttributesRtfLink,
            AttributesFsmState,
            AttributesFsmTransition,
            new AttributeHashSet(),
            new AttributeHashSet(),
            AttributesFsmNote,
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
            new AttributeHashSet(),
        };
        #endregion

    }

}
