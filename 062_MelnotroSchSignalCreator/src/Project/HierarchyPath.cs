/*
 * Represents a position in a schematic sheet hierarchy as parallel lists with one entry per level,
 * top first: sheet symbol id, schematic id, designator, local and global index, differentiate
 * value, channel value and repeat index. Paths are built by walking. Empty is the root, MoveDown
 * returns a new path with one more level whose numeric slots hold placeholders, and callers then
 * fill those through the SetBottom methods. MoveUp returns a copy without the last level. Equality
 * and the hash code use only ids and designators, and the unique-id strings are built once and
 * cached.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.SignalCreator.Project
{
    public class HierarchyPath : IEquatable<HierarchyPath>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Root path with no levels; MoveDown from it starts every path, and MoveUp from a
        /// one-level path returns this shared instance.
        /// </summary>
        public static readonly HierarchyPath Empty;

        /// <summary>
        /// All eight lists always have the same count, and index 0 is the top level; every
        /// constructor appends to or trims all of them together so the bottom getters and setters
        /// stay aligned.
        /// </summary>
        private readonly List<Layer2Id> idsPath;
        private readonly List<Layer2Id> schematicIdsPath;
        private readonly List<string> designatorsPath;
        private readonly List<int> localIndices;
        private readonly List<int> globalIndices;
        private readonly List<int> differentiateValues;
        private readonly List<int> channelValues;
        private readonly List<int> repeatIndexes;
        /// <summary>
        /// Computed once from idsPath and designatorsPath, which no method changes after
        /// construction, so it stays consistent with Equals.
        /// </summary>
        private readonly int hashCodeValue;
        /// <summary>
        /// Filled on the first request for each string flavour and then reused, so they reflect
        /// channel and repeat values as they were at that first call.
        /// </summary>
        private string uniqueIdsPathString, obsoleteUniqueIdsPathString;

        /// <summary>
        /// Runs before any static member is used or any instance is created, so Empty exists before
        /// the first path is built from it.
        /// </summary>
        static HierarchyPath()
        {
            Empty = new HierarchyPath();
        }

        /// <summary>
        /// Needed code excerpt for initialize Empty before any HierarchyPath is created.
        /// </summary>
        public static void Init()
        {
        }

        private HierarchyPath()
        {
            idsPath = new List<Layer2Id>();
            schematicIdsPath = new List<Layer2Id>();
            designatorsPath = new List<string>();
            localIndices = new List<int>();
            globalIndices = new List<int>();
            differentiateValues = new List<int>();
            channelValues = new List<int>();
            repeatIndexes = new List<int>();
            hashCodeValue = CalculateHashCode();
        }

        /// <summary>
        /// Builds a copy of hp without its bottom level. GetRange copies the entries, so setting
        /// bottom values on the new path leaves hp untouched; MoveUp sends the one-level and empty
        /// cases elsewhere.
        /// </summary>
        private HierarchyPath(HierarchyPath hp)
        {
            var length = hp.idsPath.Count - 1;
            idsPath = hp.idsPath.GetRange(0, length);
            schematicIdsPath = hp.schematicIdsPath.GetRange(0, length);
            designatorsPath = hp.designatorsPath.GetRange(0, length);
            localIndices = hp.localIndices.GetRange(0, length);
            globalIndices = hp.globalIndices.GetRange(0, length);
            differentiateValues = hp.differentiateValues.GetRange(0, length);
            channelValues = hp.channelValues.GetRange(0, length);
            // Repeat indexes are copied from the source path's own repeat indexes.
            repeatIndexes = hp.repeatIndexes.GetRange(0, length);
            hashCodeValue = CalculateHashCode();
        }

        /// <summary>
        /// Builds a copy of hp with one level appended; hp itself is unchanged, and the new level's
        /// numeric slots start as -1 or NoChannel until the SetBottom calls fill them.
        /// </summary>
        private HierarchyPath(HierarchyPath hp, Layer2Id id, Layer2Id schematicId, string designator)
        {
            idsPath = new List<Layer2Id>(hp.idsPath) { id };
            schematicIdsPath = new List<Layer2Id>(hp.schematicIdsPath) { schematicId };
            designatorsPath = new List<string>(hp.designatorsPath) { designator };

            // localIndices and globalIndices values are calculated later on.
            localIndices = new List<int>(hp.localIndices) { -1 };
            globalIndices = new List<int>(hp.globalIndices) { -1 };
            differentiateValues = new List<int>(hp.differentiateValues) { -1 };
            channelValues = new List<int>(hp.channelValues) { MultipleNames.NoChannel };
            // Repeat indexes are copied from the source path's own repeat indexes.
            repeatIndexes = new List<int>(hp.repeatIndexes) { MultipleNames.NoChannel };
            hashCodeValue = CalculateHashCode();
        }

        public Layer2Id GetTopId()
        {
            // The top and bottom getters return a neutral value on Empty instead of throwing:
            // Layer2Id.Empty, a null designator, 0 for the indices and differentiate value, and
            // NoChannel for the channel.
            return idsPath.Count == 0 ? Layer2Id.Empty : idsPath[0];
        }

        public Layer2Id GetBottomId()
        {
            return idsPath.Count == 0 ? Layer2Id.Empty : idsPath[idsPath.Count - 1];
        }

        public Layer2Id GetBottomSchematicId()
        {
            return schematicIdsPath.Count == 0 ? Layer2Id.Empty : schematicIdsPath[schematicIdsPath.Count - 1];
        }

        public string GetBottomDesignator()
        {
            return designatorsPath.Count == 0 ? null : designatorsPath[designatorsPath.Count - 1];
        }

        public int GetBottomLocalIndex()
        {
            // Returns -1 when the bottom level came from MoveDown and SetBottomLocalIndex has not
            // been called yet.
            return localIndices.Count == 0 ? 0 : localIndices[localIndices.Count - 1];
        }

        public int GetBottomGlobalIndex()
        {
            return globalIndices.Count == 0 ? 0 : globalIndices[globalIndices.Count - 1];
        }

        public int GetBottomDifferentiateValue()
        {
            return differentiateValues.Count == 0 ? 0 : differentiateValues[differentiateValues.Count - 1];
        }

        public int GetBottomChannelValue()
        {
            return channelValues.Count == 0 ? MultipleNames.NoChannel : channelValues[channelValues.Count - 1];
        }

        public IReadOnlyList<Layer2Id> GetIdsPath()
        {
            // Returns the internal list itself, not a copy.
            return idsPath;
        }

        /// <inheritdoc cref="GetUniqueIdsPathString" />
        public IEnumerable<Layer2Id> GetUniqueIdsPath()
        {
            for (int index = 0; index < idsPath.Count; index++)
            {
                // A channelled level yields a new id made of the channel value's decimal text
                // followed by the id's text, e.g. channel 2 gives "2" plus the id text; other
                // levels yield the id unchanged.
                if (channelValues[index] != MultipleNames.NoChannel)
                {
                    yield return new Layer2Id(channelValues[index] + idsPath[index].ToString());
                }
                else
                {
                    yield return idsPath[index];
                }
            }
        }

        private IEnumerable<Layer2Id> GetObsoleteUniqueIdsPath()
        {
            for (int index = 0; index < idsPath.Count; index++)
            {
                if (channelValues[index] != MultipleNames.NoChannel)
                {
                    // A channelled level with repeat index 0 gets the prefix "1" whatever its
                    // channel, e.g. channel 3 with repeat 0 gives "1" plus the id text, while
                    // channel 3 with repeat 1 gives "3" plus the id text.
                    if (repeatIndexes[index] == 0)
                    {
                        yield return new Layer2Id("1" + idsPath[index].ToString());
                    }
                    else
                    {
                        yield return new Layer2Id(channelValues[index] + idsPath[index].ToString());
                    }
                }
                else
                {
                    yield return idsPath[index];
                }
            }
        }

        public IReadOnlyList<string> GetDesignatorsPath()
        {
            return designatorsPath;
        }

        public IReadOnlyList<Layer2Id> GetSchematicIdsPath()
        {
            return schematicIdsPath;
        }

        public IReadOnlyList<int> GetLocalIndices()
        {
            return localIndices;
        }

        public IReadOnlyList<int> GetGlobalIndices()
        {
            return globalIndices;
        }

        public IReadOnlyList<int> GetDifferentiateValues()
        {
            return differentiateValues;
        }

        public IReadOnlyList<int> GetChannelValues()
        {
            return channelValues;
        }

        public int Length => idsPath.Count;

        /// <returns>
        ///     A string that is composed of unique(inferred with channel value) id path and instanceUniqueId in given order.
        ///     Example: 232fcf85-da67-42df-aead-410b9ed6a84e\232fcf85-da67-42df-aead-410b9ed6a84e\e6a8eface of
        ///     <paramref name="instanceUniqueId" />
        ///     = PR4,
        ///     If method is called with parameter it appends instanceUniqueId(PR4) at end instead require the path constructing
        ///     entirely.
        /// </returns>
        public string GetUniqueIdsPathString(string instanceUniqueId = null)
        {
            // The cache field is passed by ref so the shared helper fills this flavour's cache.
            return GetUniqueIdsPathString(GetUniqueIdsPath(), ref uniqueIdsPathString, instanceUniqueId);
        }

        /// <returns> Equivalent of <see cref="GetUniqueIdsPathString" /> to produce old channel behaviour </returns>
        public string GetObsoleteUniqueIdsPathString(string instanceUniqueId = null)
        {
            return GetUniqueIdsPathString(GetObsoleteUniqueIdsPath(), ref obsoleteUniqueIdsPathString, instanceUniqueId);
        }

        /// <summary>
        /// Joins the levels with backslashes and adds one leading backslash, except on Empty, which
        /// caches an empty string. For levels A and B the result is "\A\B"; with instanceUniqueId
        /// "PR4" it becomes "\A\B\PR4", and on Empty it becomes "\PR4". The instance id is appended
        /// on each call and never stored in the cache.
        /// </summary>
        private string GetUniqueIdsPathString(IEnumerable<Layer2Id> uniqueIdsPath, 
            ref string cachedUniqueIdsPathString, string instanceUniqueId = null)
        {
            if (cachedUniqueIdsPathString == null)
            {
                var uniqueIdsPathCombined = string.Join("\\", uniqueIdsPath);
                if (uniqueIdsPathCombined.Length != 0)
                {
                    uniqueIdsPathCombined = "\\" + uniqueIdsPathCombined;
                }

                cachedUniqueIdsPathString = uniqueIdsPathCombined;
            }

            if (instanceUniqueId != null)
            {
                // A leading separator is only logged; the value is still appended as given.
                if (instanceUniqueId.StartsWith("\\"))
                {
                    Logger.Error("Passed instanceUniqueId parameter can't start with UniqueIdsPath's separator (\"{0}\").", instanceUniqueId);
                }

                return cachedUniqueIdsPathString + "\\" + instanceUniqueId;
            }

            return cachedUniqueIdsPathString;
        }

        public void SetBottomLocalIndex(int localIndex)
        {
            // Each setter writes only the bottom level and does nothing on Empty; none of them
            // changes the stored hash code or the cached id strings.
            if (localIndices.Count != 0)
            {
                localIndices[localIndices.Count - 1] = localIndex;
            }
        }

        public void SetBottomGlobalIndex(int globalIndex)
        {
            if (globalIndices.Count != 0)
            {
                globalIndices[globalIndices.Count - 1] = globalIndex;
            }
        }

        public void SetBottomDifferentiateValue(int differentiateValue)
        {
            if (differentiateValues.Count != 0)
            {
                differentiateValues[differentiateValues.Count - 1] = differentiateValue;
            }
        }

        public void SetBottomChannelValue(int channelValue)
        {
            if (channelValues.Count != 0)
            {
                channelValues[channelValues.Count - 1] = channelValue;
            }
        }

        public void SetBottomRepeatIndex(int repeat)
        {
            if (repeatIndexes.Count != 0)
            {
                repeatIndexes[repeatIndexes.Count - 1] = repeat;
            }
        }

        public HierarchyPath MoveUp()
        {
            var count = idsPath.Count;
            // A one-level path returns the shared Empty rather than a new zero-level instance.
            if (count == 1)
            {
                return Empty;
            }

            if (count == 0)
            {
                throw new InvalidOperationException("HierarchyPath is empty.");
            }

            return new HierarchyPath(this);
        }

        public HierarchyPath MoveDown(Layer2Id id, Layer2Id schematicId, string designator)
        {
            // Each call returns a new path, so sibling paths built from the same parent are
            // independent of each other and of the parent.
            return new HierarchyPath(this, id, schematicId, designator);
        }

        /// <summary>
        /// Goes down through the sheet symbol in the hierarchical scopes; outside them every sheet
        /// has the single empty path, so the path stays as it is.
        /// </summary>
        public HierarchyPath MoveDownIfPossible(RT_Workspace.TFlattenMode hierarchyMode, SheetSymbol sheetSymbol, string designator)
        {
            return Core.ProjectUtils.ProjectUtils.IsOneOfHierarchicalScopes(hierarchyMode)
                ? MoveDown(sheetSymbol.Id, sheetSymbol.GetSchematicId(), designator)
                : this;
        }

        public bool IsEmpty()
        {
            return idsPath.Count == 0;
        }

        /// <summary>
        ///     Checks if the current bottom of HierarchyPath is the same as the SheetSymbol passed
        ///     That means the last element in the path is the SheetSymbol we are checking against
        ///     The ChannelNames used are the channelnames for the ChildSchematic of SheetSymbol passed
        ///     This is because we might have the case where the SheetSymbol appears twice in the path
        ///     One with X2.1, and one with X2.2, we want the one of the current bottom only.
        /// </summary>
        /// <param name="sheetSymbol"> SheetSymbol we want to compare </param>
        /// <param name="childSchematicEntry"> ChildSchematic of SheetSymbol passed </param>
        /// <returns> </returns>
        public bool IsBottomOfPath(SheetSymbol sheetSymbol, SchematicEntry childSchematicEntry)
        {
            // Empty counts as the bottom for any sheet symbol.
            return IsEmpty() || (GetBottomId().Equals(sheetSymbol.Id) &&
                                 ChannelsNames.Create(sheetSymbol.GetDesignator(), sheetSymbol.Id, childSchematicEntry).GetNames().Contains(
                                     GetBottomDesignator(), StringComparer.OrdinalIgnoreCase));
        }

        public override string ToString()
        {
            // Designators path is used to represent records in project structure file.
            return designatorsPath.Count > 0 ? string.Join(" > ", designatorsPath) : "---";
        }

        public override bool Equals(object obj)
        {
            return obj is HierarchyPath path && Equals(path);
        }

        public bool Equals(HierarchyPath other)
        {
            // Schematic ids, indices, differentiate, channel and repeat values are ignored, so
            // paths differing only in those compare equal and hash alike; designators compare
            // case-insensitively.
            return other != null
                   && idsPath.SequenceEqual(other.idsPath)
                   && designatorsPath.SequenceEqual(other.designatorsPath, StringComparer.OrdinalIgnoreCase);
        }

        private int CalculateHashCode()
        {
            // Folds each element with multiply-by-31 starting from 19; unchecked makes overflow
            // wrap instead of throwing. Designators use the case-insensitive hasher to match
            // Equals.
            unchecked
            {
                var hashCode = 19;
                foreach (var item in idsPath)
                {
                    hashCode = (hashCode * 31) + item.GetHashCode();
                }

                foreach (var des in designatorsPath)
                {
                    hashCode = (hashCode * 31) + StringComparer.OrdinalIgnoreCase.GetHashCode(des);
                }

                return hashCode;
            }
        }

        public override int GetHashCode()
        {
            return hashCodeValue;
        }
    }
}
