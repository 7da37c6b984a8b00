/*
 * Receives the difference callbacks made by the comparison runner and turns them into entries in
 * the ChangesReport given to the constructor, writing a debug log line for each one it records.
 * The handlers for added and removed objects, extra members, schematic objects, component
 * parameters and several single-property changes pass the base-side and current-side objects to a
 * report method. Many other callbacks have empty bodies and leave the report as it is. The project
 * and connective fields are plain storage: the comparers fill them before a run, and the runner
 * can read them back through the getters.
 */
using Differences.Interfaces;
using RT_Workspace;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RT_CommonInterfaces;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.LogicalChangesReport;
using Melnotro.Comparison.Contracts.Report;
using RT_LoggerInterfaces;

namespace Melnotro.Comparison.Comparer
{
    class DifferenceManager
        : IDifferenceManager
    {
        /// <summary>
        /// Shared with Comparer.Execute, which builds it after the run; every recording callback
        /// below writes here, and this class keeps no differences of its own.
        /// </summary>
        private readonly ChangesReport report;
        private readonly ILogger logger;

        /// <summary>
        /// Stored and returned as given; no method in this class reads them except the matching
        /// getters.
        /// </summary>
        private IProject project1;
        private IProject project2;
        private IDMObject connective1;
        private IDMObject connective2;

        /// <summary>
        /// Neither argument is checked, so a null report or logger fails only when a callback first
        /// uses it.
        /// </summary>
        public DifferenceManager(ChangesReport report, ILogger logger)
        {
            this.report = report;
            this.logger = logger;
        }

        
        /// <summary>
        /// Has an empty body, so clearing the manager keeps the differences already written to the
        /// report.
        /// </summary>
        void IDifferenceManager.Clear()
        { }

        public IProject GetProject1()
            => project1;

        public IProject GetProject2()
            => project2;

        public void SetProject1(IProject value)
            => project1 = value;

        public void SetProject2(IProject value)
            => project2 = value;

        public IDMObject GetConnective1()
            => connective1;

        public IDMObject GetConnective2()
            => connective2;

        /// <summary>
        /// The setters overwrite without checks; PhysicalComparer calls the connective setters
        /// again before each per-document run, so the getters reflect the document pair currently
        /// being compared.
        /// </summary>
        public void SetConnective1(IDMObject value)
            => connective1 = value;

        public void SetConnective2(IDMObject value)
            => connective2 = value;

        void IDifferenceManager.CreateDifferenceObject_ExtraObject(IDocument ownerDocument, IDocument document1, IDocument document2, IDMObject objectInDocument1, IDMObject objectInDocument2)
        {
            // At least one side must be present, and when only one object is given, the non-null
            // side decides whether it counts as removed or added.
            if (objectInDocument1 == null && objectInDocument2 == null)
                throw new ArgumentNullException(nameof(IDifferenceManager.CreateDifferenceObject_ExtraObject));

            // When both objects are non-null, the base-side one wins and the object is recorded as
            // removed; objectInDocument2 is then ignored.
            if (objectInDocument1 != null)
            {
                var o1 = objectInDocument1;
                report.AddRemovedObject(o1);
                logger.Debug($"RemovedObject: {o1.DM_ObjectKind()}, {o1.DM_LongDescriptorString()}, {o1.DM_OwnerDocumentName()}");
            }
            else
            {
                // Reached only when objectInDocument1 is null, so the check above guarantees
                // objectInDocument2 is non-null here.
                var o2 = objectInDocument2;
                report.AddAddedObject(o2);
                logger.Debug($"AddedObject: {o2.DM_ObjectKind()}, {o2.DM_LongDescriptorString()}, {o2.DM_OwnerDocumentName()}");
            }
        }

        void IDifferenceManager.CreateDifferenceObject_ComponentComment(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            // Like the other single-property handlers, this passes both objects and a property tag
            // to the report and builds the log line from the current-side object, so the logging
            // call dereferences objectInDocument2.
            report.AddPropertyDifference(objectInDocument1, objectInDocument2, DmObjectProperty.Comment);

            var o2 = objectInDocument2;
            logger.Debug($"ComponentCommentChanged: {o2.DM_ObjectKind()}, {o2.DM_LongDescriptorString()}");
        }

        void IDifferenceManager.CreateDifferenceObject_ComponentDescription(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            report.AddPropertyDifference(objectInDocument1, objectInDocument2, DmObjectProperty.Description);

            var o2 = objectInDocument2;
            logger.Debug($"ComponentDescriptionChanged: {o2.DM_ObjectKind()}, {o2.DM_LongDescriptorString()}");
        }

        void IDifferenceManager.CreateDifferenceObject_ComponentDesignator(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            report.AddPropertyDifference(objectInDocument1, objectInDocument2, DmObjectProperty.Designator);

            var o2 = objectInDocument2;
            logger.Debug($"ComponentDesignatorChanged: {o2.DM_ObjectKind()}, {o2.DM_LongDescriptorString()}");
        }

        /// <summary>
        /// Each item of changes describes one parameter difference on the component pair. A
        /// modified parameter is checked for a change in its plain value and then for changes in
        /// each variant value. Every other modification kind, meaning an added or removed
        /// parameter, is attached as an item under the component's entry in the report.
        /// </summary>
        void IDifferenceManager.CreateDifferenceObject_ComponentParameters(IInterfaces changes, IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            // Fetched once for the component pair and used only in the added-or-removed branch,
            // where each such parameter is attached to it.
            var objChanges = report.GetOrAddObjectChanges(objectInDocument1, objectInDocument2);

            // The count is read once into i and items are taken by index j from 0 to i-1; the
            // explicit cast to IComponentParametersChange throws if the runner supplies another
            // type.
            for (int i = changes.GetCount(), j = 0; j < i; j++)
            {
                // get the parameter changes
                var parameterChange = (IComponentParametersChange)changes.GetItem(j);
                // p1 is the reference-side parameter and p2 the target side; which of them is
                // present depends on the modification kind.
                var p1 = parameterChange.GetReferenceParameter();
                var p2 = parameterChange.GetTargetParameter();   // target can be null depending on the ModificationKind

                // Only modified parameters are compared value by value, and in this branch both p1
                // and p2 are dereferenced.
                if (parameterChange.GetModificationKind() == TModificationKind.eModifiedObject)
                {
                    // check local changes
                    var value1 = DifferenceHelper.GetPropertyValue(p1, DmObjectProperty.Value);
                    var value2 = DifferenceHelper.GetPropertyValue(p2, DmObjectProperty.Value);

                    // The plain value is reported only when SameText says the two texts differ;
                    // the variant check below runs either way.
                    if (!value1.SameText(value2))
                    {
                        report.AddPropertyDifference(p1, p2, objectInDocument1, objectInDocument2, DmObjectProperty.Value);
                        // The log names the component through DifferenceHelper.GetDisplayText on
                        // the current-side object, and names both parameters by their long
                        // descriptors.
                        logger.Debug($"ComponentParameterValueChanged: {DifferenceHelper.GetDisplayText(objectInDocument2)} - {p1.DM_LongDescriptorString()}, {p2.DM_LongDescriptorString()}");
                    }

                    // check variations
                    var variationItems1 = p1.GetVariedValueItems().ToArray();
                    var variationItems2 = p2.GetVariedValueItems().ToArray();
                    // Math.Max makes the loop cover every item of the longer list, so variants
                    // present on only one side are still visited.
                    var itemCount = Math.Max(variationItems1.Length, variationItems2.Length);

                    for (int iVar = 0; iVar < itemCount; iVar++)
                    {
                        var it1 = variationItems1.Length > iVar ? variationItems1[iVar] : null;
                        var it2 = variationItems2.Length > iVar ? variationItems2[iVar] : null;

                        // The null-conditional calls yield null for a missing item instead of
                        // throwing.
                        var value1_Var = it1?.DM_VariedValue();
                        var value2_Var = it2?.DM_VariedValue();
                        if (!value1_Var.SameText(value2_Var))
                        {
                            // Because iVar stays below the longer list's length, at least one of
                            // it1 and it2 is non-null, so it2 ?? it1 always yields an item whose
                            // variant name labels the entry, with the current side preferred.
                            report.AddPropertyDifference(p1, p2, objectInDocument1, objectInDocument2, DmObjectProperty.Value, (it2 ?? it1).DM_VariantName(), value1_Var, value2_Var);
                            logger.Debug($"ComponentParameterValueChanged: {DifferenceHelper.GetDisplayText(objectInDocument2)} - {p1.DM_LongDescriptorString()}, {p2.DM_LongDescriptorString()}; VariantName={(it2 ?? it1).DM_VariantName()}");
                        }
                    }
                }
                else
                {
                    // object added or removed
                    var added = objChanges.AddItem(p1, p2);
                    logger.Debug($"ComponentParametersChanged: {added.AnyObject.DM_ObjectKind()}, {added.DisplayText}, {added.ChangesKind}");
                }
            }
        }

        void IDifferenceManager.CreateDifferenceObject_NetName(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            // Net name changes use the same property-difference path as the component fields,
            // recorded on whatever object pair the runner passes.
            report.AddPropertyDifference(objectInDocument1, objectInDocument2, DmObjectProperty.NetName);

            var o2 = objectInDocument2;
            logger.Debug($"NetNameChanged: {o2.DM_ObjectKind()}, {o2.DM_LongDescriptorString()}");
        }

        void IDifferenceManager.CreateDifferenceObject_ExtraMember(IDocument ownerDocument, IDocument document1, IDocument document2, IDMObject objectInDocument1, IDMObject objectInDocument2, IDMObject parentOfObject1, IDMObject parentOfObject2)
        {
            // Both parents and both members go to the report as given; for the log line, the
            // current-side parent and member are preferred, and the base side is used when that
            // one is null.
            report.AddExtraMember(parentOfObject1, parentOfObject2, objectInDocument1, objectInDocument2);
            var p = parentOfObject2 ?? parentOfObject1;
            var m = objectInDocument2 ?? objectInDocument1;
            logger.Debug($"ExtraMember: Parent - {p.DM_ObjectKind()}, {p.DM_LongDescriptorString()};" +
                $" Member - {m.DM_ObjectKind()}, {m.DM_LongDescriptorString()}");
        }

        void IDifferenceManager.CreateDifferenceObject_ComponentDesignItemID(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            report.AddPropertyDifference(objectInDocument1, objectInDocument2, DmObjectProperty.DesignItemId);

            // The report entry is written before this cast, so it is kept even if the current-side
            // object does not implement IPartProperties and the cast throws InvalidCastException.
            var o2 = (IPartProperties)objectInDocument2;
            logger.Debug($"ComponentDesignItemIdChanged: " + o2.DM_DesignItemID() + " [" + o2.DM_ShortDescriptorString() + "]");
        }

        void IDifferenceManager.CreateDifferenceObject_ManagedComponentLibraryLink(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            report.AddPropertyDifference(objectInDocument1, objectInDocument2, DmObjectProperty.LibraryLink);

            var o2 = (IPartProperties)objectInDocument2;
            logger.Debug($"ManagedComponentLibraryLinkChanged: " + DifferenceHelper.GetPropertyValue(o2, DmObjectProperty.LibraryLink));
        }

        void IDifferenceManager.CreateDifferenceObject_ComponentFootprint(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            report.AddPropertyDifference(objectInDocument1, objectInDocument2, DmObjectProperty.Footprint);

            // The cast to IPart serves only the log line, so a different object type throws here
            // after the report entry has already been written.
            var o2 = (IPart)objectInDocument2;
            logger.Debug($"ComponentFootprintChanged: " + DifferenceHelper.GetPropertyValue(o2, DmObjectProperty.Footprint));
        }

        /// <summary>
        /// Empty handlers like this one record nothing, so differences of this kind never reach the
        /// report or the log.
        /// </summary>
        void IDifferenceManager.CreateDifferenceObject_ComponentItemGUID(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ComponentKind(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ComponentLibrary(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ComponentLocation(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ComponentRevisionGUID(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ComponentVaultGUID(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ComponentClassName(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ChannelClassName(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ClassClusterName(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ConfigurableFootprintParameters(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_DifferentialPairClassName(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_DifferentialPairNegativeNet(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_DifferentialPairPositiveNet(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ExtraObject_2(IDifference_HierarchicalObject ownerDifference, IDocument ownerDocument, IDocument document1, IDocument document2, IDMObject objectInDocument1, IDMObject objectInDocument2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ExtraSystemDesignFunctionalBlock(IDocument ownerDocument, IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2, IDMObject parentOfObject1, IDMObject parentOfObject2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ExtraSystemDesignPinInNet(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        IDifference_HierarchicalPCBObject IDifferenceManager.CreateDifferenceObject_HierarchicalPCBObject(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
            => throw new NotImplementedException(nameof(IDifferenceManager.CreateDifferenceObject_HierarchicalPCBObject));

        IDifference_HierarchicalPCBObject IDifferenceManager.CreateDifferenceObject_HierarchicalPCBObject_2(IDifference_HierarchicalObject ownerDifference, IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
            => throw new NotImplementedException(nameof(IDifferenceManager.CreateDifferenceObject_HierarchicalPCBObject_2));

        IDifference_HierarchicalSCHObject IDifferenceManager.CreateDifferenceObject_HierarchicalSCHObject(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
            => throw new NotImplementedException(nameof(IDifferenceManager.CreateDifferenceObject_HierarchicalSCHObject));

        IDifference_HierarchicalSCHObject IDifferenceManager.CreateDifferenceObject_HierarchicalSCHObject_2(IDifference_HierarchicalObject ownerDifference, IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
            => throw new NotImplementedException(nameof(IDifferenceManager.CreateDifferenceObject_HierarchicalSCHObject_2));

        void IDifferenceManager.CreateDifferenceObject_NetClassName(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_NetColor(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ParameterType(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_ParameterValue(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_PcbObject(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_PinPackageLength(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_PinPropagationDelay(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_RoomDefinition(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_Rule(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_SchematicObject(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        {
            // Only registers the object pair with the report, attaching no property detail, and
            // the returned entry is not used here.
            report.GetOrAddObjectChanges(objectInDocument1, objectInDocument2);

            var o2 = objectInDocument2;
            logger.Debug($"SchObjectChanged: {o2.DM_ObjectKind()}, {o2.DM_LongDescriptorString()}");
        }

        void IDifferenceManager.CreateDifferenceObject_SystemDesignConnectionProperties(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_SystemDesignFunctionalBlock(IDocument ownerDocument, IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_SystemDesignModuleFileName(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_SystemDesignModuleProperties(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_SystemDesignPhysicalConnectionProperties(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_SystemDesignPin(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_SystemDesignPinNetName(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        void IDifferenceManager.CreateDifferenceObject_SystemDesignPinSwap(IDMObject objectInDocument1, IDMObject objectInDocument2, IDocument document1, IDocument document2)
        { }

        bool IDifferenceManager.Action_CreateECOs()
            => throw new NotImplementedException();

        void IDifferenceManager.Action_ExploreDifferences()
            => throw new NotImplementedException();

        bool IDifferenceManager.Action_PerformECOs(bool quiet)
            => throw new NotImplementedException();

        bool IDifferenceManager.DoEditProperties()
            => throw new NotImplementedException();

        int IDifferenceManager.GetActionCount()
            => throw new NotImplementedException();

        string IDifferenceManager.GetConnective1Description()
            => throw new NotImplementedException();

        string IDifferenceManager.GetConnective2Description()
            => throw new NotImplementedException();

        int IDifferenceManager.GetDifferenceCount()
            => throw new NotImplementedException();

        IDifference IDifferenceManager.GetDifference(int index)
            => throw new NotImplementedException();

        void IDifferenceManager.GetDifferencesReport(RT_CommonInterfaces.IStrings strings)
            => throw new NotImplementedException();

        void IDifferenceManager.AddDifference(IDifference difference)
            => throw new NotImplementedException();

        bool IDifferenceManager.GetShowDifferences()
                 => throw new NotImplementedException();

        string IDifferenceManager.GetState_TreeDescriptorString()
            => throw new NotImplementedException();

        IntPtr IDifferenceManager.ObjectAdress()
            => throw new NotImplementedException();

        void IDifferenceManager.SetActionTo(TSynchronizeDecision synchronizeDecision)
            => throw new NotImplementedException();

        void IDifferenceManager.SetShowDifferences(bool value)
            => throw new NotImplementedException();
    }
}
