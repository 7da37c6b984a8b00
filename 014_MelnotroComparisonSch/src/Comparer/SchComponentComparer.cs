/*
 * Compares schematic components by extending the parametrized-group comparison with
 * component-specific named properties, each read by a lambda on the component. The constructor
 * forwards the shared SchComparer to the base, RegisterProperties adds its entries after the base
 * ones, and AcceptContainedObjectToCompare limits which contained child objects take part.
 */
using Melnotro.Comparison.Helpers;
using RT_Workspace;
using Rt_Schematic;
using System.Collections.Generic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchComponentComparer : SchParametrizedGroupComparer<ISch_Component>
    {
        #region Constructor

        /// <summary>
        /// Holds no state of its own; the SchComparer is passed straight to the base constructor.
        /// </summary>
        public SchComponentComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        #endregion

        #region Register properties

        protected override void RegisterProperties()
        {
            // Calling the base first keeps whatever properties the parent comparer registers;
            // leaving it out would drop them from component comparisons.
            base.RegisterProperties();

            // The property is named Rotation, but its value comes from the orientation state.
            RegisterProperty("Rotation", obj => obj.GetState_Orientation()); 
            RegisterProperty("Description", obj => obj.GetState_ComponentDescription());
            RegisterProperty("ComponentKind", obj => obj.GetState_ComponentKind());
            RegisterProperty("OverideColors", obj => obj.GetState_OverideColors());
            RegisterProperty("PinColor", obj => obj.GetState_PinColor());
            RegisterProperty("SourceLibraryName", obj => obj.GetState_SourceLibraryName());
            RegisterProperty("UseLibraryName", obj => obj.GetState_UseLibraryName());
            RegisterProperty("DatabaseTableName", obj => obj.GetState_DatabaseTableName());
            RegisterProperty("UseDBTableName", obj => obj.GetState_UseDBTableName());
            RegisterProperty("PartCount", obj => obj.GetState_PartCountNoPart0());
            RegisterProperty("PinsMoveable", obj => obj.GetState_PinsMoveable());
            RegisterProperty("ShowHiddenPins", obj => obj.GetState_ShowHiddenPins());
            RegisterProperty("VaultGUID", obj => obj.GetState_VaultGUID());
            RegisterProperty("ItemGUID", obj => obj.GetState_ItemGUID());
            RegisterProperty("RevisionGUID", obj => obj.GetState_RevisionGUID());
            RegisterProperty("LibraryIdentifier", obj => obj.GetState_LibraryIdentifier());
            RegisterProperty("LibraryPath", obj => obj.GetState_LibraryPath());
            RegisterProperty("IsMirrored", obj => obj.GetState_IsMirrored());
            RegisterProperty("SymbolReference", obj => obj.GetState_SymbolReference());
            RegisterProperty("PartIdLocked", obj => obj.GetState_PartIdLocked());

            // The null-conditional operator yields null instead of throwing when a component has
            // no comment object; the designator entries below handle a missing designator the same
            // way.
            RegisterProperty("CommentAutoposition", obj => obj.GetState_SchComment()?.GetState_Autoposition());
            // The designator text and its autoposition are both read from the designator object.
            RegisterProperty("Designator", obj => obj.GetState_SchDesignator()?.GetState_Text());
            RegisterProperty("DesignatorAutoposition", obj => obj.GetState_SchDesignator()?.GetState_Autoposition());
        }

        #endregion

        #region Overridables

        /// <summary>
        /// Determines if the specified contained object in the component (like parameters) should be compared.
        /// </summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>true if the object should be compared, false otherwise.</returns>
        protected override bool AcceptContainedObjectToCompare(ISch_BasicContainer obj)
        {
            // Only objects whose id matches one of the two listed ids, text objects or parameters,
            // are accepted; any other contained object type is left out of the comparison.
            return obj.GetState_ObjectId().InSet(
                TObjectId.eTextObject, /* Component designator and comment */
                TObjectId.eParameter /* Pararameters define while placing a component are still stored in the component. */
            );
        }

        #endregion
    }
}
