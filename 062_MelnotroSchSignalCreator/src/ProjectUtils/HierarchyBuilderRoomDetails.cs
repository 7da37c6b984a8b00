using RT_Workspace;
using System;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;

namespace Melnotro.Sch.SignalCreator.ProjectUtils
{
    /// <summary>
    /// Works out room name, channel prefix, suffixes and sheet numbers for one hierarchy path.
    /// </summary>
    public class HierarchyBuilderRoomDetails
    {
        private readonly ProjectData project;
        private readonly ProjectStructure projectStructure;
        private readonly ProjectHierarchies hierarchies;
        private readonly ProjectOptions projectOptions;
        private readonly Annotations annotations;

        public HierarchyBuilderRoomDetails(ProjectData project, ProjectStructure projectStructure,
            ProjectHierarchies hierarchies, ProjectOptions projectOptions, Annotations annotations)
        {
            this.project = project;
            this.projectStructure = projectStructure;
            this.hierarchies = hierarchies;
            this.projectOptions = projectOptions;
            this.annotations = annotations;
        }

        public RoomDetails GetRoomDetails(SchematicData schematic, HierarchyPath hierarchyPath)
        {
            var roomName = GetRoomName(hierarchyPath);
            var channelPrefix = GetChannelPrefix(hierarchyPath);

            // Suffix is 1-based: global index 0 gives "1" and its alphanumeric form.
            var suffixAsNumber = hierarchyPath.GetBottomGlobalIndex() + 1;
            var suffixAsString = SchematicUtils.GetIndexInAlphanumericForm(suffixAsNumber);
            var sheetSymbolDesignator = hierarchyPath.GetBottomDesignator();

            var correctSheetNumber =
                DocumentPropertiesUtils.GetCorrectSheetNumber(schematic, hierarchyPath, annotations);

            var physicalDocumentNumber =
                DocumentPropertiesUtils.GetPhysicalDocumentNumber(schematic, hierarchyPath, projectStructure, project.Schematics, projectOptions);

            return new RoomDetails(roomName, channelPrefix, suffixAsNumber.ToString(), suffixAsString,
                sheetSymbolDesignator, correctSheetNumber, physicalDocumentNumber);
        }

        /// <summary>
        /// Builds the room name from the path levels from the first multi-channel level down,
        /// following the channel room naming style.
        /// </summary>
        private string GetRoomName(HierarchyPath hierarchyPath)
        {
            var res = string.Empty;

            // First we need to check if the first element of the given path is located on a subhierarchy level
            var firstElementIdx =
                ConnectionSignalUtils.DefineBeginningOfMultiChannelIndex(hierarchyPath.GetIdsPath(), hierarchies,
                    projectStructure);

            // Check if the path fits and we have a non-empty room name, if the path doesn't fit we return an empty name
            if (firstElementIdx == -1)
            {
                // No multi-channel level on the path gives an empty room name.
                return res;
            }

            var bottomSheetSymbolId = hierarchyPath.GetBottomId();
            var bottomSchematicId =
                projectStructure.GetSchematicIdsOfSheetSymbol(bottomSheetSymbolId).FirstOrDefault();

            var channelRoomNamingStyle = projectOptions.ChannelRoomNamingStyle;

            // Local function to get a part of a room name based on a given path's element (by its index)
            string GetPartOfRoomName(string currDesignator, int currChannelValue, Layer2Id bottomSheetSymbolId,
                Layer2Id bottomSchematicId)
            {
                var partOfRoomName = currDesignator;

                // If the current part of the path has a channel value, we need to take this value (and not its designator) into account
                if (currChannelValue != MultipleNames.NoChannel)
                {
                    var bottomSheetSymbolDesignator = project.Schematics.Get(bottomSchematicId)
                        .GetObject<SheetSymbol>(bottomSheetSymbolId)
                        .GetDesignator();

                    // At the moment this SS has its channel value (received by parsing) we have to use the opposite indexing for room naming
                    // because we need this value to be aligned with the value we'll use in the Differentiate column (new SS indexing)
                    if (SheetSymbolUtils.IsRepeatName(bottomSheetSymbolDesignator, out _, out _,
                            out var designatorInner))
                    {
                        partOfRoomName = designatorInner;
                    }
                    else
                    {
                        partOfRoomName = bottomSheetSymbolDesignator;
                    }
                }

                return partOfRoomName;
            }

            // Local function to understand if we need to use alphanumeric form of indexing for Room Name parts
            bool GetSwapToAlphanumericForm(int hierarchyDepth)
            {
                switch (channelRoomNamingStyle)
                {
                    // Newly supported option
                    case TChannelRoomNamingStyle.cChannelRoomNamingStyle_AllAlphanumeric:
                    // Legacy option (docs say it is no longer used, but code respects it anyway)
                    case TChannelRoomNamingStyle.cChannelRoomNamingStyle_BottomAlphanumeric:
                        return true;

                    // Newly supported option
                    case TChannelRoomNamingStyle.cChannelRoomNamingStyle_Chessboard:
                        // '0' means that we take the bottom parent
                        return hierarchyDepth % 2 == 0;

                    // Legacy option (docs say it is no longer used, but code respects it anyway)
                    case TChannelRoomNamingStyle.cChannelRoomNamingStyle_EvenAlphanumeric:
                        // We do not support Room Name indexing in alphanumeric form for legacy naming style, so setting this variable
                        // to false by default (we replaced 'AllNumeric' and 'All' options with a single `Legacy` value)

                    // We don't support an unknown variant of indexing in room names, so we always use a legacy value 
                    default:
                        return false;
                }
            }

            // If the given path doesn't contain some parts on subhierarchy levels, we deal only with a bottom element
            if (hierarchyPath.Length - firstElementIdx == 1 &&
                !IsDesignatorDuplicated(bottomSchematicId, hierarchyPath.GetBottomDesignator(),
                    hierarchyPath.GetBottomId()))
            {
                // A single level whose designator is not used by another sheet symbol on the same
                // schematic gets a plain room name.
                var bottomSheetSymbolChannelValue = hierarchyPath.GetBottomChannelValue();

                if (bottomSheetSymbolChannelValue != MultipleNames.NoChannel &&
                    GetSwapToAlphanumericForm(hierarchyPath.Length - 1))
                {
                    // With new indexing, channel values start at 0, so one is added to keep the
                    // alphanumeric index 1-based.
                    res = ConnectionUtils.GetDesignatorPrefixAndIndex(hierarchyPath.GetBottomDesignator(), 0)[0] +
                          SchematicUtils.GetIndexInAlphanumericForm(projectOptions.NewIndexingOfSheetSymbols
                              ? bottomSheetSymbolChannelValue + 1
                              : bottomSheetSymbolChannelValue);
                }
                else
                {
                    res = hierarchyPath.GetBottomDesignator();
                }
            }
            // Otherwise we need to build a room name by merging multiple parts of the path
            else if (channelRoomNamingStyle == TChannelRoomNamingStyle.cChannelRoomNamingStyle_BottomAlphanumeric ||
                     channelRoomNamingStyle == TChannelRoomNamingStyle.cChannelRoomNamingStyle_BottomNumeric)
            {
                // Use just one room name part taken from the bottom sheet symbol
                res = GetPartOfRoomName(hierarchyPath.GetBottomDesignator(), hierarchyPath.GetBottomChannelValue(), bottomSheetSymbolId, hierarchyPath.GetBottomSchematicId());
                // Bottom-only styles put the differentiate value after the bottom part, so every
                // level above the bottom is dropped.
                res += GetSwapToAlphanumericForm(hierarchyPath.Length - 1)
                    ? SchematicUtils.GetIndexInAlphanumericForm(hierarchyPath.GetBottomDifferentiateValue())
                    : hierarchyPath.GetBottomDifferentiateValue().ToString();
            }
            else
            {
                // Merge multiple parts of the hierarchy path to build a room name
                for (int i = firstElementIdx; i < hierarchyPath.Length; i++)
                {
                    // The separator goes only between parts, never before the first one.
                    if (res != string.Empty)
                    {
                        res += projectOptions.ChannelRoomLevelSeparator;
                    }

                    var channelValue = hierarchyPath.GetChannelValues()[i];
                    res += GetPartOfRoomName(hierarchyPath.GetDesignatorsPath()[i], channelValue, hierarchyPath.GetIdsPath()[i], hierarchyPath.GetSchematicIdsPath()[i]);

                    if (channelValue != MultipleNames.NoChannel)
                    {
                        res += GetSwapToAlphanumericForm(i)
                            ? SchematicUtils.GetIndexInAlphanumericForm(projectOptions.NewIndexingOfSheetSymbols
                                ? channelValue + 1
                                : channelValue)
                            : channelValue.ToString();
                    }
                    else
                    {
                        // Levels without a channel use their global index plus one.
                        res += GetSwapToAlphanumericForm(i)
                            ? SchematicUtils.GetIndexInAlphanumericForm(hierarchyPath.GetGlobalIndices()[i] + 1)
                            : (hierarchyPath.GetGlobalIndices()[i] + 1).ToString();
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// A multi-channel bottom symbol gives its repeat designator, or empty when the name is not
        /// a repeat; otherwise the bottom designator is returned as it stands.
        /// </summary>
        private string GetChannelPrefix(HierarchyPath hierarchyPath)
        {
            //if is multichannel
            if (hierarchyPath.GetBottomChannelValue() != MultipleNames.NoChannel &&
                project.GetObject(hierarchyPath.GetBottomId()) is SheetSymbol sheetSymbol)
            {
                var repNames = RepeatsNames.Create(sheetSymbol.GetDesignator());
                return repNames.IsRepeat ? repNames.Designator : string.Empty;
            }

            return hierarchyPath.GetBottomDesignator();
        }

        /// <summary>
        /// True when another sheet symbol with a different id has the same bottom designator,
        /// compared case-insensitively.
        /// </summary>
        private bool IsDesignatorDuplicated(Layer2Id schematicId, string designatorToCheck, Layer2Id idToCheck)
        {
            foreach (var hierarchyPath in hierarchies.GetAllHierarchy(schematicId))
            {
                if (!hierarchyPath.IsEmpty()
                    && hierarchyPath.GetBottomDesignator()
                        .Equals(designatorToCheck, StringComparison.OrdinalIgnoreCase)
                    && !hierarchyPath.GetBottomId().Equals(idToCheck))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
