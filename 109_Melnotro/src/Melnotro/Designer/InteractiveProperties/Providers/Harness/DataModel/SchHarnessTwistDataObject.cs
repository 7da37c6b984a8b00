/*
 * Presents a schematic harness twist to the properties panel as a bunch of wires with a rotation
 * and a designator. The wire count and wire IDs for the bunch are read from the twist's combined
 * list of connected wire unique IDs. The designator and its visibility and lock flags go through a
 * shared designator-and-comment helper. Setters write through base domain-setter helpers before
 * raising a change notification. The library-change actions take a set of twists and pass their
 * objects to the schematic data-model utility within one source-change action.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp.Classes.Utils;
using RT_ComponentSearch;
using RT_SafeInterfaceList;
using RT_Workspace;
using Rt_Schematic;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public class SchHarnessTwistDataObject : SchHarnessBunchDataObject
    {
        /// <summary>
        /// Set only by the two-argument constructor. The designator and its flags read through it.
        /// </summary>
        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;

        private ISch_Parameter designator => designatorAndCommentImplementation.Designator;
        public bool DesignatorVisible { get => designatorAndCommentImplementation.DesignatorVisible; set => designatorAndCommentImplementation.DesignatorVisible = value; }
        public bool DesignatorLocked { get => designatorAndCommentImplementation.DesignatorLocked; set => designatorAndCommentImplementation.DesignatorLocked = value; }

        /// <summary>
        /// A container that is not a harness twist counts as 0 wires. Otherwise the count comes
        /// from the same combined ID list that GetWireId indexes.
        /// </summary>
        protected override int GetNumberOfWiresInBunch(ISch_BasicContainer bunchObjInterface)
        {
            if (bunchObjInterface is not SCHInterfaces.ISchHarnessTwist harnessShield)
            {
                return 0;
            }
            return harnessShield.GetState_CombinedConnectedWiresUniqueIdsCount();
        }

        /// <summary>
        /// Returns an empty string for a container that is not a harness twist, consistent with its
        /// 0 count.
        /// </summary>
        protected override string GetWireId(ISch_BasicContainer bunchObjInterface, int index)
        {
            if (bunchObjInterface is not SCHInterfaces.ISchHarnessTwist harnessShield)
            {
                return string.Empty;
            }
            return harnessShield.GetState_CombinedConnectedWireUniqueId(index);
        }

        /// <summary>
        /// usedAll is assigned only inside the lambda, so the method returns false if
        /// InvokeSourceChangeAction does not run it. The twists are copied into an object list
        /// because the utility takes a SafeInterfaceList.
        /// </summary>
        public bool ChangeComponentLibraryToLibrary(IEnumerable<SchHarnessTwistDataObject> components, string libraryName, string tableName, bool allowSelectNew)
        {
            bool usedAll = false;
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                var componentProxy = new SafeInterfaceList(new List<object>(schComponents));
                usedAll = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToLibrary(componentProxy, libraryName, tableName, allowSelectNew);
            });

            return usedAll;
        }

        /// <summary>
        /// Same flow as ChangeComponentLibraryToLibrary, targeting the vault source given by
        /// vaultGuid.
        /// </summary>
        public bool ChangeComponentLibraryToVault(IEnumerable<SchHarnessTwistDataObject> components, string vaultGuid, bool allowSelectNew)
        {
            bool usedAll = false;
            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                var componentProxy = new SafeInterfaceList(new List<object>(schComponents));
                usedAll = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToVault(componentProxy, vaultGuid, allowSelectNew);
            });

            return usedAll;
        }

        public SchHarnessTwistDataObject()
        {
        }

        /// <summary>
        /// The base class receives the twist viewed as ISch_Rectangle. The helper receives it as a
        /// designator-and-comment owner (null if it is not one), plus OnPropertyChanged for
        /// notifications.
        /// </summary>
        public SchHarnessTwistDataObject(ISch_HarnessTwist parentObject, IDataObjectHelper DataObjectHelper) : base((ISch_Rectangle)parentObject, DataObjectHelper)
        {
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
        }

        /// <summary>
        /// Hides the base ParentObject with a twist view, which is null when the stored parent is
        /// not an ISch_HarnessTwist.
        /// </summary>
        protected new ISch_HarnessTwist ParentObject => base.ParentObject as ISch_HarnessTwist;

        public override int ObjectId => 93;

        public TRotationBy90 Rotation { get => GetRotation(); set => SetRotation(value); }
        public string Designator { get => GetDesignator(); set => SetDesignator(value); }

        private TRotationBy90 GetRotation()
        {
            return ParentObject.GetState_Orientation();
        }

        /// <summary>
        /// The orientation is written through CallDomainSetter, and Rotation is then reported as
        /// changed.
        /// </summary>
        private void SetRotation(TRotationBy90 newValue)
        {
            CallDomainSetter<TRotationBy90>(val => ParentObject.SetState_Orientation(val), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private string GetDesignator()
        {
            return designator.GetState_Text();
        }

        private void SetDesignator(string newValue)
        {
            // The designator parameter, not the twist, is the target of the wrapped setter. The
            // value is cast back to string inside the lambda.
            WrapAndCallDomainSetter(designator, val => designator.SetState_Text((string)val), newValue);
            OnPropertyChanged(nameof(Designator));
        }
    }
}
