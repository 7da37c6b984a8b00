/*
 * Wraps a schematic harness component for property editing, covering its length unit, physical
 * models, associated parts and the cavity rows of its pins, plus navigation toward the wiring
 * diagram the component came from. Cavity edits arrive as row indexes into the cached cavity
 * collection. They are mapped to the pins that own those rows, applied inside InvokeDomainMethod,
 * and followed by a Cavities property change. The length unit, the physical model list and the
 * cavity collection are cached in fields and loaded on first use. The index-based cavity methods
 * read CavitiesNoRefresh so that indexes keep meaning the rows the caller saw. Associated-part
 * calls are forwarded unchanged to a separate owner object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using InteractiveProperties.Providers.Harness.DataModel.Collections;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.DataObjects;
using InteractiveProperties.Providers.Harness.DataModel.Helpers;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using DXP;
using EDP;
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    /// <summary>
    /// Adds the harness-specific roles of its three interfaces to the schematic component data
    /// object; ParentObject is narrowed to ISch_HarnessComponent further down.
    /// </summary>
    public class SchHarnessComponentDataObject : SchComponentDataObject, IAssociatedPartsOwnerDataObject, ICavitiesOwnerDataObject, IHarnessLengthUnitProvider
    {
        #region Fields

        /// <summary>
        /// Receives every associated-part call; this class adds no logic of its own around them.
        /// </summary>
        private AssociatedPartsOwnerDataObject associatedPartsOwner;

        /// <summary>
        /// Null means not yet read; LengthUnit fills it on demand, and UpdateLengthUnit can reset
        /// it to null to force a fresh read.
        /// </summary>
        private THarnessLengthUnit? lengthUnit;

        /// <summary>
        /// Null until PhysicalModels or CreateImageParameter first loads it from the parent
        /// component.
        /// </summary>
        private List<SchPhysicalModelWrapper> physicalModels;

        /// <summary>
        /// Built once and then refreshed in place by Cavities, so indexes taken from one read still
        /// match CavitiesNoRefresh until the next refresh.
        /// </summary>
        private SchHarnessCavitiesCollection cavities;

        #endregion


        #region Properties

        public IEnumerable<SchPinWrapper> Pins => GetPins(TObjectId.ObjId_SchHarnessPin);

        /// <summary>
        /// Each of these three checks the type of the owner document and returns false when there
        /// is no parent component.
        /// </summary>
        public bool IsHarnessLayoutDrawingDocument => ParentObject?.GetState_OwnerSchDocument() is ISch_HarnessLayoutDrawing;

        public bool IsHarnessWiringDiagramDocument => ParentObject?.GetState_OwnerSchDocument() is ISch_HarnessWiringDiagram;

        public bool IsHarnessLibraryDocument => ParentObject?.GetState_OwnerSchDocument() is ISch_HarnessLibrary;

        #endregion



        #region IHarnessLengthUnitProvider

        public event EventHandler<HarnessLengthUnitChangedEventArgs> LengthUnitChanged;

        /// <summary>
        /// Reads the document only on the first access after construction or after
        /// UpdateLengthUnit(null); later reads return the cached value.
        /// </summary>
        public THarnessLengthUnit LengthUnit
        {
            get
            {
                if (!lengthUnit.HasValue)
                {
                    lengthUnit = GetLengthUnit();
                }

                return lengthUnit.Value;
            }
        }

        private THarnessLengthUnit GetLengthUnit()
        {
            // Any document that is not a harness document, including a null one, yields the metric
            // unit.
            return Document is not ISch_HarnessDocument harnessDocument ? THarnessLengthUnit.HARNESS_LENGTH_UNIT_METRIC : harnessDocument.GetState_LengthUnit();
        }

        public void UpdateLengthUnit(THarnessLengthUnit? unit = null)
        {
            // Passing a value stores it as given; passing null clears the cache, so reading
            // LengthUnit on the next line reloads it from the document. Either way the event is
            // raised with the resulting unit, even if that unit did not change.
            lengthUnit = unit;
            OnLengthUnitChanged(new HarnessLengthUnitChangedEventArgs(LengthUnit));
        }

        protected virtual void OnLengthUnitChanged(HarnessLengthUnitChangedEventArgs args)
        {
            LengthUnitChanged?.Invoke(this, args);
        }

        #endregion


        #region IPhysicalModelsOwner

        /// <summary>
        /// Loaded on first read; CreateImageParameter and RemovePhysicalModel modify this list.
        /// CreateImageParameter loads it if needed; RemovePhysicalModel assumes it was already loaded.
        /// </summary>
        public IEnumerable<SchPhysicalModelWrapper> PhysicalModels => physicalModels ??= PhysicalModelUtils.GetPhysicalModels(ParentObject);

        public ISch_ImageParameter CreateImageParameter()
        {
           // Loaded first so the list exists for the Add below.
           physicalModels ??= PhysicalModelUtils.GetPhysicalModels(ParentObject);
           (ParentObject as IParametrizedGroup).AddImageParameter(string.Empty, string.Empty, out var parameter);
           // If the parent yields no image parameter, null is returned and the cached list is left
           // unchanged.
           if (parameter is not ISch_ImageParameter imageParameter)
            {
                return null;
            }

            physicalModels.Add(new SchPhysicalModelWrapper(imageParameter));

            return imageParameter;
        }

        /// <summary>
        /// Runs the caller's setter and the owner's update in one InvokeDomainMethod call, and
        /// returns null when the parent is not an ISchPhysicalModelsOwner. The cached
        /// physicalModels list is not touched here.
        /// </summary>
        public ISch_ImageParameter UpdatePhysicalModel(ISch_ImageParameter parameter, Action datamodelSetter)
        {
            ISch_ImageParameter updatedParameter = null;
            InvokeDomainMethod(ParentObject, () =>
            {
                datamodelSetter();
                updatedParameter = (ParentObject as ISchPhysicalModelsOwner)?.UpdatePhysicalModel(parameter, false);
            });
            return updatedParameter;
        }

        public void RemovePhysicalModel(SchPhysicalModelWrapper parameter)
        {
            if (parameter is null)
            {
                return;
            }

            InvokeDomainMethod(ParentObject, () =>
            {
                // The cached wrapper is removed only when the domain removal reports success,
                // which keeps the list in step with the parent.
                if ((ParentObject as ISchPhysicalModelsOwner)?.RemovePhysicalModel(parameter.Parameter) ?? false)
                {
                    physicalModels.Remove(parameter);
                }
            });
        }
        #endregion


        #region IAssociatedPartsOwnerDataObject

        /// <summary>
        /// Each associated-part member here forwards straight to associatedPartsOwner.
        /// </summary>
        public bool AddAssociatedPart(List<ISch_HarnessComponent> components = null)
        {
            return associatedPartsOwner.AddAssociatedPart(components);
        }


        public void RemoveAssociatedPart(List<int> indexes)
        {
            associatedPartsOwner.RemoveAssociatedPart(indexes);
        }

        public void EditAssociatedPart(List<int> indexes)
        {
            associatedPartsOwner.EditAssociatedPart(indexes);
        }

        public void UpdateAssociatedPartsToLatestRevision()
        {
            associatedPartsOwner.UpdateAssociatedPartsToLatestRevision();
        }

        public SchHarnessAssociatedPartsCollection AssociatedParts => associatedPartsOwner.AssociatedParts;

        #endregion


        #region ICavitiesOwnerDataObject

        /// <summary>
        /// Every read refreshes the cached collection, so use CavitiesNoRefresh when row indexes
        /// from an earlier read must stay valid.
        /// </summary>
        public SchHarnessCavitiesCollection Cavities => GetCavities();

        public SchHarnessCavitiesCollection CavitiesNoRefresh => cavities ?? GetCavities();

        private SchHarnessCavitiesCollection GetCavities()
        {
            if (cavities == null)
            {
                cavities = new SchHarnessCavitiesCollection(ParentObject, this);
            }
            else
            {
                cavities.Refresh();
            }

            return cavities;
        }

        /// <summary>
        /// Maps row indexes to the distinct pins that own them; rows 0, 1 and 4 on pins A, A and B
        /// give the id set {A, B}. Returns null for null or empty input, or when there is no
        /// parent.
        /// </summary>
        private IDictionary<string, ISch_HarnessCavityPartsOwner> GetCavitiesOwnersByIndex(ICollection<int> indexes)
        {
            if (indexes == null || !indexes.Any() || ParentObject == null)
            {
                return null;
            }

            HashSet<string> pinsUniqueIds = new HashSet<string>();
            foreach (int index in indexes)
            {
                pinsUniqueIds.Add(CavitiesNoRefresh[index].PinUniqueId);
            }

            return GetCavitiesOwnersByPinsUniqueIds(pinsUniqueIds);
        }

        /// <summary>
        /// Walks only the direct harness pins of the component and stops as soon as every requested
        /// id is found. Ids with no matching pin are absent from the result, and an empty id set
        /// returns null.
        /// </summary>
        private IDictionary<string, ISch_HarnessCavityPartsOwner> GetCavitiesOwnersByPinsUniqueIds(ICollection<string> pinsUniqueIds)
        {
            if (!pinsUniqueIds.Any())
            {
                return null;
            }

            Dictionary<string, ISch_HarnessCavityPartsOwner> cavitiesOwners = new Dictionary<string, ISch_HarnessCavityPartsOwner>();
            var parentIterator = ParentObject.SchIterator_Create();
            try
            {
                parentIterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                var objSet = new TObjectSet(TObjectId.ObjId_SchHarnessPin);
                parentIterator.AddFilter_ObjectSet(ref objSet);
                ISch_HarnessPin planePin = parentIterator.FirstSchObject() as ISch_HarnessPin;

                while (planePin != null)
                {
                    string uniqueId = planePin.GetState_UniqueId();
                    if (pinsUniqueIds.Contains(uniqueId))
                    {
                        cavitiesOwners.Add(uniqueId, planePin as ISch_HarnessCavityPartsOwner);

                        if (cavitiesOwners.Count == pinsUniqueIds.Count)
                        {
                            break;
                        }
                    }

                    planePin = parentIterator.NextSchObject() as ISch_HarnessPin;
                }

                return cavitiesOwners;
            }
            finally
            {
                // The iterator is destroyed in finally, so it is released on the early break as
                // well as on an exception.
                ParentObject.SchIterator_Destroy(ref parentIterator);
            }
        }

        /// <summary>
        /// Only managed cavities that are not unavailable are updated. Because |= does not
        /// short-circuit, every eligible cavity is updated even after one has reported a change;
        /// the lambda returns whether any of them did.
        /// </summary>
        public void UpdateCavitiesToLatestRevision()
        {
            InvokeDomainMethod(ParentObject, () =>
            {
                bool updatedItem = false;
                foreach (SchHarnessCavityWrapper cavity in CavitiesNoRefresh)
                {
                    if (cavity.IsManaged && !cavity.IsUnavailable)
                    {
                        updatedItem |= cavity.UpdateToVaultItemRevision();
                    }
                }

                return updatedItem;
            });
        }

        /// <summary>
        /// Turns a collection row into the cavity's position among the same-type cavities of the
        /// same pin by counting the adjacent earlier rows that share both. Locators and row 0
        /// always map to position 0. Example: at row 5, if rows 3 and 4 match and row 2 does not,
        /// index becomes 4, the loop stops at previousIndex 2, and it returns 4 - 2 = 2.
        /// </summary>
        private int GetCavityIndex(THarnessCavityPartType cavityType, int index)
        {
            if (cavityType == THarnessCavityPartType.HARNESS_CAVITY_PART_LOCATOR || index == 0)
            {
                return 0;
            }

            //Get number of items before current cavity type and pin
            THarnessCavityPartType currentCavityType = CavitiesNoRefresh[index].CavityType;
            string pinUniqueId = CavitiesNoRefresh[index].PinUniqueId;
            // index is decremented in the same step that starts previousIndex, so index -
            // previousIndex is the number of matching rows passed.
            for (int previousIndex = index = index - 1; previousIndex >= 0; previousIndex--)
            {
                if (CavitiesNoRefresh[previousIndex].CavityType != currentCavityType || CavitiesNoRefresh[previousIndex].PinUniqueId != pinUniqueId)
                {
                    return index - previousIndex;
                }
            }

            // Reached when every earlier row shares the type and pin, so all of them are counted.
            return index + 1;
        }

        /// <summary>
        /// Returns null when the owner has no item of this type; the cavity methods take the newest
        /// item to be the last one.
        /// </summary>
        private ISch_HarnessComponent GetLastCavityOfType(THarnessCavityPartType cavityType, ISch_HarnessCavityPartsOwner cavitiesOwner)
        {
            int count = cavitiesOwner.GetCount(cavityType);
            return count > 0 ? cavitiesOwner.GetItem(cavityType, count - 1) : null;
        }

        /// <summary>
        /// Adds one cavity of the given type to each distinct pin behind the selected rows. For a
        /// single-cavity type, a pin is skipped if it already holds one, meaning a non-zero count
        /// with a non-null first item; for other types every pin is kept. When no pin remains,
        /// nothing happens and no change is raised.
        /// </summary>
        public void AddCavity(THarnessCavityPartType cavityType, ICollection<int> indexes)
        {
            IDictionary<string, ISch_HarnessCavityPartsOwner> cavitiesOwnersByPinGuid = GetCavitiesOwnersByIndex(indexes);
            List<ISch_HarnessCavityPartsOwner> cavitiesOwners = cavitiesOwnersByPinGuid?.Values
                .Where(HarnessCavityPartTypeHelper.IsSingleCavityType(cavityType) ? owner => (owner.GetCount(cavityType) == 0 || owner.GetFirst(cavityType) == null) : (Func<ISch_HarnessCavityPartsOwner, bool>)(owner => true)).ToList();

            if (cavitiesOwners == null || !cavitiesOwners.Any())
            {
                return;
            }

            InvokeDomainMethod(ParentObject, () =>
            {
                ISch_HarnessComponent lastAddedCavity = null;
                foreach (ISch_HarnessCavityPartsOwner cavitiesOwner in cavitiesOwners)
                {
                    // The pull-off and strip lengths are taken off the pin itself before the add
                    // so they can be moved onto the new cavity; for types other than the locator,
                    // they are not carried over.
                    string pullOffLength = RemoveParameterAndReturnValue(cavitiesOwner as ISch_ParametrizedGroup, "PullOffLength");
                    string stripLength = RemoveParameterAndReturnValue(cavitiesOwner as ISch_ParametrizedGroup, "StripLength");

                    // A failed add returns false from the lambda and ends the loop for the
                    // remaining pins.
                    if (!cavitiesOwner.AddItem(cavityType, lastAddedCavity))
                    {
                        return false;
                    }

                    // The first added cavity is kept for later pins, while the parameter handling
                    // below writes to the cavity just added for this pin.
                    ISch_HarnessComponent addedCavity = GetLastCavityOfType(cavityType, cavitiesOwner);
                    if (lastAddedCavity == null)
                    {
                        lastAddedCavity = addedCavity;
                    }

                    //Parameter handling
                    //Checks and changes values
                    AddSetOrRemoveParameterValue(addedCavity, cavityType, "PullOffLength", pullOffLength);
                    AddSetOrRemoveParameterValue(addedCavity, cavityType, "StripLength", stripLength);
                }

                return true;
            });

            OnPropertyChanged(nameof(Cavities));
        }

        /// <summary>
        /// Settles one length parameter on a cavity. For a locator with no such parameter and a
        /// non-empty value, a hidden parameter is added. An existing parameter is removed when the
        /// value is empty or the type is not a locator; otherwise it gets the new text. Example: a
        /// locator that already has StripLength, given value 5, gets its text set to 5, while a
        /// non-locator with no parameter is left alone.
        /// </summary>
        private static void AddSetOrRemoveParameterValue(ISch_ParametrizedGroup parametrizedGroup, THarnessCavityPartType cavityType, string paramName, string paramValue)
        {
            if (parametrizedGroup == null)
            {
                return;
            }

            ISch_Parameter param = GetParameterByName(parametrizedGroup, paramName);

            if (cavityType == THarnessCavityPartType.HARNESS_CAVITY_PART_LOCATOR && param == null && !string.IsNullOrEmpty(paramValue))
            {
                parametrizedGroup.Add_Parameter(paramName, paramValue, out param);
                param.SetState_IsHidden(true);
                return;
            }

            if (param != null)
            {
                if (string.IsNullOrEmpty(paramValue) || cavityType != THarnessCavityPartType.HARNESS_CAVITY_PART_LOCATOR)
                {
                    //parameter was previously defined, and we want to delete it since we moved away from harness cavity part locator
                    //or the value of the parameter is empty
                    parametrizedGroup.Remove_Parameter(param);
                    return;
                }

                //parameter previously defined and it got changed
                param.SetState_Text(paramValue);
            }
        }

        /// <summary>A cavity owner is a harness component or pin, each of which finds its parameters by name.</summary>
        private static ISch_Parameter GetParameterByName(ISch_ParametrizedGroup parametrizedGroup, string paramName) =>
            (parametrizedGroup as ISch_HarnessComponent)?.GetState_SchParameterByName(paramName) ?? (parametrizedGroup as ISch_HarnessPin)?.GetState_SchParameterByName(paramName);

        /// <summary>
        /// Removes the named parameter from the group and returns its text, or null when there is
        /// none; the text is read from the same parameter object after the removal.
        /// </summary>
        private static string RemoveParameterAndReturnValue(ISch_ParametrizedGroup parametrizedGroup, string paramName)
        {
            ISch_Parameter param = GetParameterByName(parametrizedGroup, paramName);

            if (param == null)
            {
                return null;
            }

            parametrizedGroup.Remove_Parameter(param);

            return param.GetState_Text();
        }

        /// <summary>
        /// Rows are removed from the highest index down, so deleting a later cavity of a pin does
        /// not shift the position GetCavityIndex computes for an earlier one. The cached rows are
        /// not refreshed during the loop, and rows with no part are skipped.
        /// </summary>
        public void RemoveCavity(ICollection<int> indexes)
        {
            if (indexes == null || !indexes.Any())
            {
                return;
            }

            IDictionary<string, ISch_HarnessCavityPartsOwner> cavitiesOwners = GetCavitiesOwnersByIndex(indexes);
            if (cavitiesOwners == null || !cavitiesOwners.Any())
            {
                return;
            }

            InvokeDomainMethod(ParentObject, () =>
            {
                foreach (int index in indexes.OrderByDescending(i => i))
                {
                    SchHarnessCavityWrapper cavityWrapper = CavitiesNoRefresh[index];
                    if (cavityWrapper.Part != null)
                    {
                        cavitiesOwners[cavityWrapper.PinUniqueId].Remove(cavityWrapper.CavityType, GetCavityIndex(cavityWrapper.CavityType, index));
                    }
                }
            });

            OnPropertyChanged(nameof(Cavities));
        }

        /// <summary>
        /// Collects every row whose pin id is in the given set, compared without case, and removes
        /// those rows through the index overload; when no rows match, nothing changes.
        /// </summary>
        public void RemoveCavity(ICollection<string> pinsUniqueIds)
        {
            List<int> removedCavitiesIndexes = new List<int> { };
            for (var i = 0; i < CavitiesNoRefresh.Count; i++)
            {
                if (pinsUniqueIds.Contains(CavitiesNoRefresh[i].PinUniqueId, StringComparer.OrdinalIgnoreCase))
                {
                    removedCavitiesIndexes.Add(i);
                }
            }

            RemoveCavity(removedCavitiesIndexes);
        }

        /// <summary>
        /// Replaces the cavity at each selected row with a new one of the same type, working from
        /// the highest row down for the same reason as RemoveCavity.
        /// </summary>
        public void EditCavity(ICollection<int> indexes)
        {
            if (indexes == null || !indexes.Any())
            {
                return;
            }

            IDictionary<string, ISch_HarnessCavityPartsOwner> cavitiesOwners = GetCavitiesOwnersByIndex(indexes);
            if (cavitiesOwners == null || !cavitiesOwners.Any())
            {
                return;
            }

            InvokeDomainMethod(ParentObject, () =>
            {
                ISch_HarnessComponent lastAddedCavity = null;
                foreach (int index in indexes.OrderByDescending(i => i))
                {
                    string pullOffLength = null;
                    string stripLength = null;

                    THarnessCavityPartType cavityType = CavitiesNoRefresh[index].CavityType;
                    ISch_HarnessCavityPartsOwner owner = cavitiesOwners[CavitiesNoRefresh[index].PinUniqueId];
                    // cavityIndex stays -1 when the pin has no item of this type, and in that case
                    // nothing is removed after the add.
                    int cavityIndex = -1;
                    if (owner.GetCount(cavityType) > 0)
                    {
                        //Get cavity properties to be added as parameters, if the cavity type match
                        cavityIndex = GetCavityIndex(cavityType, index);
                        if (cavityType == THarnessCavityPartType.HARNESS_CAVITY_PART_LOCATOR)
                        {
                            // For a locator, the lengths are read from the existing locator item
                            // rather than removed, because that item itself is removed below.
                            ISch_HarnessComponent locator = owner.GetItem(cavityType, cavityIndex);

                            pullOffLength = locator.GetState_SchParameterByName("PullOffLength")?.GetState_Text();
                            stripLength = locator.GetState_SchParameterByName("StripLength")?.GetState_Text();
                        }
                    }
                    else if (cavityType == THarnessCavityPartType.HARNESS_CAVITY_PART_LOCATOR)
                    {
                        // With no existing locator, the lengths are taken off the pin, as
                        // AddCavity does.
                        pullOffLength = RemoveParameterAndReturnValue(owner as ISch_ParametrizedGroup, "PullOffLength");
                        stripLength = RemoveParameterAndReturnValue(owner as ISch_ParametrizedGroup, "StripLength");
                    }

                    // A failed add returns false and ends the loop for the remaining rows.
                    if (!owner.AddItem(cavityType, lastAddedCavity))
                    {
                        return false;
                    }

                    // The new item is added before the old one is removed, and GetLastCavityOfType
                    // then reads the last item of the type as the new one; the removal uses the
                    // old item's position computed above.
                    if (cavityIndex >= 0)
                    {
                        //remove the replaced item.
                        owner.Remove(cavityType, cavityIndex);
                    }

                    ISch_HarnessComponent addedCavity = GetLastCavityOfType(cavityType, owner);
                    if (lastAddedCavity == null)
                    {
                        lastAddedCavity = addedCavity;
                    }

                    //Parameter handling
                    AddSetOrRemoveParameterValue(addedCavity, cavityType, "PullOffLength", pullOffLength);
                    AddSetOrRemoveParameterValue(addedCavity, cavityType, "StripLength", stripLength);
                }

                return true;
            });

            OnPropertyChanged(nameof(Cavities));
        }

        /// <summary>
        /// Adds the supplied cavity under the pin with the given id, passing it as the second
        /// argument to AddItem. Nothing happens if that pin is not among the component's direct
        /// pins or is not a cavity parts owner, and the AddItem result is not checked.
        /// </summary>
        public void EditCavity(string pinUniqueId, THarnessCavityPartType cavityType, ISch_HarnessComponent cavity)
        {
            IDictionary<string, ISch_HarnessCavityPartsOwner> cavitiesOwners = GetCavitiesOwnersByPinsUniqueIds(new List<string>(1) { pinUniqueId });
            if (cavitiesOwners == null || !cavitiesOwners.Any() || cavitiesOwners.First().Value == null)
            {
                return;
            }

            ISch_HarnessCavityPartsOwner cavitiesOwner = cavitiesOwners.First().Value;

            InvokeDomainMethod(ParentObject, () =>
            {
                cavitiesOwner.AddItem(cavityType, cavity);
            });

            OnPropertyChanged(nameof(Cavities));
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Both constructors end with OnCreating; the second first passes the component and helper
        /// to the base.
        /// </summary>
        public SchHarnessComponentDataObject()
        {
            OnCreating();
        }

        public SchHarnessComponentDataObject(ISch_HarnessComponent parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        #endregion

        /// <summary>
        /// Hides the base property with a cast, so it is null whenever the base parent is not a
        /// harness component; the null-conditional uses in this class rely on that.
        /// </summary>
        protected new ISch_HarnessComponent ParentObject => base.ParentObject as ISch_HarnessComponent;

        public override int ObjectId => (int)TObjectId.ObjId_SchHarnessComponent;

        #region WiringDiagramOriginUniqueId
        /// <summary>
        /// Read from the component on every access, with no caching.
        /// </summary>
        public string WiringDiagramOriginUniqueId => GetWiringDiagramOriginUniqueId();

        private string GetWiringDiagramOriginUniqueId()
        {
            return ParentObject.GetState_WiringDiagramOriginUniqueId();
        }
        #endregion


        #region Navigate
        /// <summary>
        /// Scans the project's logical documents for a harness wiring diagram that contains the
        /// component named by the origin id, and starts navigation only for the first match. The
        /// cross-probe target itself is resolved from this component's own owner document by
        /// NavigateToComponentOnWiringDiagram. Does nothing when there is no project.
        /// </summary>
        public void NavigateToWiringDiagram()
        {
            var diagramUniqueId = ParentObject?.GetState_WiringDiagramOriginUniqueId();
            var project = ParentObject?.GetProject();

            if (project == null)
            {
                return;
            }

            var docCount = project.DM_LogicalDocumentCount();
            for (var i = 0; i < docCount; ++i)
            {
                var doc = project.DM_LogicalDocuments(i);
                // Navigation is started once, for the first wiring diagram that contains the
                // origin component.
                if (doc.DM_ObjectKind() == DMObjectKind.eHarnessDiagramDocument && HasComponentId(doc, diagramUniqueId))
                {
                    NavigateToComponentOnWiringDiagram();
                    break;
                }
            }
        }

        /// <summary>
        /// Compiles the document first so its component list is current, then compares each
        /// component's decoded unique id with the given one, ignoring case; components whose handle
        /// does not decode are skipped.
        /// </summary>
        private bool HasComponentId(IDocument logicalDoc, string uniqueId)
        {
            logicalDoc.DM_Compile();

            var componentsCount = logicalDoc.DM_ComponentCount();
            for (var i = 0; i < componentsCount; ++i)
            {
                var schHandle = logicalDoc.DM_Components(i).DM_SchHandle();
                if (Utils.DecodeHandle(schHandle, out _, out var uniqueIdOfComponentInDoc) &&
                    string.Equals(uniqueId, uniqueIdOfComponentInDoc, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the logical document for the owner schematic document, compiles it, resolves this
        /// component in it, and broadcasts a cross-probe notification carrying that component and
        /// the document path. Returns quietly when no logical document matches.
        /// </summary>
        private void NavigateToComponentOnWiringDiagram()
        {
            var parentDocument = FindParentDocument();
            if (parentDocument == null)
            {
                return;
            }

            parentDocument.DM_Compile();
            var parentComponent = FindParentComponent(parentDocument);

            var filepath = parentDocument.DM_FullPath();
            DXP.GlobalVars.Client.BroadcastNotification(new CrossProbeNotification(
                180, parentComponent, filepath));
        }

        /// <summary>
        /// Matches the owner schematic document's unique id against each logical document id,
        /// ignoring case; returns null when there is no owner document or no match.
        /// </summary>
        private IDocument FindParentDocument()
        {
            var project = ParentObject?.GetProject();
            var parentSchDoc = ParentObject?.GetState_OwnerSchDocument();
            if (parentSchDoc == null)
            {
                return null;
            }

            var parentSchDocUniqueId = parentSchDoc.GetState_UniqueId();
            var logicalDocsCount = project.DM_LogicalDocumentCount();
            for (var i = 0; i < logicalDocsCount; ++i)
            {
                var logicalDoc = project.DM_LogicalDocuments(i);
                var logicalDocUniqueId = logicalDoc.DM_DocumentID();

                if (string.Equals(parentSchDocUniqueId, logicalDocUniqueId, StringComparison.OrdinalIgnoreCase))
                {
                    return logicalDoc;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same handle decoding and case-insensitive comparison as HasComponentId, but
        /// with this component's own unique id; returns null if no component matches.
        /// </summary>
        private IComponent FindParentComponent(IDocument parentDocument)
        {
            var selectedComponentId = ParentObject?.GetState_UniqueId();

            int count = parentDocument.DM_ComponentCount();
            for (int i = 0; i < count; i++)
            {
                var component = parentDocument.DM_Components(i);
                if (Utils.DecodeHandle(component.DM_SchHandle(),
                        out _,
                        out var componentId) &&
                    string.Equals(selectedComponentId, componentId, StringComparison.OrdinalIgnoreCase))
                {
                    return component;
                }
            }

            return null;
        }

        #endregion
    }
}
