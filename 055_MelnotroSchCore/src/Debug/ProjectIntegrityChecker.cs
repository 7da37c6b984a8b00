/*
 * Verifies a loaded project's unique-ID bookkeeping in two passes. The first pass checks that each
 * UniqueIdGenerator's internal set of used IDs matches the IDs actually held by schematics and
 * their objects. The second checks that no ID is empty or owned by two different objects. Check
 * runs the second pass only if the first succeeds. Both passes append to a message list that
 * AddMessage caps at MessagesLimit entries plus one "and more..." marker, so a count above the
 * limit means output was truncated and the loops stop early. A failure is turned into a pass when
 * a schematic reload overlaps the check, because the data may have changed under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Extensions;
using NLog;
using RT_SchDataModel;

namespace Melnotro.Sch.Core.Debug
{
    public class ProjectIntegrityChecker
    {
        /// <summary>
        /// Cap on stored messages: AddMessage keeps at most this many and then adds a single "and
        /// more..." line, so a Count of 51 signals truncation.
        /// </summary>
        private const int MessagesLimit = 50;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ProjectData projectData;

        public ProjectIntegrityChecker(ProjectData projectData)
        {
            this.projectData = projectData;
        }

        /// <summary>
        /// Returns a passing result without checking while any reload of this project, or one
        /// registered under Layer2Id.Empty, is running. After a failure, a reload that started or
        /// finished after checkStart also turns the result into a pass. Other failures throw
        /// IntegrityCheckerException in test mode and are only logged otherwise, and the failing
        /// result is still returned.
        /// </summary>
        public IntegrityCheckerResult Check()
        {
            if (DebugAdapter.Instance.IsAnySchematicReloadingInProgress(projectData.Id))
            {
                return new IntegrityCheckerResult(true);
            }

            // Captured before the passes, so a reload that ends while they run is still caught by
            // the timestamp comparison below.
            var checkStart = DateTime.Now;
            var result = CheckUniqueIdGeneratorsContent();
            if (result.Result)
            {
                // Runs only when the generator contents matched, so a mismatch is reported alone,
                // without uniqueness messages.
                result = CheckUniqueIdsUniqueness();
            }

            if (!result.Result)
            {
                if (DebugAdapter.Instance.HasAnySchematicReloadingOccurredSince(projectData.Id, checkStart))
                {
                    return new IntegrityCheckerResult(true);
                }

                var errorMessageBase = $"Validation of {PathHelper.GetFileNameWithoutExtension(projectData.ProjectFilePath)}'s ProjectData:";
                // Messages were joined with '\n', so a single element means one problem, which is
                // logged on the same line as the prefix; several problems are logged one entry per
                // line after the prefix.
                var messages = result.Message.Split('\n').ToList();
                if (messages.Count == 1)
                {
                    var fullMessage = $"{errorMessageBase} {result.Message}";
                    if (DebugAdapter.Instance.TestMode)
                    {
                        throw new IntegrityCheckerException(fullMessage);
                    }

                    Logger.Error(fullMessage);
                }
                else
                {
                    if (DebugAdapter.Instance.TestMode)
                    {
                        throw new IntegrityCheckerException($"{errorMessageBase}\n{result.Message}");
                    }

                    Logger.Error(errorMessageBase);
                    messages.ForEach(msg => Logger.Error(msg));
                }
            }

            return result;
        }

        /// <summary>
        /// In a free-documents project, the project generator is expected to hold only the
        /// schematics' root IDs, and each schematic's own generator holds the IDs of its child
        /// objects. Otherwise a single project generator must hold the roots and every child of
        /// every schematic. The expected dictionary is reused and cleared between generators, and a
        /// generator whose used-ID set can't be read gives null and is skipped.
        /// </summary>
        private IntegrityCheckerResult CheckUniqueIdGeneratorsContent()
        {
            var messages = new List<string>();
            var expectedUsedUniqueIds = new Dictionary<string, ISchDataObject>();
            if (PathHelper.IsFreeDocumentsProject(projectData.ProjectFilePath))
            {
                var projectIdGenerator = (UniqueIdGenerator)projectData.IdGenerator;
                var (actualUsedUniqueIds, version) = GetActualUsedUniqueIds(projectIdGenerator);
                if (actualUsedUniqueIds != null)
                {
                    projectData.Schematics.Values.ForEach(schematicData => AddUniqueIdFromSchematic(schematicData, expectedUsedUniqueIds));
                    CheckUniqueIdGeneratorContent(messages, (actualUsedUniqueIds, version), expectedUsedUniqueIds, projectIdGenerator);
                    expectedUsedUniqueIds.Clear();
                }

                // The per-schematic generators are skipped entirely if the project-level
                // comparison already pushed the message list past the limit.
                if (messages.Count <= MessagesLimit)
                {
                    foreach (var schematicData in projectData.Schematics.Values)
                    {
                        var schematicIdGenerator = (UniqueIdGenerator)schematicData.IdGenerator;
                        (actualUsedUniqueIds, version) = GetActualUsedUniqueIds(schematicIdGenerator);
                        if (actualUsedUniqueIds != null)
                        {
                            AddUniqueIdsFromSchematicObjects(schematicData, expectedUsedUniqueIds);
                            CheckUniqueIdGeneratorContent(messages, (actualUsedUniqueIds, version), expectedUsedUniqueIds, schematicIdGenerator);
                            expectedUsedUniqueIds.Clear();
                        }

                        if (messages.Count > MessagesLimit)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                var projectIdGenerator = (UniqueIdGenerator)projectData.IdGenerator;
                var (actualUsedUniqueIds, version) = GetActualUsedUniqueIds(projectIdGenerator);
                if (actualUsedUniqueIds != null)
                {
                    foreach (var schematicData in projectData.Schematics.Values)
                    {
                        AddUniqueIdFromSchematic(schematicData, expectedUsedUniqueIds);
                        AddUniqueIdsFromSchematicObjects(schematicData, expectedUsedUniqueIds);
                    }

                    CheckUniqueIdGeneratorContent(messages, (actualUsedUniqueIds, version), expectedUsedUniqueIds, projectIdGenerator);
                }
            }

            return new IntegrityCheckerResult(messages.Count == 0, string.Join("\n", messages));
        }

        /// <summary>
        /// Takes a snapshot under the generator's lock. It reads the private usedUniqueIds field
        /// through reflection and copies it to a list, together with the set's private m_version
        /// counter, which CheckUniqueIdGeneratorContent compares later to tell whether the set
        /// changed. Returns (null, 0) when the field is missing or isn't a HashSet&lt;string&gt;; a
        /// missing version field gives version 0.
        /// </summary>
        private (List<string> usedUniqueIds, int version) GetActualUsedUniqueIds(UniqueIdGenerator uniqueIdGenerator)
        {
            (List<string> usedUniqueIds, int version) result = (null, 0);
            uniqueIdGenerator.LockAndExecute(() =>
            {
                var field = typeof(UniqueIdGenerator).GetField("usedUniqueIds", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (field?.GetValue(uniqueIdGenerator) is HashSet<string> usedUniqueIdsSet)
                {
                    var usedUniqueIds = usedUniqueIdsSet.ToList();
                    var versionField = typeof(HashSet<string>).GetField("m_version", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    var version = versionField?.GetValue(usedUniqueIdsSet) as int? ?? 0;
                    result = (usedUniqueIds, version);
                }
            });

            return result;
        }

        /// <summary>
        /// A repeated root ID overwrites the earlier entry instead of throwing, so duplicates are
        /// left for CheckUniqueIdsUniqueness to report.
        /// </summary>
        private void AddUniqueIdFromSchematic(SchematicData schematicData, Dictionary<string, ISchDataObject> expectedUsedUniqueIds)
        {
            expectedUsedUniqueIds[schematicData.SchData.GetUniqueId()] = schematicData.SchData;
        }

        private void AddUniqueIdsFromSchematicObjects(SchematicData schematicData, Dictionary<string, ISchDataObject> expectedUsedUniqueIds)
        {
            schematicData.SchData.GetAllChildrenOfSchData(true).ForEach(dataObject => expectedUsedUniqueIds[dataObject.GetUniqueId()] = dataObject);
        }

        /// <summary>
        /// Compares the snapshot with the expected IDs only if the generator's version counter
        /// still equals the snapshot's, since the expected IDs were gathered outside the lock and a
        /// changed set would mix two states. When neither read finds the version field, both values
        /// are 0 and the comparison runs. Surplus generator IDs are reported first, then missing
        /// ones, until the list passes the limit.
        /// </summary>
        private void CheckUniqueIdGeneratorContent(List<string> messages, (List<string> usedUniqueIds, int version) actualUsedUniqueIds, Dictionary<string, ISchDataObject> expectedUsedUniqueIds, UniqueIdGenerator uniqueIdGenerator)
        {
            bool shouldCheckingBePerformed = false;
            uniqueIdGenerator.LockAndExecute(() =>
            {
                var field = typeof(UniqueIdGenerator).GetField("usedUniqueIds", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (field?.GetValue(uniqueIdGenerator) is HashSet<string> usedUniqueIdsSet)
                {
                    var versionField = typeof(HashSet<string>).GetField("m_version", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    var version = versionField?.GetValue(usedUniqueIdsSet) as int? ?? 0;
                    shouldCheckingBePerformed = version == actualUsedUniqueIds.version;
                }
            });

            if (shouldCheckingBePerformed)
            {
                // Except yields the distinct snapshot IDs absent from the data. For example,
                // generator {A,B,C} against data {A,B,D} reports C here and D in the next loop.
                foreach (var id in actualUsedUniqueIds.usedUniqueIds.Except(expectedUsedUniqueIds.Keys))
                {
                    var commentOrLabel = string.Empty;
                    AddMessage(messages, $"UniqueID = {id} ({(commentOrLabel == string.Empty ? "---" : commentOrLabel)}) is present in the UniqueIdGenerator but isn't a part of the ProjectData.");
                    if (messages.Count > MessagesLimit)
                    {
                        return;
                    }
                }

                foreach (var id in expectedUsedUniqueIds.Keys.Except(actualUsedUniqueIds.usedUniqueIds))
                {
                    var information = GetInformationAboutUniqueIdOwner(expectedUsedUniqueIds[id]);
                    AddMessage(messages, $"UniqueID = {id} ({information}) isn't present in the UniqueIdGenerator but is a part of the ProjectData.");
                    if (messages.Count > MessagesLimit)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// In free-documents projects, root IDs must be unique across schematics, while child IDs
        /// are checked only within their own schematic, against a fresh dictionary that excludes
        /// the root. In other projects, each schematic's dictionary is seeded with its root ID and
        /// checked, and then every collected ID is merged into the project-wide dictionary, so IDs
        /// shared between schematics are reported too.
        /// </summary>
        private IntegrityCheckerResult CheckUniqueIdsUniqueness()
        {
            var messages = new List<string>();
            Dictionary<string, ISchDataObject> uniqueIds = new Dictionary<string, ISchDataObject>();

            if (PathHelper.IsFreeDocumentsProject(projectData.ProjectFilePath))
            {
                foreach (var schematicData in projectData.Schematics.Values)
                {
                    // The child check runs when the root ID was new or, for a duplicated root,
                    // while the list is still at or under the limit.
                    if (AddUniqueId(schematicData.SchData.GetUniqueId(), schematicData.SchData, schematicData) || messages.Count <= MessagesLimit)
                    {
                        CheckUniqueIdsUniqueness(messages, schematicData, new Dictionary<string, ISchDataObject>());
                    }

                    if (messages.Count > MessagesLimit)
                    {
                        break;
                    }
                }
            }
            else
            {
                foreach (var schematicData in projectData.Schematics.Values)
                {
                    var documentUniqueIds = new Dictionary<string, ISchDataObject> { { schematicData.SchData.GetUniqueId(), schematicData.SchData } };
                    CheckUniqueIdsUniqueness(messages, schematicData, documentUniqueIds);
                    if (messages.Count <= MessagesLimit)
                    {
                        foreach (var pair in documentUniqueIds)
                        {
                            // A failed add has already recorded a message; the merge stops only
                            // once that message pushed the list past the limit.
                            if (!AddUniqueId(pair.Key, pair.Value, schematicData) && messages.Count > MessagesLimit)
                            {
                                break;
                            }
                        }
                    }

                    if (messages.Count > MessagesLimit)
                    {
                        break;
                    }
                }
            }

            // Local helper that shares uniqueIds and messages. When the ID is taken, it keeps the
            // first owner, records a message naming both owners and returns false.
            bool AddUniqueId(string uniqueId, ISchDataObject dataObject, SchematicData schematicData)
            {
                if (uniqueIds.TryGetValue(uniqueId, out var alreadyAddedDataObject))
                {
                    AddMessage(messages, $"UniqueID = {uniqueId} is duplicated between two different schematics: {GetInformationAboutUniqueIdOwner(alreadyAddedDataObject)} from {alreadyAddedDataObject.GetOwnerContainer()?.GetType().Name ?? "---"} (SCH:{(alreadyAddedDataObject as SchDataObject)?.GetDocument()?.GetUniqueId()}) & {GetInformationAboutUniqueIdOwner(dataObject)} from {dataObject.GetOwnerContainer()?.GetType().Name ?? "---"} (SCH:{schematicData.SchData.GetUniqueId()})");
                    return false;
                }
                else
                {
                    uniqueIds.Add(uniqueId, dataObject);
                    return true;
                }
            }

            return new IntegrityCheckerResult(messages.Count == 0, string.Join("\n", messages));
        }

        /// <summary>
        /// Walks every child object of the schematic. An empty ID, or an ID already held by a
        /// different instance, produces a message, and the walk returns once the list passes the
        /// limit. Only objects with a new ID are recorded, so the first owner stays in
        /// schUniqueIds, and ReferenceEquals keeps the same instance met twice from counting as a
        /// duplicate.
        /// </summary>
        private void CheckUniqueIdsUniqueness(List<string> messages, SchematicData schematicData, Dictionary<string, ISchDataObject> schUniqueIds)
        {
            foreach (var dataObject in schematicData.SchData.GetAllChildrenOfSchData(true))
            {
                var uniqueId = dataObject.GetUniqueId();
                if (uniqueId.Length == 0)
                {
                    AddMessage(messages, $"Missing UniqueID on {GetInformationAboutUniqueIdOwner(dataObject)} from {dataObject.GetOwnerContainer()?.GetType().Name ?? "---"} ({schematicData.GetFilePath()})");
                    if (messages.Count <= MessagesLimit)
                    {
                        continue;
                    }
                    else
                    {
                        return;
                    }
                }

                if (schUniqueIds.TryGetValue(uniqueId, out var alreadyAddedDataObject) && ReferenceEquals(dataObject, alreadyAddedDataObject) == false)
                {
                    AddMessage(messages, $"UniqueID = {uniqueId} is duplicated in a single schematic ({schematicData.GetFilePath()}): {GetInformationAboutUniqueIdOwner(alreadyAddedDataObject)} from {alreadyAddedDataObject.GetOwnerContainer()?.GetType().Name ?? "---"} & {GetInformationAboutUniqueIdOwner(dataObject)} from {dataObject.GetOwnerContainer()?.GetType().Name ?? "---"}");
                    if (messages.Count <= MessagesLimit)
                    {
                        continue;
                    }
                    else
                    {
                        return;
                    }
                }

                schUniqueIds[uniqueId] = dataObject;
            }
        }

        /// <summary>
        /// Describes an owner for messages by its runtime type name, plus its location text when it
        /// is a graphical object.
        /// </summary>
        private string GetInformationAboutUniqueIdOwner(ISchDataObject dataObject)
        {
            var result = dataObject.GetType().Name;
            if (dataObject is ISchDataGraphicalObject graphicalObject)
            {
                result += $" {graphicalObject.GetLocation().GetString()}";
            }

            return result;
        }

        /// <summary>
        /// Adds messages while fewer than MessagesLimit exist, appends "and more..." at exactly the
        /// limit, and drops everything beyond that. With a limit of 50, the 51st call stores the
        /// marker and callers then see Count 51 &gt; MessagesLimit.
        /// </summary>
        private void AddMessage(List<string> messages, string newMessage)
        {
            if (messages.Count < MessagesLimit)
            {
                messages.Add(newMessage);
            }
            else if (messages.Count == MessagesLimit)
            {
                messages.Add("and more...");
            }
        }
    }
}
